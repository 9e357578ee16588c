/*
 * Turns a model into a read-only Xamarin.Forms form by reflection: each public instance property
 * not marked HiddenField becomes a row of a bold label, its DisplayName or its name, and a value
 * label. The value is the property's own, or with NavigationProp the one Follow reaches along a
 * dotted path from the model, and Format turns it into text.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using MobileApp.Helpers.CustomAttributes;
using Xamarin.Forms;

namespace MobileApp.Helpers
{
    /// <summary>
    /// Builds a read-only form of a model: one row a public property, label and value.
    /// </summary>
    public static class BasicDisplayEditor
    {
        public static StackLayout BasicStackLayoutForm<T>(T model)
        {
            var form = new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness(10), Spacing = 10 };
            // T is the compile-time type, so a model passed as object gives an empty form, and a
            // derived instance passed as its base type shows only the base's properties.
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetCustomAttribute<HiddenFieldAttribute>() != null) continue;
                var path = property.GetCustomAttribute<NavigationPropAttribute>()?.Path;
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(new Label
                {
                    Text = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? property.Name,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#193e6d"),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                });
                row.Children.Add(new Label
                {
                    Text = Format(path == null ? property.GetValue(model) : Follow(model, path)),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                });
                form.Children.Add(row);
            }
            return form;
        }

        private static object Follow(object value, string path)
        {
            // Any null step or unknown property name along the path gives null, which Format shows
            // as an empty string.
            foreach (var name in path.Split('.'))
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return value;
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case null: return "";
                // A boxed DateTime? with a value arrives here as a DateTime, and the time of day
                // is dropped: 5 March 2020 14:30 shows as 05.03.2020.
                case DateTime date: return date.ToString("dd.MM.yyyy");
                case bool flag: return flag ? "Evet" : "Hayır";
                case Enum item: return item.GetDisplayName();
                default: return value.ToString();
            }
        }
    }
}
