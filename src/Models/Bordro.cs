/*
 * Bordro stores one person's record for a date as many optional decimal amounts, enum categories
 * and a list of BordroDetay lines linked back by BordroId. Its two display properties derive text
 * and a total from stored values on every read, and nothing else here computes or checks amounts
 * against each other. BordroBasimDto bundles a Bordro, an Isyeri and three DisplayBordroDetay
 * lists, and BordroGosterim is a four-cell string row.
 */
using MobileApp.Helpers.CustomAttributes;
using System;
using System.Collections.Generic;

namespace MobileApp.Models
{
    public class Bordro
    {
        [HiddenField]
        public string DisplayTarih { get { return Tarih.ToString("dd.MM.yyyy"); } }
        [HiddenField]
        public decimal? DisplayNetTutar { get { return NetTutar + (Agi ?? 0); } }
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int CompanyId { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        public DateTime Tarih { get; set; }
        [HiddenField]
        public int IsyeriId { get; set; }
        [HiddenField]
        public int? UnvanId { get; set; }
        [HiddenField]
        public int? GrupId { get; set; }
        public DateTime? BasimTarih { get; set; }
        public BordroTip BordroTip { get; set; }
        public IsciMemur PersonelTip { get; set; }
        public PersonelSgkTip PersonelSgkTip { get; set; }
        public string SgkSicil { get; set; }
        /// <summary>
        /// A byte, so it holds 0 to 255 days.
        /// </summary>
        public byte Gun { get; set; }
        public decimal? IkramiyeGun { get; set; }
        public decimal? YemekGun { get; set; }
        public byte? YillikIzinGun { get; set; }
        public decimal? Ucret { get; set; }
        public decimal? UcretNet { get; set; }
        public decimal? NetBrut { get; set; }
        public decimal? IkramiyeTutar { get; set; }
        public decimal? IkramiyeNetTutar { get; set; }
        public decimal? YemekTutar { get; set; }
        public decimal? FazlaMesaiTutar { get; set; }
        public decimal? SgkMatrah { get; set; }
        public decimal? SgkIsverenKatkiliMatrah { get; set; }
        public decimal? GelirVergisiMatrah { get; set; }
        public decimal? KumuleGelirVergisiMatrah { get; set; }
        public decimal? OncekiGelirVergisiMatrah { get; set; }
        public decimal? KumuleGelirVergisi { get; set; }
        public decimal? IssizlikMatrah { get; set; }
        public decimal? DamgaVergisiMatrah { get; set; }
        public decimal? SgkKesintisi { get; set; }
        public decimal? SgkKesintisiIsveren { get; set; }
        public decimal? GelirVergisi { get; set; }
        public decimal? IssizlikKesintisi { get; set; }
        public decimal? IssizlikKesintisiIsveren { get; set; }
        public decimal? DamgaVergisi { get; set; }
        public decimal? SendikaKesintisi { get; set; }
        public decimal? DayanismaAidat { get; set; }
        public decimal? GelirVergisiIndirim { get; set; }
        public decimal? BesIndirimi { get; set; }
        public decimal? OzelSaglikIndirim { get; set; }
        public decimal? ToplamOzelSigortaIndirim { get; set; }
        public decimal? ToplamGelir { get; set; }
        public decimal? ToplamKesinti { get; set; }
        public decimal? IcraKesintisi { get; set; }
        public decimal? NetTutar { get; set; }
        public decimal? DevredenSgkMatrah { get; set; }
        public decimal? PrimIkramiye { get; set; }
        public decimal? Agi { get; set; }
        public decimal? KullanilanSgkDevirBuAy { get; set; }
        public decimal? KullanilanSgkDevirGecenAy { get; set; }
        public decimal? KullanilanSgkDevirOncekiAy { get; set; }
        public bool Internet { get; set; }
        public string SgkKanunNo { get; set; }
        public bool UcretNetMi { get; set; }
        /// <summary>
        /// The amounts from here on are non-nullable, so an unset value reads as 0 and cannot be
        /// told apart from a real zero.
        /// </summary>
        public decimal SaatUcret { get; set; }
        public decimal ToplamSaat { get; set; }
        /// <summary>
        /// Parallels the nullable IkramiyeTutar and IkramiyeNetTutar; nothing here keeps the two
        /// pairs consistent.
        /// </summary>
        public decimal NetIkramiyeTutar { get; set; }
        public decimal BrutIkramiyeTutar { get; set; }
        public decimal SgkDevirBuAy { get; set; }
        public decimal SgkDevirGecenAy { get; set; }
        public decimal SgkDevirOncekiAy { get; set; }
        public decimal DuzenliOdenekSgkMatrah { get; set; }
        public decimal DevreTabiSgkMatrah { get; set; }
        public decimal DevirdenMuafSgkMatrah { get; set; }
        private decimal OncekiSgkMatrah { get; set; }
        private decimal OncekiSgkGun { get; set; }
        /// <summary>
        /// Get-only and initialised to an empty list, so it is never null; lines can be added or
        /// removed, but the collection cannot be replaced.
        /// </summary>
        public ICollection<BordroDetay> Details { get; } = new List<BordroDetay>();

    }

    /// <summary>
    /// Links to Bordro through BordroId, an int that matches Bordro.Id. Net and Brut are required,
    /// while Adet, Gun and Saat are optional.
    /// </summary>
    public class BordroDetay
    {
        public long Id { get; set; }
        public int BordroId { get; set; }
        public BordroDetayTip Tip { get; set; }
        public int RecordId { get; set; }
        public decimal Net { get; set; }
        public decimal Brut { get; set; }
        public int? Adet { get; set; }
        public decimal? Gun { get; set; }
        public decimal? Saat { get; set; }
        public BordroDetayAltTip? AltTip { get; set; }
    }

    public class BordroBasimDto
    {
        public Bordro Bordro { get; set; }
        public Isyeri Isyeri { get; set; }
        /// <summary>
        /// The three lists start as null and must be assigned before they are iterated.
        /// </summary>
        public List<DisplayBordroDetay> OdenekList { get; set; }
        public List<DisplayBordroDetay> KesintiList { get; set; }
        public List<DisplayBordroDetay> FazlaMesaiList { get; set; }
        public decimal CalismaSaati { get; set; }
    }

    public class DisplayBordroDetay
    {
        public string Ad { get; set; }
        public decimal Saat { get; set; }
        public decimal Tutar { get; set; }
    }

    public class BordroGosterim
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public string Column3 { get; set; }
        public string Column4 { get; set; }
    }
}
