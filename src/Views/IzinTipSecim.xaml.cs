/*
 * Shows the profile's name, title and photo, then fetches a MobileIzin from ServiceManager and
 * lays out its IzinTipList as a two-column grid of image-and-label tiles. Each tile's image
 * carries the type's Id in a tap gesture. IzinTipSec reads that Id back and pushes IzinTalep with
 * the same fetched MobileIzin, so the tiles and the next page share one data instance.
 */
using MobileApp.Models;
using MobileApp.Provider;
using Plugin.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IzinTipSecim : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Starts as an empty instance and is replaced by the fetched data, which IzinTipSec
        /// forwards to the next page.
        /// </summary>
        private MobileIzin _mobileIzin = new MobileIzin();
        /// <summary>
        /// Only builds the XAML, so the header stays empty and LoadData never runs.
        /// </summary>
        public IzinTipSecim()
        {
            InitializeComponent();
        }
        public IzinTipSecim(MobileProfile mobileProfile)
        {
            InitializeComponent();

            LblAdSoyad.Text = mobileProfile.AdSoyad;
            LblUnvan.Text = mobileProfile.UnvanAd;

            if (mobileProfile.ProfilFoto != null)
            {
                // The factory builds a new MemoryStream over the photo bytes each time the image
                // source is read.
                ImgPersonel.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(mobileProfile.ProfilFoto));
            }
            else
            {
                ImgPersonel.Source = "person.png";
            }


            // LoadData is async void, so the constructor returns before the grid exists, and its
            // errors are handled inside it.
            LoadData();
        }

        private async void LoadData()
        {
            try
            {


                IsBusy = true;
                var result = await _manager.GetMobileIzin();
                // A failed result leaves ScrView unchanged, though the finally block still clears
                // IsBusy.
                if (result.IsFailure)
                {
                    return;
                }
                _mobileIzin = result.Data;

                var data = _mobileIzin.IzinTipList;


                Grid grd = new Grid();

                grd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });


                // A row is added for every even index, so 5 types give 3 rows, and the last row's
                // right cell stays empty.
                for (int i = 0; i < data.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        grd.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                    }

                    StackLayout stk = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };

                    Image img = new Image()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 120,
                        Source = "IzinTipYillik.png"

                    };

                    // IconId values other than 2 to 5 keep the default image set above.
                    switch (data[i].IconId)
                    {
                        case 2:
                            img.Source = "IzinTipUcretsiz.png";
                            break;
                        case 3:
                            img.Source = "IzinTipMazeret.png";
                            break;
                        case 4:
                            img.Source = "IzinTipDogum.png";
                            break;
                        case 5:
                            img.Source = "IzinTipEvlilik.png";
                            break;
                        default:

                            break;
                    }

                    // The Id stored here is the value IzinTipSec converts back to an int.
                    TapGestureRecognizer tGesture = new TapGestureRecognizer() { CommandParameter = data[i].Id };
                    tGesture.Tapped += IzinTipSec;
                    img.GestureRecognizers.Add(tGesture);
                    Label label = new Label()
                    {
                        Text = data[i].Ad,
                        FontSize = 18,
                        TextColor = Color.FromHex("#193e6d"),
                        FontFamily = "sans-serif-medium",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start
                    };

                    stk.Children.Add(img);
                    stk.Children.Add(label);

                    // Column is i % 2 and row is i / 2, so i = 3 lands in column 1, row 1.
                    grd.Children.Add(stk, i % 2, i / 2);
                }

                ScrView.Content = grd;
            }
            catch (Exception ex)
            {
                // The error is only written to the console, and no tiles are shown.
                Console.WriteLine(ex);
                return;
            }
            finally { IsBusy = false; }
        }

        private void IzinTipSec(object sender, EventArgs e)
        {

            var sdr = (Image)sender;
            // Index 0 is the tap gesture added above, the only recognizer each tile image gets.
            int izinTipId = Convert.ToInt32(((TapGestureRecognizer)sdr.GestureRecognizers[0]).CommandParameter);
            Navigation.PushAsync(new IzinTalep(_mobileIzin, izinTipId));
        }
    }
}
