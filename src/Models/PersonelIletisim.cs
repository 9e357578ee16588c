/*
 * Holds one staff member's contact and address details within a company. Province and district
 * each appear twice: as navigation objects whose NavigationProp path points at their Ad property,
 * and as hidden nullable id fields further down.
 */
using MobileApp.Helpers.CustomAttributes;

namespace MobileApp.Models
{
    /// <summary>
    /// Personel ile ilgili iletişim bilgilerini içerir.
    /// </summary>
    public class PersonelIletisim
    {
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int CompanyId { get; set; }
        /// <summary>
        /// This is nullable, so a contact may have no region.
        /// </summary>
        [System.ComponentModel.DisplayName("Bölge")]
        public Bolge? Bolge { get; set; }

        [System.ComponentModel.DisplayName("Posta Kodu")]
        public string PostaKodu { get; set; }

        [System.ComponentModel.DisplayName("İl")]
        [NavigationProp("Il.Ad")]
        public virtual Il Il { get; set; }

        [System.ComponentModel.DisplayName("İlçe")]
        [NavigationProp("Ilce.Ad")]
        public virtual Ilce Ilce { get; set; }

        [System.ComponentModel.DisplayName("Telefon 1")]
        public string Telefon { get; set; }

        [System.ComponentModel.DisplayName("Telefon 2")]
        public string Telefon2 { get; set; }

        [System.ComponentModel.DisplayName("Cep Telefonu")]
        public string CepTelefon { get; set; }

        [System.ComponentModel.DisplayName("Dahili")]
        public string Dahili { get; set; }
        /// <summary>
        /// The coordinates are strings here and carry neither DisplayName nor HiddenField.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        [System.ComponentModel.DisplayName("Adres")]
        public string Adres { get; set; }

        /// <summary>
        /// Both ids are nullable, so an address may lack a province or a district.
        /// </summary>
        [HiddenField]
        public int? IlId { get; set; }
        [HiddenField]
        public int? IlceId { get; set; }
    }
}
