/*
 * Builds a scrollable list of a person's messages under a header showing their name, title and
 * photo. The constructor fills the header and passes the ordered messages to Load, which marks
 * unread messages as read through the service manager and then builds one three-column grid row
 * per message. Each row's text area carries a tap recognizer holding the message id, and its
 * right-hand box carries a left-swipe recognizer. MesajSec finds the tapped message in
 * _personelMesajs, which Load fills, while OnSwiped deletes a message through the service and
 * collapses its row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using MobileApp.Enums;
using MobileApp.Models;
using MobileApp.Provider;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPage : ContentPage
    {
        /// <summary>
        /// Shared by Load, which marks messages read, and OnSwiped, which deletes them.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Lookup list for MesajSec; it stays empty when Load receives no messages, and then no
        /// rows are built to be tapped.
        /// </summary>
        private List<PersonelMesaj> _personelMesajs = new List<PersonelMesaj>();
        public ListPage(IOrderedEnumerable<PersonelMesaj> mesajList, MobileProfile mobileProfile)
        {
            InitializeComponent();
            LblAdSoyad.Text = mobileProfile.AdSoyad;
            LblUnvan.Text = mobileProfile.UnvanAd;

            if (mobileProfile.ProfilFoto != null)
            {
                // The lambda creates a new MemoryStream over the photo bytes each time the image
                // asks for a stream; with no photo a bundled placeholder is shown.
                ImgPersonel.Source = ImageSource.FromStream(()=>new MemoryStream(mobileProfile.ProfilFoto));
            }
            else
            {
                ImgPersonel.Source = "person.png";
            }
            // Load is async void, so the constructor returns before the read-marking call finishes
            // and the rows appear only after it completes.
            Load(mesajList);
        }

        private async void Load(IOrderedEnumerable<PersonelMesaj> mesajList)
        {
            try
            {
                if (!mesajList.Any())
                {
                    return;
                }
                
                // Two separate lists with the same order are made: one kept for lookups by id, one
                // used to build rows.
                _personelMesajs = mesajList.ToList();
                var rslMesajs = mesajList.ToList();
                
                // Only the type of the first unread message in sort order is sent, in a single
                // OkunduYap call.
                var okunmamis = rslMesajs.Where(x => x.IsRead == false).ToList();
                if (okunmamis.Any())
                {
                    var type = (int)okunmamis.FirstOrDefault().MessageType;
                    await _manager.OkunduYap(type);
                }
                
                var grd = new Grid()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    ColumnSpacing = 0,
                    RowSpacing = 10,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                // Star widths 3:15:1 give the icon about 3/19 of the width, the text about 15/19
                // and the status box about 1/19.
                grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                

                for (int i = 0; i < rslMesajs.Count(); i++)
                {
                    // Each row is fixed at 80 units high; OnSwiped hides a deleted row by setting
                    // this height to 0.
                    grd.RowDefinitions.Add(new RowDefinition { Height = 80 });
                    var img = new Image()
                    {
                        Aspect = Aspect.Fill,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Source = "ListYillikIzin.png"
                    };

                    var stl = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#c6e1fc"),
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(5, 0, 5,0),
                        Spacing = 0
                    };


                    // The id is stored as a string, and MesajSec turns it back into an int.
                    var recognizer = new TapGestureRecognizer()
                    {
                        CommandParameter = rslMesajs[i].Id.ToString()
                    };
                    recognizer.Tapped += MesajSec;
                    stl.GestureRecognizers.Add(recognizer);



                    // Newlines and these exact break-tag spellings become spaces, so the preview
                    // stays on one line.
                    string mesaj = rslMesajs[i].Message.Replace("\n", " ").Replace("<br>", " ")
                        .Replace("<br/>", " ").Replace("<BR>", " ").Replace("<BR/>", " ");
                    // A 120-character message shows its first 80 characters plus " ..."; one of 80
                    // or fewer is shown whole.
                    mesaj = mesaj.Length > 80 ? mesaj.Substring(0, 80)+" ..." : mesaj;
                    
                    var lblMessage = new Label()
                    {
                        Text = mesaj,
                        TextColor = Color.FromHex("#193e6d"),
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.Start
                    };
                    var lblDate = new Label()
                    {
                        Text = "Talep Tarihi: " + rslMesajs[i].MessageDate.ToString("dd.MM.yyyy"),
                        TextColor = Color.FromHex("#193e6d"),
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.Start
                    };

                    stl.Children.Add(lblMessage);
                    stl.Children.Add(lblDate);
                    
                    
                    var boxView = new BoxView
                    {
                        BackgroundColor = Color.FromHex("#c6e1fc"),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ClassId = rslMesajs[i].Id+","+i
                    };
                    
                    var swipeRecognizer = new SwipeGestureRecognizer()
                    {
                        Direction = SwipeDirection.Left,
                        CommandParameter = rslMesajs[i].Id+","+i
                    };
                    swipeRecognizer.Swiped += OnSwiped;
                    boxView.GestureRecognizers.Add(swipeRecognizer);
                    

                    // The IsRead flags come from the list passed in, so a message counts as unread
                    // here even though it was just marked read above. Unread rows get a red box
                    // and bold text.
                    if (!rslMesajs[i].IsRead)
                    {
                        boxView.BackgroundColor = Color.FromHex("#d74c4c");
                        lblMessage.FontAttributes = FontAttributes.Bold;
                        lblDate.FontAttributes = FontAttributes.Bold;
                    }
                    
                    grd.Children.Add(img, 0, i);
                    grd.Children.Add(stl, 1, i);
                    grd.Children.Add(boxView, 2, i);
                }
                // The grid replaces the scroll view's content only when at least one message
                // exists.
                ScrView.Content = grd;
            }
            catch (Exception e)
            {
                // Any failure, including the service call, is only written to the console, leaving
                // the header without rows.
                Console.WriteLine(e);
            }
        }

        private async void MesajSec(object sender,EventArgs e)
        {
            var stl = (StackLayout)sender;
            // Load adds exactly one recognizer to each StackLayout, so index 0 is the tap
            // recognizer.
            var recognizer = (TapGestureRecognizer)stl.GestureRecognizers[0];
            int mesajId = Convert.ToInt32(recognizer.CommandParameter);
            
            
            // The id always comes from a row built from the same messages, so a match exists.
            var msj = _personelMesajs.First(x => x.Id == mesajId);
            if (msj.MessageType == MessageType.Onay)
            {
                // Only approval messages ask first; the "Ayrıntılar" button returns true and leads
                // on to the details.
                var answer = await DisplayAlert(msj.MessageType.ToString(), msj.Message, "Ayrıntılar", "İptal");

                if (answer)
                {
                    // The approval id is everything after "aid=", so a link ending in "?aid=57"
                    // gives 57. Because the check is ind > 0, a link that begins with "aid=" is
                    // treated as not found.
                    var ind = msj.Link.IndexOf("aid=", StringComparison.Ordinal);
                    if (ind > 0)
                    {
                        int id = Convert.ToInt32(msj.Link.Substring(ind + 4));
                        await Navigation.PushAsync(new ApprovalDetails(id));
                    }
                    else
                    {
                        await DisplayAlert("", "Onay Bulunamadı", "Ok");
                    }
                }
            }
            else if (msj.MessageType == MessageType.Belge)
            {
                // Document messages open their page right away, without a confirmation prompt,
                // using the same "aid=" parsing.
                var ind = msj.Link.IndexOf("aid=", StringComparison.Ordinal);
                if (ind > 0)
                {
                    int id = Convert.ToInt32(msj.Link.Substring(ind + 4));
                    await Navigation.PushAsync(new BelgeOnay(id));
                }
                else
                {
                    await DisplayAlert("", "Belge Bulunamadı", "Ok");
                }
            }
            else
            {
                // Any other message type is only shown as an alert.
                await DisplayAlert(msj.MessageType.ToString(),msj.Message, "Ok");
            }
        }

        private async void OnSwiped(object sender, SwipedEventArgs e)
        {
            var answer = await DisplayAlert("Uyarı", "Mesaj Silinsin mi?", "Evet", "İptal");

            if (answer)
            {
                var swp = (BoxView) sender;
                // The box was added directly to the grid in Load, so its parent is that grid.
                var grid = (Grid) swp.Parent;
                string[] items = swp.ClassId.Split(',');
                int row = Convert.ToInt32(items[1]);
                int mesajId = Convert.ToInt32(items[0]);
                
                var rsl = await _manager.MesajSil(mesajId);

                if (rsl.IsSuccess)
                {
                    // The row is collapsed instead of removed, so the row indices stored in other
                    // rows' ClassIds stay valid; the message also remains in _personelMesajs.
                    grid.RowDefinitions[row].Height = 0;
                }
                else
                {
                    await DisplayAlert("Hata", "Mesaj Silinirken Hata Oluştu", "Ok");
                }
            }
        }
    }
}
