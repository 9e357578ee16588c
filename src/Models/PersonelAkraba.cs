/*
 * PersonelAkraba is one person's entry linked to an Akraba type both by TipId and by the virtual
 * Tip object, with DisplayName labels on most shown fields and HiddenField on the keys. Akraba is
 * the type itself, with a code and a KisitliMi flag.
 */
using MobileApp.Helpers.CustomAttributes;
using System;

namespace MobileApp.Models
{
    public class PersonelAkraba
    {
        [HiddenField]
        public virtual Akraba Tip { get; set; }
        [System.ComponentModel.DisplayName("Tip")]
        public string TipAd { get { return Tip?.Ad; } }
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int CompanyId { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [HiddenField]
        public int TipId { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string Cinsiyet { get; set; }
        [System.ComponentModel.DisplayName("Kimlik No.")]
        public string KimlikNo { get; set; }
        [System.ComponentModel.DisplayName("Doğum Tarihi")]
        public DateTime? DogumTarihi { get; set; }
        [System.ComponentModel.DisplayName("Doğum Yeri")]
        public string DogumYeri { get; set; }
        [System.ComponentModel.DisplayName("Bakmakla Yükümlü mü?")]
        public bool BakmaklaYukumluMu { get; set; }
        [System.ComponentModel.DisplayName("Hayatta mı?")]
        public bool HayattaMi { get; set; }
        [System.ComponentModel.DisplayName("Öğrenim Durumu")]
        public string OgrenimDurumu { get; set; }
        [System.ComponentModel.DisplayName("İşi")]
        public string Meslek { get; set; }
        public string Telefon { get; set; }
        [System.ComponentModel.DisplayName("Sosyal Güv.Kurumu")]
        public string Sgk { get; set; }
        /// <summary>
        /// KurumIciCalisanMi and CalisanId are independent; nothing requires CalisanId to be set
        /// when the flag is true.
        /// </summary>
        [System.ComponentModel.DisplayName("Kurum İçi Çalışan mı?")]
        public bool KurumIciCalisanMi { get; set; }
        [HiddenField]
        public int? CalisanId { get; set; }
        /// <summary>
        /// Nullable bools, so these have three states: true, false and unset.
        /// </summary>
        [System.ComponentModel.DisplayName("Çalışıyor mu?")]
        public bool? CalisiyorMu { get; set; }
        [System.ComponentModel.DisplayName("Sgk kaydı var mı?")]
        public bool? SgkKaydiVarMi { get; set; }
        public string Pozisyon { get; set; }
        [System.ComponentModel.DisplayName("Geçimini Neden S.")]
        public string Gecim { get; set; }
    }

    public class Akraba
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Ad { get; set; }
        public string Kod { get; set; }
        public bool KisitliMi { get; set; }
    }
}
