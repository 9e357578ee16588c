/*
 * Holds one child record of a staff member, tied to it by CompanyId and PersonelId. The key fields
 * carry HiddenField, while every other property carries a Turkish DisplayName caption that
 * attribute-reading code can use as its label.
 */
using MobileApp.Helpers.CustomAttributes;
using System;

namespace MobileApp.Models
{
    /// <summary>
    /// Personel çocuk model sınıfı.
    /// </summary>
    public class PersonelCocuk
    {
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int CompanyId { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [System.ComponentModel.DisplayName("Ad")]
        public string Ad { get; set; }
        [System.ComponentModel.DisplayName("Soyad")]
        public string Soyad { get; set; }
        [System.ComponentModel.DisplayName("Cinsiyet")]
        public string Cinsiyet { get; set; }
        [System.ComponentModel.DisplayName("Kimlik No")]
        public string KimlikNo { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so a record with no birth date set holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        [System.ComponentModel.DisplayName("Doğum Tarihi")]
        public System.DateTime DogumTarihi { get; set; }
        [System.ComponentModel.DisplayName("Doğum Yeri")]
        public string DogumYeri { get; set; }
        [System.ComponentModel.DisplayName("Özlük Durumu")]
        public string OzlukDurumu { get; set; }
        /// <summary>
        /// Both yes/no flags default to false when not set.
        /// </summary>
        [System.ComponentModel.DisplayName("Bakmakla Yükümlü mü?")]
        public bool BakmaklaYukumluMu { get; set; }
        [System.ComponentModel.DisplayName("AGİ'den muaf mı?")]
        public bool AgiMuafMi { get; set; }
        [System.ComponentModel.DisplayName("Okulu")]
        public string Okulu { get; set; }
        [System.ComponentModel.DisplayName("Mezuniyet Durumu ")]
        public string MezuniyetDurumu { get; set; }
        /// <summary>
        /// The caption names the child's current job, while the property itself is called Meslek.
        /// </summary>
        [System.ComponentModel.DisplayName("Çalıştığı İş")]
        public string Meslek { get; set; }
    }
}
