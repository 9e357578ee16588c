/*
 * Fetches past overtime records through ServiceManager when the page is built, sorts them newest
 * first and shows them in LstGecmisFazlaMesailer. Each row is drawn by
 * DynamicTemplateLayoutFazlaMesai, which reads the bound record dynamically and lays out a label
 * for the type plus the start and end dates and times in a grid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GecmisFazlaMesailer : ContentPage
    {
        readonly ServiceManager _manager = new ServiceManager();
        public GecmisFazlaMesailer()
        {
            InitializeComponent();
            // LoadData is async void, so the constructor returns before the data arrives and the
            // list fills in later.
            LoadData();
        }

        private async void LoadData()
        {
            try
            {
                var result = await _manager.GetGecmisFazlaMesailer();

                // A failed call or an empty list leaves the list with no items and no template,
                // and no message is shown.
                if (result.IsFailure) return;
                var list = result.Data;
                if (list.Any())
                {
                    // Sorts by start date descending, and among equal dates by start time
                    // descending.
                    LstGecmisFazlaMesailer.ItemsSource = list.OrderByDescending(x=>x.BaslamaTarihi).ThenByDescending(y=>y.BaslamaSaati);
                    LstGecmisFazlaMesailer.ItemTemplate = new DataTemplate(typeof(DynamicTemplateLayoutFazlaMesai));
                }
            }
            catch (Exception e)
            {
                // Logged only: a rethrow from this async void method would crash the app.
                Console.WriteLine(e);
            }
        }
    }

    public class DynamicTemplateLayoutFazlaMesai : ViewCell
    {
        /// <summary>
        /// Kept as a field, so a reused cell keeps the same label while the other labels are
        /// rebuilt on each binding change.
        /// </summary>
        Label lblTip = new Label { };

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Members are resolved at run time, so a record lacking any property read below throws
            // when the row binds.
            dynamic item = BindingContext;
            if (BindingContext == null) return;

            var grid = new Grid { ColumnSpacing = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });



            lblTip.Text = $"Fazla Mesai";
            lblTip.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblTip.HorizontalOptions = LayoutOptions.CenterAndExpand;

            // The format pads day and month to two digits and adds a four-digit year, so day 5 of
            // month 3 reads "05.03." followed by the year.
            var lblBaslamaTarihi = new Label { Text = Convert.ToDateTime(item.BaslamaTarihi).ToString("dd.MM.yyyy"), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var lblBitisTarihi = new Label { Text = Convert.ToDateTime(item.BitisTarihi).ToString("dd.MM.yyyy"), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var lblBaslamaSaati = new Label { Text = item.BaslamaSaati, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var lblBitisSaati = new Label { Text = item.BitisSaati, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

            grid.Children.Add(lblTip, 0, 0);
            grid.Children.Add(lblBaslamaTarihi, 1, 0);
            grid.Children.Add(lblBitisTarihi, 2, 0);
            grid.Children.Add(lblBaslamaSaati, 3, 0);
            grid.Children.Add(lblBitisSaati, 4, 0);

            // Replaces the whole view on each binding change.
            this.View = grid;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }


    }
}
