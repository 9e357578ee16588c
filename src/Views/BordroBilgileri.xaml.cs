/*
 * Loads a person's payroll records and shows one button per distinct year and month, two per row
 * in a grid inside ScrView. Tapping a month button opens the detail page straight away when that
 * month has a single record. Otherwise it enlarges that grid row and puts a horizontal strip of
 * date buttons in the same cell, and each date button opens the detail page for its own record.
 * Both tap handlers filter the cached _bordros list and parse back data packed into each button's
 * CommandParameter.
 */
using MobileApp.Models;
using MobileApp.Provider;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BordroBilgileri : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Replaced only when the service call succeeds and returns at least one record; otherwise
        /// no buttons are built at all.
        /// </summary>
        private List<Bordro> _bordros = new List<Bordro>();

        /// <summary>
        /// Loads nothing, so the page keeps only its XAML content.
        /// </summary>
        public BordroBilgileri()
        {
            InitializeComponent();
        }

        public BordroBilgileri(int personelId)
        {
            InitializeComponent();

            // LoadData is async void, so the constructor returns before the records arrive, and
            // the grid appears later.
            LoadData(personelId);
        }

        private async void LoadData(int personelId)
        {
            var response = await _manager.GetBordroList(personelId);

            if (response.IsSuccess && response.Data.Any())
            {
                _bordros = response.Data.ToList();

                Duzenle(_bordros);
            }
        }

        private void Duzenle(List<Bordro> bordros)
        {
            var ay = new List<string>()
            {
                "Ocak",
                "Şubat",
                "Mart",
                "Nisan",
                "Mayıs",
                "Haziran",
                "Temmuz",
                "Ağustos",
                "Eylül",
                "Ekim",
                "Kasım",
                "Aralık"
            };

            // GroupBy keeps the order in which each key first appears, so months show in the
            // service's order; two records in one month and one in the next make two groups, the
            // first with a count of two.
            var gruplanmis = bordros.GroupBy(x => new { x.Tarih.Year, x.Tarih.Month }).ToList();

            var grid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10)
            };

            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            for (var i = 0; i < gruplanmis.Count(); i++)
            {
                // A row is added only for even indexes, so group i lands in column i % 2 and row i
                // / 2; for example i = 3 goes to column 1, row 1.
                if (i % 2 == 0)
                {
                    grid.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = 120
                    });
                }

                var ayId = gruplanmis[i].Key.Month;

                // Month runs 1 to 12, so subtracting one indexes the month-name list.
                var adi = ay[ayId - 1];

                // CommandParameter packs "month,year,column,row"; a March group at i = 3 gets
                // "3,<year>,1,1", which BtnOnClicked splits in the same order.
                var button = new Button
                {
                    CornerRadius = 50,
                    WidthRequest = 100,
                    HeightRequest = 100,
                    Text = adi + " " + gruplanmis[i].Key.Year,
                    TextColor = Color.FromHex("#193e6d"),
                    BackgroundColor = Color.FromHex("#d4e2ec"),
                    BorderColor = Color.FromHex("#193e6d"),
                    BorderWidth = 5,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    CommandParameter = $"{gruplanmis[i].Key.Month},{gruplanmis[i].Key.Year},{i % 2},{i / 2}"
                };

                button.Clicked += BtnOnClicked;

                grid.Children.Add(button, i % 2, i / 2);
            }

            ScrView.Content = grid;
        }

        private async void BtnOnClicked(object sender, EventArgs eventArgs)
        {
            var button = (Button)sender;

            var tarihList = button.CommandParameter.ToString().Split(',');

            var ay = Convert.ToInt32(tarihList[0]);

            var yil = Convert.ToInt32(tarihList[1]);

            var gridCol = Convert.ToInt32(tarihList[2]);

            var gridRow = Convert.ToInt32(tarihList[3]);

            var liste = _bordros.Where(x =>
                x.Tarih.Year == yil && x.Tarih.Month == ay).ToList();

            // Each group holds at least one record, so the list is never empty here; a count above
            // one takes the date-strip branch.
            if (liste.Count == 1)
            {
                var bordro = liste.FirstOrDefault();

                if (bordro != null)
                {
                    await Navigation.PushAsync(new BordroAyrinti(bordro.Id));
                }
            }
            else
            {
                // The month button's parent is the grid built in Duzenle, which is why the row and
                // column parsed above address its cell.
                var grid = (Grid)button.Parent;

                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                foreach (var item in liste)
                {
                    // The label uses the current culture's month name, and CommandParameter
                    // carries the record Id that BtnAltOnClicked reads back.
                    var btn = new Button
                    {
                        CornerRadius = 30,
                        WidthRequest = 60,
                        HeightRequest = 60,
                        Text = item.Tarih.ToString("dd MMMM"),
                        TextColor = Color.FromHex("#193e6d"),
                        BackgroundColor = Color.FromHex("#d4e2ec"),
                        BorderColor = Color.FromHex("#3a8cc1"),
                        BorderWidth = 5,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        CommandParameter = item.Id
                    };

                    btn.Clicked += BtnAltOnClicked;

                    stackLayout.Children.Add(btn);
                }

                // Row heights start at 120; this row grows to 180 so the date buttons added below
                // the month button have room. A repeated tap replaces the earlier date buttons
                // and keeps the row at 180.
                grid.RowDefinitions[gridRow].Height = 180;

                // The strip shares the month button's cell; the button sits at the top and the
                // strip at the bottom. ToList copies the matches first so the removals do not
                // change the collection while it is being enumerated.
                foreach (var eski in grid.Children.OfType<StackLayout>().Where(x => Grid.GetColumn(x) == gridCol && Grid.GetRow(x) == gridRow).ToList())
                    grid.Children.Remove(eski);

                grid.Children.Add(stackLayout, gridCol, gridRow);
            }
        }

        private async void BtnAltOnClicked(object sender, EventArgs eventArgs)
        {
            var button = (Button)sender;

            // CommandParameter holds the record Id set when the date strip was built.
            var id = Convert.ToInt32(button.CommandParameter);

            await Navigation.PushAsync(new BordroAyrinti(id));
        }
    }
}
