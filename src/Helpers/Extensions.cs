/*
 * Small extension helpers: null-safe trimming, enum display names, and money formatted in Turkish
 * culture.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MobileApp.Helpers
{
    public static class Extensions
    {
        private static readonly CultureInfo Turkish = new CultureInfo("tr-TR");

        /// <summary>
        /// Null gives "" rather than throwing.
        /// </summary>
        public static string AsStringTrim(this string value) => (value ?? "").Trim();

        /// <summary>The enum member's [Display] name, else its own name.</summary>
        public static string GetDisplayName(this Enum value) =>
            value.GetType().GetMember(value.ToString()).FirstOrDefault()?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? value.ToString();

        /// <summary>
        /// N2 in tr-TR groups digits with dots and uses a decimal comma, so 1234.5 becomes
        /// "1.234,50".
        /// </summary>
        public static string ToCurrencyString(this decimal value) => value.ToString("N2", Turkish);

        /// <summary>
        /// A null amount is formatted as zero, "0,00".
        /// </summary>
        public static string ToCurrencyString(this decimal? value) => value.AsDecimal().ToCurrencyString();

        public static decimal AsDecimal(this decimal? value) => value ?? 0;

        public static decimal AsDecimal(this byte value) => value;
    }
}
