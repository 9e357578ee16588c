/*
 * Static properties that read and write the app's stored values through Plugin.Settings, each
 * under a key equal to its own property name.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MobileApp.Helpers
{
    /// <summary>
    /// The app's saved values, kept in the phone's preferences. Strings default to "", and setting
    /// one to null removes it.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// CrossSettings.Current is fetched on every access rather than kept in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        public static string Username
        {
            get => AppSettings.GetValueOrDefault(nameof(Username), "");
            // The key comes from nameof, so renaming the property changes the key and leaves
            // values saved earlier unread.
            set => AppSettings.AddOrUpdateValue(nameof(Username), value);
        }

        public static string Password
        {
            get => AppSettings.GetValueOrDefault(nameof(Password), "");
            set => AppSettings.AddOrUpdateValue(nameof(Password), value);
        }

        public static string AccessToken
        {
            get => AppSettings.GetValueOrDefault(nameof(AccessToken), "");
            set => AppSettings.AddOrUpdateValue(nameof(AccessToken), value);
        }

        public static string ConnectionUrl
        {
            get => AppSettings.GetValueOrDefault(nameof(ConnectionUrl), "");
            set => AppSettings.AddOrUpdateValue(nameof(ConnectionUrl), value);
        }

        public static bool RememberMe
        {
            // False until a value has been saved.
            get => AppSettings.GetValueOrDefault(nameof(RememberMe), false);
            set => AppSettings.AddOrUpdateValue(nameof(RememberMe), value);
        }
    }
}
