/*
 * A per-person contact record whose shown fields carry DisplayName labels and whose ids carry
 * HiddenField; Sira has both attributes.
 */
using MobileApp.Helpers.CustomAttributes;

namespace MobileApp.Models
{
    public class PersonelAcilUlasim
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
        [System.ComponentModel.DisplayName("Sırası")]
        [HiddenField]
        public int Sira { get; set; }
        [System.ComponentModel.DisplayName("Yakınlık")]
        public YakinlikDerece? Tip { get; set; }
        /// <summary>
        /// Telefon and CepTelefon are separate free-text strings with no format checks.
        /// </summary>
        [System.ComponentModel.DisplayName("Telefonu")]
        public string Telefon { get; set; }
        [System.ComponentModel.DisplayName("Cep Telefonu")]
        public string CepTelefon { get; set; }
        [System.ComponentModel.DisplayName("E-maili")]
        public string Email { get; set; }
        [System.ComponentModel.DisplayName("Adresi")]
        public string Adres { get; set; }
        [System.ComponentModel.DisplayName("Açıklama")]
        public string Aciklama { get; set; }
        [System.ComponentModel.DisplayName("Oturduğu yere uzaklık")]
        public OturduguYer OturduguYer { get; set; }
    }
}
