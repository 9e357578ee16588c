/*
 * Boots the app by starting the OneSignal push client and then choosing the first page from stored
 * credentials. When both a username and a password are saved, TryToLogin signs in synchronously
 * inside the constructor. On success it shows the home page; on an empty token or an exception it
 * shows an alert and the login page. Without saved credentials the login page is shown at once.
 * Android gets LoginPage as the bare root, while iOS wraps it in a NavigationPage. OnStart then
 * sets the global Json.NET defaults.
 */
using Acr.UserDialogs;
using MobileApp.Helpers;
using MobileApp.Provider;
using Com.OneSignal;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileApp.Views;

namespace MobileApp
{
    public partial class App : Application
    {
        /// <summary>
        /// Typed shortcut to the running application; it is null if Current is not an App.
        /// </summary>
        public static App Uyg { get { return Current as App; } }

        private readonly ServiceManager manager = new ServiceManager();

        public bool EndPage = true;

        public App()
        {
            InitializeComponent();
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID")
            .EndInit();

            // When OneSignal reports the device ids, the device id is also registered as the
            // external user id.
            OneSignal.Current.IdsAvailable((phoneId, pushToken) =>
            {
                OneSignal.Current.SetExternalUserId(phoneId);
            });

            // Both values must be non-blank, so a whitespace-only username or password counts as
            // missing and leads to the login page.
            if (!string.IsNullOrWhiteSpace(Settings.Username) && !string.IsNullOrWhiteSpace(Settings.Password))
            {
                TryToLogin();
            }
            else
            {
                // On platforms other than Android and iOS, no MainPage is set here.
                if (Device.RuntimePlatform == Device.Android)
                {
                    MainPage = new LoginPage();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    MainPage = new NavigationPage(new LoginPage());
                }
            }
        }

        private void TryToLogin()
        {
            try
            {
                // Task.Run moves the login call off the UI synchronization context, so blocking on
                // the result here does not wait on a continuation that needs the blocked UI thread.
                // GetResult passes a failure on as it was thrown, not wrapped.
                var login = Task.Run(() => manager.LoginAsync(Settings.Username.Trim(), Settings.Password.Trim())).GetAwaiter().GetResult();
                // A null or empty result is treated as rejected credentials, and any other string
                // is stored as the access token.
                if (!string.IsNullOrEmpty(login))
                {
                    Settings.AccessToken = login;
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MainPage = new NavigationPage(new HomePage());
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        MainPage = new NavigationPage(new HomePage());
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert("Login", "Kullanıcı Adı ya da Şifre Yanlış", "Tamam");
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MainPage = new LoginPage();
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        MainPage = new NavigationPage(new LoginPage());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure shows its message and returns to the login page. The saved
                // credentials stay stored, so the next launch tries them again.
                UserDialogs.Instance.Alert(ex.Message);
                if (Device.RuntimePlatform == Device.Android)
                    MainPage = new LoginPage();
                else if (Device.RuntimePlatform == Device.iOS)
                    MainPage = new NavigationPage(new LoginPage());
            }
        }

        protected override void OnStart()
        {
            // OnStart runs after the constructor, so these defaults are not yet set while
            // TryToLogin runs. Dates are written as date only, for example 2024-03-05, with no
            // time part.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                Converters = { new StringEnumConverter(), new BooleanJsonConverter(), new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd" } },
                Formatting = Formatting.Indented,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };
        }
        protected override void OnSleep() { base.OnSleep(); }
        protected override void OnResume() { base.OnResume(); }
    }
}
