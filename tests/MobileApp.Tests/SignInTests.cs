/*
 * Covers sign-in and start-up: manual login, saved credentials, remember-me, failed and
 * unreachable logins, push ids reaching the server, and QR setup. Tests act through the harness
 * and then check the screen text, the alert list, crash list, Settings and server Data. The QR
 * tests build their own encrypted payloads with Payload, and the refused-camera case flips a
 * shared permission flag that the test restores before it ends.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Com.OneSignal;
using MobileApp.Helpers;
using Plugin.Permissions;
using Xunit;

namespace MobileApp.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void SignInOpensTheHomePageWithTheEmployee()
        {
            var screen = SignIn("zeynep", "zeynep123");
            Assert.Contains("== Ana Sayfa", screen);
            Assert.Contains("Zeynep Kaya", screen);
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordKeepTheLoginPage()
        {
            Start();
            Assert.Contains("== LoginPage", Tap("LoginGirisBtn.png"));
            Type("(Kullanıcı Adı)", "zeynep");
            Type("(Şifre)", "yanlis");
            Assert.Contains("== LoginPage", Tap("LoginGirisBtn.png"));
            // The order matters: the empty-field alert comes from the first tap and the
            // wrong-password alert from the second.
            Assert.Equal(new[] { "Kullanıcı ve Şifre Girilmeden Giriş Yapılamaz!: ", "Login: Kullanıcı Adı ya da Şifre Yanlış" }, Phone.Alerts);
        }

        [Fact]
        public void SavedCredentialsSignInAtStartUntilLogoutWithoutRememberMe()
        {
            SignIn("zeynep", "zeynep123");
            // Restarting after a sign-in should open the home page straight away using the saved
            // credentials.
            Assert.Contains("Zeynep Kaya", Start());
            Tap("logout.png");
            // Logging out without remember-me clears them, so the next start stops at the login
            // page.
            Assert.Contains("== LoginPage", Start());
        }

        [Fact]
        public void RememberMeKeepsTheCredentialsThroughLogout()
        {
            Start();
            Do("toggle " + Phone.Find("[checkbox]"));
            Type("(Kullanıcı Adı)", "zeynep");
            Type("(Şifre)", "zeynep123");
            Tap("LoginGirisBtn.png");
            // The login page shown after logout still has the checkbox ticked.
            Assert.Contains("[checkbox] x", Tap("logout.png"));
            Assert.Contains("Zeynep Kaya", Start());
        }

        [Fact]
        public void AWrongSavedPasswordLeadsToTheLoginPage()
        {
            // Seeding Settings with a wrong password before Start makes the automatic sign-in
            // fail.
            Settings.Username = "zeynep";
            Settings.Password = "eski";
            Assert.Contains("== LoginPage", Start());
            Assert.Contains("Kullanıcı Adı ya da Şifre Yanlış", string.Join("\n", Phone.Alerts));
        }

        [Fact]
        public void AnUnreachableServerAtStartLeavesTheLoginPageWithTheError()
        {
            SignIn("zeynep", "zeynep123");
            ServerDown();
            // The new phone is assigned to Phone so that the Alerts and Crashes checked below
            // belong to this run.
            Assert.Contains("== LoginPage", (Phone = MobileApp.Host.Phone.Start()).Screen());
            Assert.StartsWith(": Connection refused", Phone.Alerts[0]);
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void PushIdsReachTheServerAfterSignIn()
        {
            SignIn("zeynep", "zeynep123");
            var playerId = OneSignal.Current.ExternalUserId;
            Assert.False(string.IsNullOrEmpty(playerId));
            // The test expects the third employee record to hold the same external user id that
            // OneSignal reports.
            Assert.Equal(playerId, (string)Data["employees"][2]["cellPhoneId"]);
        }

        /// <summary>
        /// Encrypts text with AES-CBC under a key derived by PBKDF2 (SHA-1, 1000 iterations, 32
        /// bytes, so AES-256) and returns base64 of salt (16 bytes), then IV (16 bytes), then
        /// ciphertext. A fresh random salt and IV make each call return a different string for the
        /// same text.
        /// </summary>
        private static string Payload(string text)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            var iv = RandomNumberGenerator.GetBytes(16);
            using var aes = Aes.Create();
            aes.Key = Rfc2898DeriveBytes.Pbkdf2("<qr-passphrase>", salt, 1000, HashAlgorithmName.SHA1, 32);
            aes.IV = iv;
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
            return Convert.ToBase64String([.. salt, .. iv, .. cipher]);
        }

        [Fact]
        public void QrCodeSetsTheAddressAndTheUser()
        {
            Start();
            Assert.Contains("QR kodu okutunuz", Tap("LoginQrBtn.png"));
            // The scanned text is the address, '*', then the user: the test expects "can" in the
            // username entry and the address saved as ConnectionUrl.
            var screen = Do("scan " + Payload(Url + "*can"));
            Assert.Contains("[entry] can", screen);
            Assert.Equal(Url, Settings.ConnectionUrl);
        }

        [Fact]
        public void QrCodeWithoutAnAddressOrRefusedCameraAlerts()
        {
            // A string that is not an encrypted payload and a payload with no address must raise
            // the same single alert.
            foreach (var code in new[] { "kod-degil", Payload("adres yok") })
            {
                Start();
                Tap("LoginQrBtn.png");
                Do("scan " + code);
                Assert.Equal(new[] { "QR Result: Bağlantı adresi bulunamadı" }, Phone.Alerts);
            }
            Start();
            CrossPermissions.Current.RefuseRequests = true;
            // The finally resets the shared flag even if the tap throws, so later tests get camera
            // permission.
            try { Tap("LoginQrBtn.png"); }
            finally { CrossPermissions.Current.RefuseRequests = false; }
            Assert.Equal(new[] { "Camera Denied: Can not continue, try again." }, Phone.Alerts);
        }
    }
}
