/*
 * Builds a list row's view from its bound item whenever the binding context changes, and picks one
 * of two layouts by whether the item's IzinTip is set. With IzinTip it builds a four-column grid
 * of the type name, two dates and a day count; without it, a single red label of the HakedisGun
 * count. The whole view is rebuilt on every change rather than updated in place.
 */
using System;
using Xamarin.Forms;
namespace MobileApp.Views
{
    public class DynamicTemplateLayout : ViewCell
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Members are resolved at run time; an item lacking any of the names used below
            // throws when the row binds rather than at compile time. A recycled or removed row
            // has no item, and nothing to draw.
            dynamic item = this.BindingContext;
            // The null check comes after the dynamic assignment, which only copies the reference,
            // so no member of a null item is read.
            if (BindingContext == null) return;
            if (item.IzinTip != null)
            {
                // Four equal star columns split the row width into quarters, with 5 units between
                // neighbouring columns.
                var grid = new Grid() { ColumnSpacing=5};
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                 var izinLabel = new Label
                {  
                    Text = item.IzinTip.Ad,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var ilkLabel = new Label
                {  
                    Text = Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                var iseBaslamaLabel = new Label
                {  
                    Text = Convert.ToDateTime(item.IseBaslamaTarih).ToString("dd.MM.yyyy"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var gunLabel = new Label
                {  
                    Text = item.Gun.ToString() + " Gün",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                grid.Children.Add(izinLabel,0, 0);
                grid.Children.Add(ilkLabel,1, 0);
                grid.Children.Add(iseBaslamaLabel,2, 0);
                grid.Children.Add(gunLabel,3, 0);
                View = grid;
            }
            else
            {
                // Without centring options this label keeps the default alignment, unlike the grid
                // labels, and reads as "İzin Hakkı (date) N Gün".
                var lblGun = new Label()
                {
                    Text = "İzin Hakkı (" + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + ") " + item.HakedisGun.ToString() + " Gün",
                    TextColor = Color.Red,
                    BackgroundColor = Color.GhostWhite
                };

                View = lblGun;

            }
        }
    }
}
