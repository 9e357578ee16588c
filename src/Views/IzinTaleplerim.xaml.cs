/*
 * Loads the user's leave requests from ServiceManager when the page is built and fills the
 * LstIzinler list with them. Each record becomes a DisplayIzinTalep holding a display line, an
 * approval-order detail and a status icon, sorted newest start date first. The two nested cell
 * classes format a bound record themselves, reading its members through dynamic when the binding
 * context changes. DynamicTemplateLayout builds a four-column grid for rows with a leave type and
 * a single red label for entitlement rows. InitializeComponent must run before LoadData, because
 * LoadData writes to the XAML-created list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IzinTaleplerim : ContentPage
    {
        /// <summary>
        /// One service instance per page, used only by LoadData.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();
        public IzinTaleplerim()
        {
            InitializeComponent();

            // Not awaited, so the constructor returns at once and the list fills when the request
            // completes.
            LoadData();
        }

        /// <summary>
        /// Both an empty result and a failed result leave the list's ItemsSource unchanged, and
        /// nothing is shown to the user.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                var res = await _manager.GetIzinTalepList();
                // A failed result returns silently, with no message and no retry.
                if (res.IsFailure) return;

                var model = res.Data;

                if (model.Any())
                {
                    var Liste = new List<DisplayIzinTalep>();

                    // Sorted so the newest start date comes first: for example, a request starting
                    // 15.03 is listed above one starting 02.01.
                    foreach (var item in model.OrderByDescending(x => x.BaslamaTarih))
                    {
                        // An entitlement row has no leave type and shows as the layout cell below
                        // draws it.
                        var talep = new DisplayIzinTalep
                        {
                            Text = item.IzinTip == null ? "İzin Hakkı (" + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + ") " + item.HakedisGun + " Gün" : item.IzinTip.Ad + " " + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + " - " + Convert.ToDateTime(item.IseBaslamaTarih).ToString("dd.MM.yyyy") + " " + item.Gun + " Gün",
                            Detail = item.OnaySira
                        };

                        // Statuses 0, 1 and 2 share the Wait icon. Any value outside 0–4 leaves
                        // ImagePath null, so that row shows no image.
                        switch (item.OnayStatus)
                        {
                            case 0:
                                talep.ImagePath = "Wait.png";
                                break;
                            case 1:
                                talep.ImagePath = "Wait.png";
                                break;
                            case 2:
                                talep.ImagePath = "Wait.png";
                                break;
                            case 3:
                                talep.ImagePath = "Cross.png";
                                break;
                            case 4:
                                talep.ImagePath = "Check.png";
                                break;
                        }
                        Liste.Add(talep);
                    }

                    // Set once, after the whole list is built, and replaces any earlier source.
                    LstIzinler.ItemsSource = Liste;
                }
            }
            catch (Exception e)
            {
                // Logged only: nothing awaits this async void method, so a rethrow would crash
                // the app.
                Console.WriteLine(e);
            }
        }


        /// <summary>
        /// Holds preformatted strings, so a cell can bind to it directly with no conversion.
        /// </summary>
        public class DisplayIzinTalep
        {
            public string ImagePath
            {
                get;
                set;
            }

            public string Text
            {
                get;
                set;
            }
            public string Detail
            {
                get;
                set;
            }

        }


        /// <summary>
        /// Formats the same text as LoadData, but the icon is fixed to Check.png whatever the
        /// record's approval status.
        /// </summary>
        public class DynamicTemplate : ImageCell
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // Members are resolved at run time, so the bound item must expose IzinTip,
                // BaslamaTarih, IseBaslamaTarih, Gun and OnaySira. A missing member throws a
                // RuntimeBinderException when the cell binds; a recycled cell has no item.
                dynamic item = BindingContext;
                if (BindingContext == null) return;
                Text = item.IzinTip == null ? "İzin Hakkı (" + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + ") " + item.HakedisGun + " Gün" : item.IzinTip.Ad + " " + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + " - " + Convert.ToDateTime(item.IseBaslamaTarih).ToString("dd.MM.yyyy") + " " + item.Gun + " Gün";
                Detail = item.OnaySira;

                ImageSource = "Check.png";
            }
        }
        /// <summary>
        /// Builds a new view each time the binding context changes, so a reused cell is laid out
        /// again for its new record.
        /// </summary>
        public class DynamicTemplateLayout : ViewCell
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                dynamic item = BindingContext;
                if (BindingContext == null) return;

                // A row with a leave type shows four columns: the type name, the start date, the
                // return-to-work date and the day count.
                if (item.IzinTip != null)
                {
                    var grid = new Grid
                    {
                        ColumnSpacing = 5

                    };
                    // Four equal star widths, so each column takes a quarter of the row's width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                    var izinLabel = new Label() { Text = item.IzinTip.Ad, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                    // Convert.ToDateTime turns a null value into DateTime.MinValue, which would
                    // show as 01.01.0001.
                    var ilkLabel = new Label() { Text = Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy"), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                    var iseBaslamaLabel = new Label() { Text = Convert.ToDateTime(item.IseBaslamaTarih).ToString("dd.MM.yyyy"), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                    var gunLabel = new Label() { Text = item.Gun + " Gün", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

                    // The Children.Add overload here takes the column and then the row, so all
                    // four labels sit in row 0.
                    grid.Children.Add(izinLabel, 0, 0);
                    grid.Children.Add(ilkLabel, 1, 0);
                    grid.Children.Add(iseBaslamaLabel, 2, 0);
                    grid.Children.Add(gunLabel, 3, 0);

                    View = grid;
                }
                else
                {
                    // An entitlement row shows one label, red text on a GhostWhite background,
                    // with the same text LoadData builds for such rows.
                    var label = new Label()
                    {
                        BackgroundColor = Color.GhostWhite, TextColor = Color.Red, Text = "İzin Hakkı (" + Convert.ToDateTime(item.BaslamaTarih).ToString("dd.MM.yyyy") + ") " +
                                                                                    item.HakedisGun + " Gün", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand
                    };

                    View = label;
                }

            }
        }
    }
}
