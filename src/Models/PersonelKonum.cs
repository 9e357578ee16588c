using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MobileApp.Models
{
    /// <summary>
    /// Uygulamanın kullanıldığı cihazlardan toplanan konum bilgilerini tutar.
    /// </summary>
    public class PersonelKonum
    {
        public int Id { get; set; }
        /// <summary>
        /// Konum verisini gönderen kullanıcı. Personel Id'sini içerir.
        /// </summary>
        public int PersonelId { get; set; }
        /// <summary>
        /// Stored as double, so readings from the device can be assigned without parsing.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Adres { get; set; }
        public string Aciklama { get; set; }
        /// <summary>
        /// Sent with its time of day, unlike the date-only form the app's other dates take.
        /// </summary>
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime KayitZamani { get; set; }
        /// <summary>
        /// Konum verisinin hangi mekanizma ile tespit edildiğini tutan flag.
        /// </summary>
        public byte KonumTip { get; set; }
    }
}
