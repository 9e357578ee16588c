/*
 * ImagePath is Tip's enum name plus .png; an unnamed value gives its number instead, for example
 * 7.png.
 */
using System;

namespace MobileApp.Models
{
    public class MobileEtkinlik
    {
        public DateTime Tarih { get; set; }
        public string Aciklama { get; set; }
        public string Baslik { get; set; }
        public EtkinlikTip Tip { get; set; }
        public string ImagePath { get => Tip.ToString() + ".png"; }
    }
}
