/*
 * Finds the device's position, turns it into a readable address and lets the user save it as an
 * arrival or a departure record. The find handler stores the fix in _position, fills the address
 * label and only then shows the save panel. Each save button passes a type code to KonumKaydet,
 * which builds a PersonelKonum from the stored fix and sends it through ServiceManager. IsBusy is
 * set during each step and cleared before any alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MobileApp.Models;
using MobileApp.Provider;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KonumBildir:ContentPage
    {
        private double _latitude,_longitude;
        private readonly ServiceManager _manager=new ServiceManager();
        /// <summary>
        /// Written by the find handler and read by KonumKaydet, so a location must be found before
        /// either save button is used.
        /// </summary>
        private Plugin.Geolocator.Abstractions.Position _position;
        public KonumBildir()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks for when-in-use permission only when the current status is not Granted, and returns
        /// whichever status results.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestLocationPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            }

            return status;
        }

        private async void KonumBul_OnClicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 100;
                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                {
                    IsBusy = false;
                    await DisplayAlert("Hata", "Konum Erişimi Kullanılabilir Değil", "Tamam");
                    return;
                }

                // Waits up to 20 seconds with no cancellation token, and the true argument
                // requests heading data as well.
                _position = await locator.GetPositionAsync(TimeSpan.FromSeconds(20), null, true);

                if (!(_position is null))
                {
                    StckKayit.IsVisible = true;
                    // Only the first reverse-geocoded address is used; if none comes back, the
                    // label stays hidden and keeps its earlier text.
                    var address = (await locator.GetAddressesForPositionAsync(_position)).FirstOrDefault();
                    if (!(address is null))
                    {
                        LblAdress.IsVisible = true;
                        // The parts are joined with single spaces, so an empty part leaves a
                        // double space.
                        LblAdress.Text = address.CountryName + " " + address.AdminArea + " " + address.SubAdminArea +
                                         " " + address.SubLocality + " " + address.Locality + " " + address.FeatureName;
                    }
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await DisplayAlert("Hata", "Konum Bulunurken Hata Oluştu: " + ex, "Tamam");
            }

        }

        /// <summary>
        /// The tip value becomes KonumTip: 0 from the arrival button and 1 from the departure
        /// button.
        /// </summary>
        private async void KonumKaydet(byte tip)
        {
            IsBusy = true;
            // KayitZamani keeps the local date and time of the report.
            PersonelKonum model = new PersonelKonum()
            {
                Latitude = _position.Latitude,
                Longitude = _position.Longitude,
                Adres = LblAdress.Text,
                Aciklama = EdtNot.Text,
                KayitZamani = DateTime.Now,
                KonumTip = tip
            };
            var resultService= await _manager.KonumKaydet(model);
            if (resultService.IsSuccess)
            {
                IsBusy = false;
                await DisplayAlert("Başarılı", "Konum Kaydedildi", "Tamam");
            }
            else
            {
                IsBusy = false;
                await DisplayAlert("Hata", "Konum Kaydedilirken Sorun Oluştu: "+resultService.Message, "Tamam");
            }
        }

        private void BtnGeldim_OnClicked(object sender, EventArgs e)
        {
            KonumKaydet(0);
        }

        private void BtnAyrildim_OnClicked(object sender, EventArgs e)
        {
            KonumKaydet(1);
        }
    }
}
