/*
 * A per-person record of four text fields labelled with System.ComponentModel DisplayName, with
 * its ids marked HiddenField.
 */
using MobileApp.Helpers.CustomAttributes;

namespace MobileApp.Models
{
    public class PersonelAcilIlac
    {
        /// <summary>
        /// Id, CompanyId and PersonelId are the keys that link this row to a company and a person.
        /// </summary>
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int CompanyId { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [System.ComponentModel.DisplayName("İlaç / Tedavi Adı")]
        public string Ad { get; set; }
        [System.ComponentModel.DisplayName("Sırası")]
        [HiddenField]
        public int Sira { get; set; }
        [System.ComponentModel.DisplayName("Hastalık Adı")]
        public string HastalikAd { get; set; }
        [System.ComponentModel.DisplayName("Uygulama Şekli")]
        public string Uygulama { get; set; }
        [System.ComponentModel.DisplayName("Açıklama")]
        public string Aciklama { get; set; }
    }
}
