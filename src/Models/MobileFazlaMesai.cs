/*
 * FazlaMesaiTalep holds one record's dates, hour strings and total; FazlaMesaiDto wraps a
 * string-keyed dictionary of untyped values.
 */
using System;
using System.Collections.Generic;

namespace MobileApp.Models
{
    public class FazlaMesaiTalep
    {
        public int CompanyId { get; set; }
        public int PersonelId { get; set; }
        public int? IsyeriId { get; set; }
        public DateTime BaslamaTarihi { get; set; }
        public DateTime BitisTarihi { get; set; }
        public string Donem { get; set; }
        public string BaslamaSaati { get; set; }
        public string BitisSaati { get; set; }
        /// <summary>
        /// Stored independently of BaslamaSaati and BitisSaati; nothing here derives it from those
        /// strings.
        /// </summary>
        public decimal ToplamSaat { get; set; }
        public string Aciklama { get; set; }
        public string OnayAciklama { get; set; }
    }

    public class FazlaMesaiDto
    {
        public Dictionary<string, object> selectableDates { get; set; }
    }
}
