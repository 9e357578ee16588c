/*
 * Shows one staff member's profile (name, title and photo) and, under it, a grid of image tiles
 * for the profile sections that are permitted. The constructor that takes a MobileProfile fills
 * the header, keeps the Id for later and starts CheckMenuPermissions. That method is async void,
 * so the grid fills in after the constructor has returned. It reads the menu permissions from
 * ServiceManager.GetProfile and adds one tappable tile for each permitted section, three to a row.
 * Each tile's handler pushes a detail page for the stored id, and two handlers fetch data first.
 */
using MobileApp.Models;
using MobileApp.Provider;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonelProfil : ContentPage
    {
        /// <summary>
        /// Service calls go through this instance for both the permission lookup and the two
        /// data-fetching tap handlers.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Holds all nine section entries, including hidden ones; the layout loop decides which are
        /// shown.
        /// </summary>
        private readonly List<MenuInfo> _menuList = new List<MenuInfo>();
        /// <summary>
        /// Set only by the profile constructor; through the parameterless constructor it stays 0.
        /// </summary>
        private readonly int _personelId;
        /// <summary>
        /// Builds the page with no header data and no menu tiles, since CheckMenuPermissions is
        /// never called here.
        /// </summary>
        public PersonelProfil()
        {
            InitializeComponent();
        }
        public PersonelProfil(MobileProfile mobileProfile)
        {
            InitializeComponent();
            _personelId = mobileProfile.Id;
            LblAdSoyad.Text = mobileProfile.AdSoyad;
            LblUnvan.Text = mobileProfile.UnvanAd;
            if (mobileProfile.ProfilFoto != null)
            {
                // The factory makes a new stream on every call, so a second load reads the photo
                // from its start.
                ImgPersonel.Source = ImageSource.FromStream(() => new MemoryStream(mobileProfile.ProfilFoto));
            }
            else
                ImgPersonel.Source = "person.png";
            // Not awaited, so the page can appear before its tiles are added.
            CheckMenuPermissions();
        }
        private async void CheckMenuPermissions()
        {
            var permissions = (await _manager.GetProfile()).Data;
            // The prefix filter limits the search to this page's entries before the exact-name
            // lookups below.
            var list = permissions.MenuPermissions.Where(p => p.Name.StartsWith("PersonelProfil/Index#")).ToList();
            // FirstOrDefault gives null when the name is missing, and the layout loop treats that
            // as no permission.
            var bordro = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#BordroGosterim");
            var personelNufus = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#NufusBilgileri");
            var personelIletisim = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#IletisimBilgileri");
            var personelOkul = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#OkulBilgileri");
            var personelAkraba = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#AkrabaBilgileri");
            var personelCocuk = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#CocukBilgileri");
            var personelUlasim = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#AcilUlasimBilgileri");
            var personelIlac = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#AcilIlacBilgileri");
            var personelDil = list.FirstOrDefault(p => p.Name == "PersonelProfil/Index#YabanciDilBilgileri");
            // The order of these adds is the order the tiles fill the grid, left to right, then
            // top to bottom.
            _menuList.Add(new MenuInfo { ImagePath = "SsOzgecmis.png", ClickEvent = Bordro_OnClicked, LabelText = "Bordro", PermissionInfo = bordro });
            _menuList.Add(new MenuInfo { ImagePath = "SsNufus.png", ClickEvent = Nufus_OnClicked, LabelText = "Nüfus Bilgileri", PermissionInfo = personelNufus });
            _menuList.Add(new MenuInfo { ImagePath = "SsIletisim.png", ClickEvent = Iletisim_OnClicked, LabelText = "İletişim Bilgileri", PermissionInfo = personelIletisim });
            _menuList.Add(new MenuInfo { ImagePath = "SsOkul.png", ClickEvent = Okul_OnClicked, LabelText = "Okul Bilgileri", PermissionInfo = personelOkul });
            _menuList.Add(new MenuInfo { ImagePath = "SsAkraba.png", ClickEvent = Akraba_OnClicked, LabelText = "Akraba Bilgileri", PermissionInfo = personelAkraba });
            _menuList.Add(new MenuInfo { ImagePath = "SsCocuk.png", ClickEvent = Cocuk_OnClicked, LabelText = "Çocuk Bilgileri", PermissionInfo = personelCocuk });
            _menuList.Add(new MenuInfo { ImagePath = "SsUlasim.png", ClickEvent = Ulasim_OnClicked, LabelText = "Acil Ulaşım Bilgileri", PermissionInfo = personelUlasim });
            _menuList.Add(new MenuInfo { ImagePath = "SsIlac.png", ClickEvent = Ilac_OnClicked, LabelText = "Acil İlaç Bilgileri", PermissionInfo = personelIlac });
            _menuList.Add(new MenuInfo { ImagePath = "SsDil.png", ClickEvent = YabanciDil_OnClicked, LabelText = "Yabancı Dil Bilgileri", PermissionInfo = personelDil });
            // Only visible tiles advance the position, so hidden sections leave no gaps. For
            // example, if just the second section is hidden, the third section's tile takes column
            // 1 of row 0.
            int rowIndex = 0, colIndex = 0;
            foreach (var item in _menuList)
            {
                // A section is hidden both when no permission entry matched and when its
                // Permission value is 0.
                if (item.PermissionInfo == null || item.PermissionInfo.Permission == 0)
                    continue;
                var st = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                var img = new Image
                {
                    Source = item.ImagePath,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                var tap = new TapGestureRecognizer();
                // The tile's own handler is attached, so tapping the image opens that section.
                tap.Tapped += item.ClickEvent;
                img.GestureRecognizers.Clear();
                img.GestureRecognizers.Add(tap);
                st.Children.Add(img);
                var lbl = new Label
                {
                    TextColor = Color.CornflowerBlue,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = item.LabelText
                };
                st.Children.Add(lbl);
                // Grid.Children.Add takes the column first and then the row.
                MenuGrid.Children.Add(st, colIndex, rowIndex);
                colIndex++;
                // Wraps after the third column. For example, the fifth visible tile lands at
                // column 1, row 1.
                if (colIndex == 3)
                {
                    rowIndex++;
                    colIndex = 0;
                }
            }
        }
        /// <summary>
        /// Loads the data before navigating. If the result is not successful, nothing is shown and
        /// the page stays where it is.
        /// </summary>
        private async void Nufus_OnClicked(object sender, EventArgs e)
        {
            var res = await _manager.GetPersonelNufus(_personelId);
            if (res.IsSuccess)
            {
                await Navigation.PushAsync(new NufusBilgiler(res.Data));
            }
        }
        private async void Iletisim_OnClicked(object sender, EventArgs e)
        {
            // Works like the Nufus handler: no page is pushed unless the fetch succeeds.
            var res = await _manager.GetPersonelIletisim(_personelId);
            if (res.IsSuccess)
            {
                await Navigation.PushAsync(new IletisimBilgileri(res.Data));
            }
        }
        /// <summary>
        /// This handler and the ones below pass only the stored id and navigate without a service
        /// call of their own.
        /// </summary>
        private async void Akraba_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AkrabaBilgileri(_personelId));
        }
        private async void Cocuk_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CocukBilgileri(_personelId));
        }
        private async void Okul_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new OkulBilgileri(_personelId));
        }
        private async void Ilac_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new IlacBilgileri(_personelId));
        }
        private async void Ulasim_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new UlasimBilgileri(_personelId));
        }
        private async void YabanciDil_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DilBilgileri(_personelId));
        }
        private async void Bordro_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new BordroBilgileri(_personelId));
        }
    }
}
