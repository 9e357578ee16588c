/*
 * Plain data classes for an employee's population, school and foreign-language records, plus
 * province and district lookups. Their attributes shape the forms BasicDisplayEditor builds:
 * HiddenField drops the key columns, DisplayName sets the Turkish row label, and NavigationProp
 * shows a field of a related record.
 */
using System;
using MobileApp.Helpers.CustomAttributes;

namespace MobileApp.Models
{
    /// <summary>
    /// Population record of an employee.
    /// </summary>
    public class PersonelNufus
    {
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [System.ComponentModel.DisplayName("T.C. Kimlik No")]
        public string KimlikNo { get; set; }
        [System.ComponentModel.DisplayName("Baba Adı")]
        public string BabaAdi { get; set; }
        [System.ComponentModel.DisplayName("Anne Adı")]
        public string AnneAdi { get; set; }
        [System.ComponentModel.DisplayName("Doğum Yeri")]
        public string DogumYeri { get; set; }
        /// <summary>
        /// A null birth date shows as an empty value, and a set one as dd.MM.yyyy.
        /// </summary>
        [System.ComponentModel.DisplayName("Doğum Tarihi")]
        public DateTime? DogumTarihi { get; set; }
        /// <summary>
        /// This has no DisplayName, so the form labels the row with the property name, "Cinsiyet".
        /// </summary>
        public string Cinsiyet { get; set; }
        [System.ComponentModel.DisplayName("Medeni Hali")]
        public string MedeniHal { get; set; }
        [System.ComponentModel.DisplayName("Kan Grubu")]
        public string KanGrubu { get; set; }
        /// <summary>
        /// The path starts at the model, so the row shows Il.Ad, or nothing when Il is null.
        /// Without the path, the row would show the Il object's ToString, which is its type name.
        /// </summary>
        [System.ComponentModel.DisplayName("Nüfusa Kayıtlı İl")]
        [NavigationProp("Il.Ad")]
        public Il Il { get; set; }
        [HiddenField]
        public int? IlId { get; set; }
    }

    public class PersonelOkul
    {
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [System.ComponentModel.DisplayName("Okul")]
        public string OkulAd { get; set; }
        [System.ComponentModel.DisplayName("Bölüm")]
        public string Bolum { get; set; }
        /// <summary>
        /// This is not nullable, so a missing start year shows as 0, while a null BitisYili shows
        /// as empty.
        /// </summary>
        [System.ComponentModel.DisplayName("Başlangıç Yılı")]
        public int BaslangicYili { get; set; }
        [System.ComponentModel.DisplayName("Bitiş Yılı")]
        public int? BitisYili { get; set; }
        [System.ComponentModel.DisplayName("Mezuniyet Durumu")]
        public string MezuniyetDurumu { get; set; }
    }

    public class PersonelYabanciDil
    {
        [HiddenField]
        public int Id { get; set; }
        [HiddenField]
        public int PersonelId { get; set; }
        [System.ComponentModel.DisplayName("Dil")]
        public string LanguageName { get; set; }
        [System.ComponentModel.DisplayName("Derece")]
        public string DereceAd { get; set; }
        [System.ComponentModel.DisplayName("Sertifika")]
        public string Sertifika { get; set; }
    }

    public class Il
    {
        public int Id { get; set; }
        public string Ad { get; set; }
    }

    public class Ilce
    {
        public int Id { get; set; }
        public string Ad { get; set; }
    }
}
