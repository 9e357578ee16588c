/*
 * MobilBelgeTalep is a document request that carries both the ids and the related
 * DisplayBasicPersonelDto and BelgeTanim objects, which may be left null. BelgeTalepEditDto holds
 * an id, a note and a status typed as DocumentRequestStatu, while MobilBelgeTalep stores
 * RequestStatu as a nullable byte.
 */
using MobileApp.Helpers;
using System;

namespace MobileApp.Models
{
    public class MobilBelgeTalep
    {
        public int Id { get; set; }
        public int PersonelId { get; set; }
        public int BelgeTanimId { get; set; }
        public string BelgeAdi { get; set; }
        public int BelgeAdedi { get; set; }
        public string Aciklama { get; set; }
        public DateTime TalepTarihi { get; set; }
        public byte? RequestStatu { get; set; }
        public string Note { get; set; }
        public bool? ShowForTimeline { get; set; }
        public bool? IsRead { get; set; }
        public DisplayBasicPersonelDto Personel { get; set; }
        public BelgeTanim BelgeTanim { get; set; }
    }
    public class DisplayBasicPersonelDto
    {
        public int Id { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        /// <summary>
        /// Trims each part with AsStringTrim and joins them with one space, so parts A and B give A
        /// B.
        /// </summary>
        public string AdSoyad { get { return Ad.AsStringTrim() + " " + Soyad.AsStringTrim(); } }
        public string Sicil { get; set; }
        public string Email { get; set; }
        public DateTime IseBaslamaTarihi { get; set; }
        /// <summary>
        /// Gives a two-digit day and month and a four-digit year, separated by dots.
        /// </summary>
        public string IseBaslamaTarihiFormat { get { return IseBaslamaTarihi.ToString("dd.MM.yyyy") ?? ""; } }
        public DateTime? ToplulukTarihi { get; set; }
        public bool Hr { get; set; }
    }

    public class BelgeTalepEditDto
    {
        public int Id { get; set; }
        public string Note { get; set; }
        public DocumentRequestStatu RequestStatu { get; set; }
    }
}
