/*
 * Isyeri is a flat per-company record of identifiers, dates, contact, tax and registration fields
 * with no behaviour. Nearly every value is optional, either as a nullable type or as a string that
 * may be null.
 */
using System;

namespace MobileApp.Models
{
    public class Isyeri
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Kod { get; set; }
        public string Ad { get; set; }
        /// <summary>
        /// All three dates are nullable and independent; nothing checks their order.
        /// </summary>
        public DateTime? AcilmaTarihi { get; set; }
        public DateTime? KapanmaTarihi { get; set; }
        public DateTime? KurulmaTarihi { get; set; }
        public string Tip { get; set; }
        public string PostaKod { get; set; }
        public int? IlId { get; set; }
        public int? IlceId { get; set; }
        public string Telefon1 { get; set; }
        public string Telefon2 { get; set; }
        public string Fax { get; set; }
        public int? YoneticiId { get; set; }
        public string BagliBolum { get; set; }
        public int? MasrafMerkeziId { get; set; }
        public string VergiDairesi { get; set; }
        public string VergiNo { get; set; }
        /// <summary>
        /// A nullable int, so it cannot store fractions, unlike the nullable decimal on the next
        /// property.
        /// </summary>
        public int? VergiIndirimKatsayisi { get; set; }
        public decimal? IsYeriKazaOrani { get; set; }
        public string IsyeriSicilNo { get; set; }
        public string BankaHesapNo { get; set; }
        public string BankaSubeNo { get; set; }
        public string SigortaBirimAd { get; set; }
        public string SigortaSicil { get; set; }
        public string IsKurNo { get; set; }
        public string EsasIs { get; set; }
        public string IsKurBirimAd { get; set; }
        public string TicaretSicilNo { get; set; }
        public string BordroBasimBasligi { get; set; }
        public string BolgeCalismaMudurluguNo { get; set; }
        public string Adres { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, so callers must parse them before any numeric use.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
