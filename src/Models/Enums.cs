/*
 * Enums for payroll, personnel and document data. Their [Display] names give the Turkish text that
 * GetDisplayName, and so BasicDisplayEditor, shows, and members without one show their own name.
 * Values follow declaration order from 0 unless set.
 */
using System.ComponentModel.DataAnnotations;

namespace MobileApp.Models
{
    public enum BordroTip
    {
        /// <summary>
        /// Maas is 0, Ikramiye 1 and Fark 2, so moving a member changes the number it stands for.
        /// </summary>
        [Display(Name = "Maaş")] Maas,
        [Display(Name = "İkramiye")] Ikramiye,
        [Display(Name = "Fark")] Fark
    }

    /// <summary>Isci (0) is paid by the hour, Memur by the month.</summary>
    public enum IsciMemur
    {
        [Display(Name = "İşçi")] Isci,
        [Display(Name = "Memur")] Memur
    }

    public enum PersonelSgkTip
    {
        [Display(Name = "Tüm Sigorta Kolları")] TumSigortaKollari,
        [Display(Name = "Sosyal Güvenlik Destek Primi")] Sgdp
    }

    /// <summary>Puantaj lines are the worked days; the others are split into earnings, deductions and overtime.</summary>
    public enum BordroDetayTip
    {
        /// <summary>
        /// There are no Display names here, so GetDisplayName returns the member names, for example
        /// "FazlaMesai".
        /// </summary>
        Puantaj,
        Odenek,
        Kesinti,
        FazlaMesai
    }

    /// <summary>
    /// Stored in a byte, the nine members run from 0 (NormalCalisma) to 8 (GeceCalismasi).
    /// </summary>
    public enum BordroDetayAltTip : byte
    {
        [Display(Name = "Normal Çalışma")] NormalCalisma,
        [Display(Name = "Hafta Tatili")] HaftaTatili,
        [Display(Name = "Genel Tatil")] GenelTatil,
        [Display(Name = "Yıllık İzin")] YillikIzin,
        [Display(Name = "Mazeret İzni")] MazeretIzni,
        [Display(Name = "Raporlu")] Raporlu,
        [Display(Name = "Ücretsiz İzin")] UcretsizIzin,
        [Display(Name = "Eksik Gün")] EksikGun,
        [Display(Name = "Gece Çalışması")] GeceCalismasi
    }

    public enum YakinlikDerece
    {
        [Display(Name = "Eşi")] Es,
        [Display(Name = "Annesi")] Anne,
        [Display(Name = "Babası")] Baba,
        [Display(Name = "Kardeşi")] Kardes,
        [Display(Name = "Arkadaşı")] Arkadas,
        [Display(Name = "Diğer")] Diger
    }

    public enum OturduguYer
    {
        [Display(Name = "Aynı Ev")] AyniEv,
        [Display(Name = "Aynı Şehir")] AyniSehir,
        [Display(Name = "Başka Şehir")] BaskaSehir
    }

    public enum Bolge
    {
        /// <summary>
        /// Members without Display, like Marmara, show as their own name, while IcAnadolu shows as
        /// "İç Anadolu".
        /// </summary>
        Marmara,
        Ege,
        Akdeniz,
        [Display(Name = "İç Anadolu")] IcAnadolu,
        Karadeniz,
        [Display(Name = "Doğu Anadolu")] DoguAnadolu,
        [Display(Name = "Güneydoğu Anadolu")] GuneydoguAnadolu
    }

    /// <summary>Member names are image names: MobileEtkinlik shows "&lt;Tip&gt;.png".</summary>
    public enum EtkinlikTip
    {
        DogumGunu,
        IsYildonumu,
        Etkinlik
    }

    public enum DocumentRequestStatu : byte
    {
        /// <summary>
        /// Explicit numbers keep each status's value fixed even if the members are reordered.
        /// </summary>
        Pending = 0,
        Approved = 1,
        Rejected = 2
    }
}
