/*
 * GunHesap holds a double day count, which allows halves, and a start date; GunHesapDto holds
 * optional inputs.
 */
using System;

namespace MobileApp.Models
{
    public class GunHesap
    {
        public double Gun { get; set; }

        public DateTime IseBaslamaTarihi { get; set; }
    }

    public class GunHesapDto
    {
        public DateTime? BaslamaTarihi { get; set; }
        public DateTime? BitisTarihi { get; set; }
        public bool? YarimGun { get; set; }
        /// <summary>
        /// An int, not the MobileIzinTip class of the same name.
        /// </summary>
        public int MobileIzinTip { get; set; }
    }
}
