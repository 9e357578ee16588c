/*
 * Builds a page that fetches a list of items from ServiceManager, sorts them by date and shows
 * each one as a tappable row inside the XAML-defined ScrView. Each row has an image, a red bold
 * title and a description. Loading starts in the constructor and finishes asynchronously. Tapping
 * a row shows its description in an alert, read back from the row's first gesture recognizer.
 */
using System;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Etkinlik : ContentPage
    {
        readonly ServiceManager _manager = new ServiceManager();
        public Etkinlik()
        {
            InitializeComponent();
            // Load is async void and is not awaited, so the constructor returns before the list
            // arrives and the page fills in later.
            Load();
        }

        private async void Load() {
            #region Mobil Etkinlik

            var response = await _manager.GetEtkinlikList();
            // On failure ScrView keeps its XAML content and no message is shown.
            if (response.IsFailure)
            {
                return;
            }
            // Sorting by year, then month, then day orders by calendar date and ignores the time
            // of day. Items on the same day keep their fetched order because OrderBy is stable.
            var etkinlikler = response.Data.ToList().OrderBy(x => x.Tarih.Year).ThenBy(x => x.Tarih.Month).ThenBy(x => x.Tarih.Day).ToList();

            if (etkinlikler.Any())
            {
                StackLayout listeSl = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                foreach (var item in etkinlikler)
                {
                    StackLayout satirSl = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal
                    };
                    // The description is stored as CommandParameter so MesajSec can read it back
                    // from the tapped row without a separate lookup.
                    TapGestureRecognizer tapGesture = new TapGestureRecognizer
                    {
                        CommandParameter = item.Aciklama
                    };

                    tapGesture.Tapped += MesajSec;

                    satirSl.GestureRecognizers.Add(tapGesture);
                    Image img = new Image()
                    {
                        Source = item.ImagePath,
                        HorizontalOptions = LayoutOptions.Start,
                        WidthRequest = 75
                    };

                    StackLayout sl = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    Label lbl_baslik = new Label()
                    {
                        Text = item.Baslik,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Color.Red,
                        FontAttributes = FontAttributes.Bold
                    };
                    Label lbl_aciklama = new Label()
                    {
                        Text = item.Aciklama,
                        HorizontalOptions = LayoutOptions.Start
                    };
                    sl.Children.Add(lbl_baslik);
                    sl.Children.Add(lbl_aciklama);
                    satirSl.Children.Add(img);
                    satirSl.Children.Add(sl);
                    listeSl.Children.Add(satirSl);
                }
                ScrView.Content = listeSl;

            }
            else {
                var lbl_mevcut = new Label()
                {
                    Text = "Yaklaşan Etkinlik Bulunamadı",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // An empty list replaces the content with a centered notice instead of rows.
                ScrView.Content = lbl_mevcut;
            }

            #endregion
        }

        private void MesajSec(object sender, EventArgs e)
        {
            StackLayout sl = (StackLayout)sender;
            // Sender is the row StackLayout, whose only recognizer is the one added in Load, so
            // index 0 is that tap recognizer.
            TapGestureRecognizer tapGesture = (TapGestureRecognizer)sl.GestureRecognizers[0];
            string mesaj = tapGesture.CommandParameter.ToString();
            // Not awaited; the alert has an empty title and a single dismiss button.
            DisplayAlert("", mesaj, "Tamam");
        }
    }
}
