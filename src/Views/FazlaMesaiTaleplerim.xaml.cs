/*
 * Fetches request records through ServiceManager when the page is built, sorts them newest first
 * by start date, and turns each one into a row for LstIzinler with text, detail, a total-hours
 * note and a status icon. A failure result or an empty list leaves the list unchanged, and
 * exceptions are only written to the console. DynamicTemplateLayout is a separate cell type that
 * builds its view in code from a dynamically typed binding context.
 */
using System;
using System.Linq;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FazlaMesaiTaleplerim : ContentPage
    {
        readonly ServiceManager _manager = new ServiceManager();
        public FazlaMesaiTaleplerim()
        {
            InitializeComponent();
            // LoadData is async void and is not awaited, so the constructor returns at once and
            // the list fills in later.
            LoadData();
        }

        async void LoadData()
        {
            try
            {
                var result = await _manager.GetFazlaMesaiTalepList();

                // A failure ends the load with no message, and the list keeps whatever ItemsSource
                // it already had.
                if (result.IsFailure)
                {
                    return;
                }

                var dataSource = result.Data;

                if (dataSource.Any())
                {
                    var list = new System.Collections.Generic.List<DisplayFazlaMesaiTaleplerim>();

                    // LINQ orderby is stable, so records with equal start values keep the
                    // service's order.
                    foreach (var item in from x in dataSource
                                         orderby x.BaslamaTarihi descending
                                         select x)
                    {
                        // The text joins the start date as dd.MM.yyyy, the start time, " - ", the
                        // end date and the end time. Convert.ToDateTime throws on text it can't
                        // parse, and the catch below handles that.
                        string tarih = Convert.ToDateTime(item.BaslamaTarihi).ToString("dd.MM.yyyy") + ' ' + item.BaslamaSaati + ' ' + '-' + ' ' + Convert.ToDateTime(item.BitisTarihi).ToString("dd.MM.yyyy") + ' ' + item.BitisSaati;

                        // If ToplamSaat is 3 and the note is "Reddedildi", OnayAciklama reads
                        // "Toplam Saat:3 Reddedildi".
                        var talep = new DisplayFazlaMesaiTaleplerim
                        {
                            Text = tarih,
                            Detail = item.Aciklama,
                            OnayAciklama = "Toplam Saat:" + item.ToplamSaat.ToString() + " " + item.OnayAciklama
                        };


                        // Matching ignores surrounding whitespace. Any other note, or none,
                        // leaves ImagePath null, so the row has no icon.
                        switch (item.OnayAciklama?.Trim())
                        {
                            case "Onayda Bekliyor":
                                talep.ImagePath = "Wait.png";
                                break;
                            case "Reddedildi":
                                talep.ImagePath = "Cross.png";
                                break;
                        }
                        list.Add(talep);

                    }
                    // The whole source is replaced in one step, so rows from an earlier load are
                    // discarded.
                    LstIzinler.ItemsSource = list;
                }
            }
            catch (Exception ex)
            {
                // Logged only: nothing awaits an async void method, so a rethrow would crash the
                // app.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// These are plain properties with no change notification, so changing one after binding
        /// does not refresh its row.
        /// </summary>
        public class DisplayFazlaMesaiTaleplerim
        {
            public string ImagePath { get; set; }
            public string Text { get; set; }
            public string Detail { get; set; }
            public string OnayAciklama { get; set; }

        }

        public class DynamicTemplateLayout : ViewCell
        {
            /// <summary>
            /// The view is rebuilt every time the context changes, which also covers a recycled
            /// cell getting a new item.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // With dynamic, members are looked up at runtime, so an item that lacks a member
                // used below throws instead of failing to compile.
                dynamic item = BindingContext;
                if (BindingContext == null) return;
                // A null IzinTip selects the single red label form and skips the grid.
                if (item.IzinTip == null)
                {
                    var label = new Label
                    {
                        BackgroundColor = Color.GhostWhite,
                        TextColor = Color.Red,
                        Text = "İzin Hakkı (" + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + ") " + item.HakedisGun.ToString() + " Gün",
                    };
                    View = label;
                    return;
                }

                // Four star columns of weight 1 each get a quarter of the width.
                var grid = new Grid
                {
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                    }
                };

                var izinLabel = new Label
                {
                    Text = item.IzinTip.Ad,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                var ilkLabel = new Label
                {
                    Text = Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                var iseBaslamaLabel = new Label
                {
                    Text = Convert.ToDateTime(item.IseBaslamaTarih).ToString("dd.MM.yyyy"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                var gunLabel = new Label
                {
                    Text = item.Gun.ToString() + " Gün",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };

                // Children.Add takes the column before the row, so all four labels sit in row 0.
                grid.Children.Add(izinLabel, 0, 0);
                grid.Children.Add(ilkLabel, 1, 0);
                grid.Children.Add(iseBaslamaLabel, 2, 0);
                grid.Children.Add(gunLabel, 3, 0);

                View = grid;
            }
        }
    }
}
