/*
 * Signs a user in through ServiceManager with credentials kept in Settings, and lets a scanned QR
 * code supply the connection address and user name. The constructor fills the entry fields from
 * Settings and tries to log in at once when both values are stored. The login button also calls
 * TryToLogin, after briefly clearing RememberMe, because TryToLogin only calls the service while
 * RememberMe is false. A successful login saves the credentials and token, registers push ids with
 * the service and replaces the main page with HomePage. A scan decrypts the code, writes its
 * fields into Settings and rebuilds this page so the fields reread them.
 */
using System;
using Acr.UserDialogs;
using MobileApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileApp.Provider;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using MobileApp.Services;
using Com.OneSignal.Abstractions;
using Com.OneSignal;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();

            // The entries start from the stored values, so a page rebuilt after a scan shows the
            // scanned user name with an empty password.
            txtKullaniciAdi.Text = Settings.Username;
            txtSifre.Text = Settings.Password;

            if (!String.IsNullOrWhiteSpace(Settings.Username) &&
                !String.IsNullOrWhiteSpace(Settings.Password))
            {
                // Auto-login needs both values to be non-blank; with RememberMe set, TryToLogin
                // skips the service call and only ticks the check box.
                TryToLogin();
            }

            // Before any login, the OneSignal user id is also set as the external user id.
            OneSignal.Current.IdsAvailable((userId, pushToken) =>
            {
                OneSignal.Current.SetExternalUserId(userId);
            });
        }

        /// <summary>
        /// Handed to OneSignal after a successful login so the service receives this device's user
        /// id; being async void, its failures never reach TryToLogin.
        /// </summary>
        private async void IdsAvailable(string userId, string pushToken)
        {
            await manager.CheckCellPhoneId(userId);
        }

        readonly ServiceManager manager = new ServiceManager();

        private void Button_OnClicked(System.Object sender, System.EventArgs e)
        {
            // RememberMe is cleared for the call and restored right after; this is enough because
            // TryToLogin reads the flag before its first await.
            bool rem = false;

            if (Settings.RememberMe)
            {
                rem = true;
                Settings.RememberMe = false;
            }

            TryToLogin();

            if (rem)
                Settings.RememberMe = true;
        }

        private async void TryToLogin()
        {
            // Both fields are trimmed before the check and before sending, so a whitespace-only
            // field counts as empty.
            if (!(String.IsNullOrEmpty(txtKullaniciAdi.Text.Trim()) || String.IsNullOrEmpty(txtSifre.Text.Trim())) && !Settings.RememberMe)
            {
                try
                {
                    IsBusy = true;
                    string res = await manager.LoginAsync(txtKullaniciAdi.Text.Trim(), txtSifre.Text.Trim());

                    // An empty or null result counts as rejected credentials; any non-empty result
                    // is stored as the access token.
                    if (!String.IsNullOrEmpty(res))
                    {
                        Settings.Username = txtKullaniciAdi.Text.Trim();
                        Settings.Password = txtSifre.Text.Trim();
                        Settings.AccessToken = res;

                        OneSignal.Current.IdsAvailable(IdsAvailable);

                        // Only Android and iOS replace the main page; on any other platform the
                        // user stays on this page.
                        if (Device.RuntimePlatform == "Android")
                        {
                            Application.Current.MainPage = new NavigationPage(new HomePage());
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            Application.Current.MainPage = new NavigationPage(new HomePage());
                        }
                    }
                    else
                    {
                        await DisplayAlert("Login", "Kullanıcı Adı ya da Şifre Yanlış", "Tamam");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the call is shown by its message, and finally clears
                    // IsBusy on every path.
                    UserDialogs.Instance.Alert(ex.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                // Reached when a field is empty or RememberMe is set; with RememberMe the only
                // effect is syncing the check box.
                if (Settings.RememberMe)
                    RememberMeCheckBox.IsChecked = Settings.RememberMe;
                else
                    await DisplayAlert("Kullanıcı ve Şifre Girilmeden Giriş Yapılamaz!", string.Empty, "Tamam");
            }
        }

        /// <summary>
        /// Kept as a field so the scan handler can stop scanning on the page that raised the
        /// result.
        /// </summary>
        private ZXingScannerPage sPage;

        private async void QrKod_OnClicked(object sender, EventArgs e)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            // Camera permission is requested when not yet granted; if the result has no camera
            // entry, the old status stays and the denial alert follows.
            if (status != PermissionStatus.Granted || status == PermissionStatus.Unknown)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);

                if (results.ContainsKey(Permission.Camera))
                    status = results[Permission.Camera];
            }

            if (status == PermissionStatus.Granted)
            {
                // Only QR and Aztec codes are decoded, and the torch is switched on before the
                // page is shown.
                sPage = new ZXingScannerPage(new MobileBarcodeScanningOptions
                {
                    AutoRotate = true,
                    PossibleFormats = new System.Collections.Generic.List<BarcodeFormat>
                                         {
                                            BarcodeFormat.QR_CODE , BarcodeFormat.AZTEC
                                        },
                    UseNativeScanning = false
                });

                sPage.ToggleTorch();
                sPage.OnScanResult += SPage_OnScanResult;

                // On Android the scanner becomes the root page, on iOS it is pushed; the scan
                // handler leaves it in the matching way for each.
                if (Device.RuntimePlatform == "Android")
                {
                    Application.Current.MainPage = new NavigationPage(sPage);
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    await Navigation.PushAsync(sPage);
                }
            }
            else
            {
                await DisplayAlert("Camera Denied", "Can not continue, try again.", "OK");
            }
        }

        private void SPage_OnScanResult(Result result)
        {
            // Stops further results before the UI work is queued onto the main thread.
            sPage.IsScanning = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Spaces are mapped to '+', a Base64 character, before the Base64 check and
                // decryption.
                string qrText = result.Text.Replace(' ', '+');

                if (!StringCipher.IsBase64(qrText))
                {
                    this.DisplayAlert("QR Result", "Bağlantı adresi bulunamadı", "Ok");
                    return;
                }
                else
                {
                    // The decrypted text holds '*'-separated fields, the address and then the user
                    // name. For example, "A*B" sets ConnectionUrl to A and Username to B and
                    // clears the password. Three or more parts store nothing, but the page is
                    // still rebuilt.
                    string qrContent = StringCipher.Decrypt(qrText, "<qr-passphrase>");

                    if (qrContent.IndexOf('*') < 0)
                    {
                        this.DisplayAlert("QR Result", "Bağlantı adresi bulunamadı", "Ok");
                    }
                    else
                    {
                        string[] parts = qrContent.Split('*');

                        switch (parts.Length)
                        {
                            case (1):
                                {
                                    Settings.ConnectionUrl = parts[0];
                                    break;
                                }
                            case (2):
                                {
                                    Settings.ConnectionUrl = parts[0];
                                    Settings.Username = parts[1];
                                    Settings.Password = "";
                                    break;
                                }
                        }
                    }
                }

                // Only non-Base64 codes return above and leave the scanner open. Every other
                // result rebuilds this page, which rereads Settings. With the password cleared,
                // the new page's constructor does not auto-login.
                if (Device.RuntimePlatform == "Android")
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    // PopAsync and PushAsync are not awaited, so the push is issued while the pop
                    // may still be running.
                    Navigation.PopAsync();
                    Navigation.PushAsync(new LoginPage());
                }
            });
        }

        private void RememberMeCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Keeps the flag in step with the box; while it is set, TryToLogin skips the service
            // until the login button clears it for that call.
            Settings.RememberMe = RememberMeCheckBox.IsChecked;
        }
    }
}
