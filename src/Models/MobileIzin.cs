/*
 * MobileIzin bundles balance figures with related lists and settings: MobileIzinTip entries,
 * OffDay entries and one AyarlarIzin. PersonelIzin is one person's entry with a start date,
 * optional end and return dates, and both a TipId and an IzinTip object. MobileIzinTip holds
 * per-type rules as flags and integer limits, and AyarlarIzin holds company-wide switches. All
 * values are plain settable properties, and no calculation happens in these types.
 */
using MobileApp.Helpers;
using System;
using System.Collections.Generic;

namespace MobileApp.Models
{
    public class MobileIzin
    {
        /// <summary>
        /// These are doubles, so half days fit. Toplam, Kullanilan and Kalan are stored separately,
        /// and nothing here keeps Kalan equal to Toplam minus Kullanilan; the same holds for the
        /// OzelHakedis trio.
        /// </summary>
        public double Toplam { get; set; }
        public double Kullanilan { get; set; }
        public double Kalan { get; set; }
        public double ExtraKullanilan { get; set; }
        public double OzelHakedisToplam { get; set; }
        public double OzelHakedisKullanilan { get; set; }
        public double OzelHakedisKalan { get; set; }

        public List<MobileIzinTip> IzinTipList { get; set; }
        public List<OffDay> OffDays { get; set; }
        public AyarlarIzin AyarlarIzin { get; set; }
    }

    public class PersonelIzin
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int PersonelId { get; set; }
        public DateTime BaslamaTarih { get; set; }
        public double? Gun { get; set; }
        /// <summary>
        /// TipId and IzinTip are set independently, so IzinTip may be null or refer to a different
        /// id.
        /// </summary>
        public int TipId { get; set; }
        public DateTime? BitisTarih { get; set; }
        public DateTime? IseBaslamaTarih { get; set; }
        public double? HakedisGun { get; set; }
        public string BaslamaSaat { get; set; }
        public string BitisSaat { get; set; }
        public int? IsyeriId { get; set; }
        public int? UnvanId { get; set; }
        public DateTime? HakedisBitisTarih { get; set; }
        public string Aciklama { get; set; }
        public MobileIzinTip IzinTip { get; set; }
        public string OnaySira { get; set; }
        public byte? OnayStatus { get; set; }
        public bool? OzelIzinHakedis { get; set; }
        public double? KalanHak { get; set; }
    }

    public class MobileIzinTip
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Ad { get; set; }
        public string Kod { get; set; }
        public byte Tip { get; set; }
        public bool CumartesiDahil { get; set; }
        public bool PazarDahil { get; set; }
        public bool ResmiTatilDahil { get; set; }
        /// <summary>
        /// The limits are non-nullable ints, so an unset limit reads as 0.
        /// </summary>
        public int EnFazlaGun { get; set; }
        public int EnFazlaYillikGun { get; set; }
        public int EnFazlaAylikGun { get; set; }
        public int GrupEnFazlaYillikGun { get; set; }
        public bool IkinciAmirOnay { get; set; }
        public bool PersonelGorsunMu { get; set; }
        public bool? OzelIzinMi { get; set; }
        public decimal KatSayi { get; set; }
        /// <summary>
        /// Kept as a string, unlike the int ids elsewhere in these types.
        /// </summary>
        public string GorecekGrupTanimId { get; set; }
        public string Aciklama { get; set; }
        public bool CumartesiYarimGunMu { get; set; }
        public int? IconId { get; set; }
        public bool? KatsayiHesabaDahilMi { get; set; }
    }

    public class OffDay
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Date is nullable, while Month and Day are plain ints, so an entry can carry a month and
        /// day without a full date; nothing here keeps the two in agreement.
        /// </summary>
        public DateTime? Date { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public bool WorkHours { get; set; }
        public bool Recurring { get; set; }
    }

    public class AyarlarIzin
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public bool IkBelgeKontrol { get; set; }
        /// <summary>
        /// The name contains the dotless letter ı, so code or serializers that match it by name
        /// must use that exact character.
        /// </summary>
        public bool SistemUyarıMaili { get; set; }
        public bool IzinGunOtomatikHesap { get; set; }
        public bool OnaySonraPersonelDegisiklik { get; set; }
        public bool YoneticilerIzinDuzenleme { get; set; }
        public bool AyniDonemSakincalilarCikabilsin { get; set; }
        public bool EgitimdeOlanlarCikabilsin { get; set; }
        public bool OnayTamamlanmamisBasim { get; set; }
        public bool MailGondericiSistemMaili { get; set; }
        public bool MutabakatMailiGonderilsin { get; set; }
        public bool SaatlikIzinTalebiYapilsin { get; set; }
        public bool TahminiIzinHakkiGosterilsin { get; set; }
        public bool IzinGunuCarpilsin { get; set; }
        /// <summary>
        /// A nullable double, so null stays distinct from 0.
        /// </summary>
        public double? EksiBakiyeDeger { get; set; }
        public bool OzelIzinHakedisKullaniliyor { get; set; }
        public bool OzelIzinHakedisOncelikli { get; set; }
        public int? OzelIzinHakedisSonAy { get; set; }
    }
}
