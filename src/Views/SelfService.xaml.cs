/*
 * Searches personnel by name when the search button is pressed. It keeps only the results whose
 * name contains the typed text, ignoring case, and rebuilds the scroll view's content as a
 * vertical stack with one framed, indented row per match. Each row has a tap gesture that carries
 * the profile's Id; tapping looks that Id up in the last filtered list and pushes a profile page.
 * Clearing the search bar replaces the content with an empty stack, and IsBusy is switched on and
 * off around loading and building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfService : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Holds the last filtered search result; Execute resolves tapped Ids against this list, so
        /// the rows it looks up come from the most recent successful search.
        /// </summary>
        private List<MobileProfile> _mobileProfiles;
        private List<MobileProfile> _ustList;

        public SelfService()
        {
            InitializeComponent();
        }

        private async void LoadData(string searchText)
        {
            try
            {
                IsBusy = true;
                var result = await _manager.SearchPersonelByName(searchText);
                // On failure it returns without changing the current list or view, while the
                // finally block still clears IsBusy.
                if (result.IsFailure) return;
                // Results are filtered again locally with both sides lowercased, so the text "ab"
                // keeps a name containing "AB".
                _mobileProfiles = result.Data.Where(c => c.AdSoyad.ToLower().Contains(searchText.ToLower())).ToList();
                CreateList(_mobileProfiles);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void CreateList(List<MobileProfile> lst)
        {
            // IsBusy is set here as well because CreateList is also called from the search bar
            // handler, outside LoadData.
            IsBusy = true;
            StackLayout stc = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
            stc.Margin = new Thickness(10, 20, 10, 10);
            // Each profile adds three children in order: top image, its row, bottom image; an
            // empty list leaves the stack empty, which clears the view.
            foreach (var veri in lst)
            {
                StackLayout stcMaster = new StackLayout { Orientation = StackOrientation.Vertical };

                StackLayout stcItem = StcItemOlustur(veri);

                Image imgUst = new Image()
                {
                    Source = "SsUst.png",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill
                };

                Image imgAlt = new Image()
                {
                    Source = "SsAlt.png",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill
                };

                stcMaster.Children.Add(stcItem);
                stc.Children.Add(imgUst);
                stc.Children.Add(stcMaster);
                stc.Children.Add(imgAlt);
            }

            // Replacing Content discards the previous rows together with their tap recognizers.
            ScrView.Content = stc;
            IsBusy = false;
        }

        StackLayout StcItemOlustur(MobileProfile p)
        {
            // Indentation grows with Kademe: a Kademe of 2 gives a left margin of 60.
            int solBosluk = p.Kademe * 30;
            StackLayout stcMain = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(solBosluk, 0, 0, 0)
            };

            ImageCircle.Forms.Plugin.Abstractions.CircleImage profilFoto = new ImageCircle.Forms.Plugin.Abstractions.CircleImage
            {
                Source = GetImagePath(p.ProfilFoto),
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            StackLayout stcSag = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Label lblBaslik = new Label
            {
                Text = $"{p.Sicil} {p.AdSoyad}",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                FontSize = 20,
                TextColor = Color.FromHex("#193e6d")
            };

            Label lblAlt = new Label
            {
                Text = p.UnvanAd,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.FromHex("#193e6d"),
            };

            stcSag.Children.Add(lblBaslik);
            stcSag.Children.Add(lblAlt);

            // The Id goes to Execute as the CommandParameter, and Execute maps it back to a
            // profile in _mobileProfiles.
            var tappedEvent = new TapGestureRecognizer
            {
                CommandParameter = p.Id,
                Command = new Command(Execute)
            };

            stcMain.GestureRecognizers.Add(tappedEvent);

            stcMain.Children.Add(profilFoto);
            stcMain.Children.Add(stcSag);

            return stcMain;
        }

        void SearchBarOnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an emptied search bar acts here; typing text does not search, since results
            // come from the search button.
            if (e.NewTextValue == "")
            {
                _ustList = new List<MobileProfile>();
                CreateList(_ustList);
            }
        }

        void Execute(object o)
        {
            // The boxed Id is converted back to an int so it can be compared with each profile's
            // Id.
            int id = Convert.ToInt32(o);
            MobileProfile secilen = _mobileProfiles.FirstOrDefault(x => x.Id == id);
            Navigation.PushAsync(new PersonelProfil(secilen));
        }

        ImageSource GetImagePath(byte[] pProfilFoto)
        {
            // A profile with no photo bytes falls back to the image named person.png.
            if (pProfilFoto == null) return "person.png";
            // The image is decoded from the photo bytes held in memory, from a new stream at
            // each load.
            ImageSource imgSource = ImageSource.FromStream(() => new System.IO.MemoryStream(pProfilFoto));
            return imgSource;
        }

        private void SearchPersonel_SearchButtonPressed(object sender, EventArgs e)
        {
            // LoadData is async void, so this handler returns before the search completes.
            LoadData(SearchPersonel.Text);
        }
    }
}
