/*
 * Handles the home page menu. Each menu tap either pushes a new page onto the navigation stack or
 * swaps the main grid for one of the sub-panel grids using opacity fades. The `_mainPage` flag
 * records whether the main grid is showing; `OpenPanel`, `ClosePanel` and the Back handler all
 * read or set it, so Back closes an open panel instead of leaving the page. Logout unlinks the
 * push-notification user, clears stored credentials unless RememberMe is set, and replaces the
 * application's root page.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using MobileApp.Models;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Settings = MobileApp.Helpers.Settings;

namespace MobileApp.Views
{
    public partial class HomePage : ContentPage
    {
        private void SelfServis_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SelfService());
            
        }

        private void IkKokpit_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Demografik());
        }

        protected override bool OnBackButtonPressed()
        {
        // When the main grid is showing, returning false leaves Back to the platform; otherwise
        // every sub-panel is hidden and returning true consumes the press.
        if (_mainPage) return false;
            _mainPage = true;
            // The fades are queued on the main thread and not awaited, so the visibility changes
            // below take effect at once and the handler returns true without waiting for the
            // animation.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GrdOnaylar.FadeTo(0, 200);
                await GrdIzinler.FadeTo(0, 200);
                await GrdFazlaMesai.FadeTo(0, 200);
                await GrdDiger.FadeTo(0, 200);

                // Setting opacity to 0 instantly before fading in makes GrdMain animate from
                // transparent whatever its earlier opacity was.
                await GrdMain.FadeTo(0, 0);
                await GrdMain.FadeTo(1, 200);
                Title = "Ana Sayfa";
            });
            GrdOnaylar.IsVisible = false;
            GrdIzinler.IsVisible = false;
            GrdFazlaMesai.IsVisible = false;
            GrdDiger.IsVisible = false;
            GrdMain.IsVisible = true;
            return true;
        }

        private void Diger_OnTapped(object sender, EventArgs e)
        {
            OpenPanel(GrdDiger, "Diğer İşlemler");
        }

        private async void OpenPanel(Grid panel, string title)
        {
            // The flag is cleared before the fade, so a Back press during the animation already
            // counts as leaving a panel.
            _mainPage = false;
            await GrdMain.FadeTo(0,200);
            GrdMain.IsVisible = false;
            panel.IsVisible = true;
            // The panel may hold opacity 0 from an earlier Back press; resetting to 0 then fading
            // to 1 makes it appear consistently.
            await panel.FadeTo(0,0);
            await panel.FadeTo(1,200);
            Title = title;
        }

        private void Konum_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new KonumBildir());
        }

        private void BelgeTalep_OnTapped(object sender, EventArgs e)
        {
            // The profile Id is read when the tap happens, so `_mobileProfile` must be set by then
            // or this line throws NullReferenceException.
            Navigation.PushAsync(new BelgeTalep(_mobileProfile.Id));
        }

        private void BelgeYukle_OnTapped(object sender, EventArgs e)
        {
        }

        private void DigerGeri_OnClicked(object sender, EventArgs e)
        {
            ClosePanel(GrdDiger);
        }

        private async void ClosePanel(Grid panel)
        {
            // The flag is set before the fade, so a Back press during the close animation is
            // handled by the platform rather than re-running the panel reset.
            _mainPage = true;
            await panel.FadeTo(0,200);
            panel.IsVisible = false;
            GrdMain.IsVisible = true;
            await GrdMain.FadeTo(0,0);
            await GrdMain.FadeTo(1,200);
            Title = "Ana Sayfa";
        }

        private void Etkinlik_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Etkinlik());
        }
        private void LogoutImageButton_Clicked(object sender, EventArgs e)
        {
            // The external id is removed inside the IdsAvailable callback, so removal happens
            // whenever the ids are reported, which may be after the login page has replaced this
            // one.
            OneSignal.Current.IdsAvailable((userId, pushToken) =>
            {
                OneSignal.Current.RemoveExternalUserId();
            });
            // Saved username and password survive logout only when RememberMe is true.
            if (!Settings.RememberMe)
            {
                Settings.Username = null;
                Settings.Password = null;
            }

            // Android gets a bare LoginPage and iOS wraps it in a NavigationPage; on any other
            // platform the root page stays unchanged.
            if (Device.RuntimePlatform == Device.Android)
                Application.Current.MainPage =  new LoginPage();
            else if (Device.RuntimePlatform == Device.iOS)
                Application.Current.MainPage =new NavigationPage(new LoginPage());
        }
    }
}
