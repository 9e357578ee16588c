/*
 * MobileProfile carries a person's display data, raw photo bytes and two lists of name-to-int menu
 * permissions. DisplayMobileProfile is a UI row that uses the Xamarin.Forms ImageSource, which
 * ties this model file to that framework.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileApp.Models
{
    public class MobileProfile
    {
        public int Id { get; set; }
        public string AdSoyad { get; set; }
        public string Sicil { get; set; }
        public string IsyeriAd { get; set; }
        public string UnvanAd { get; set; }
        public int? UstPersonel { get; set; }
        /// <summary>
        /// Raw bytes; converting them to an ImageSource is left to callers.
        /// </summary>
        public byte[] ProfilFoto { get; set; }
        public int Kademe { get; set; }
        public int MesajAdet { get; set; }
        public List<MenuPermissionDto> MenuPermissions { get; set; }
        public List<MenuPermissionDto> PartialMenuPermissions { get; set; }
    }

    public class MenuPermissionDto
    {
        public string Name { get; set; }
        public int Permission { get; set; }
    }

    public class DisplayMobileProfile
    {
        public ImageSource ImagePath { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }
    }
}
