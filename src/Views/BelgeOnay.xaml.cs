/*
 * Shows one document request, fetched by id, and lets the user approve or reject it with a note.
 * The constructor stores the id and starts the fetch without awaiting it. The fetch then either
 * fills the XAML labels or replaces the whole page content with a message, when the call fails or
 * the request's status is not zero. Both button handlers send the stored id, a fixed status and
 * the note text through the same service call. They then pop the page on success or show the
 * returned message.
 */
using System;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BelgeOnay : ContentPage
    {
        /// <summary>
        /// Kept for the button handlers, which build the edit payload from this id rather than from
        /// the loaded data.
        /// </summary>
        private readonly int _belgeTalepId;
        private readonly ServiceManager _manager=new ServiceManager();
        public BelgeOnay(int id)
        {
            InitializeComponent();
            _belgeTalepId = id;
            // Load is async void, so the constructor returns before the data arrives and the
            // labels stay at their XAML values until then.
            Load(id);
        }

        async void Load(int id)
        {
            var response = await _manager.GetBelgeTalep(id);
            // On failure the XAML content, buttons included, is replaced, so no approve or reject
            // can be sent from this page.
            if (response.IsFailure)
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10,100,10,10)
                };
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = "Hata: " + response.ErrorInfo,
                    FontSize = 24
                };
                layout.Children.Add(label);
                Content = layout;
                return;
            }

            var data = response.Data;
            // Any nonzero status counts as already decided; only status zero shows the details and
            // keeps the buttons.
            if (data.RequestStatu != 0)
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10,100,10,10)
                };
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = "Onaylanmış ya da Reddedilmiş Talep",
                    FontSize = 24
                };
                layout.Children.Add(label);
                Content = layout;
                return;
            }

            LblTalepYapan.Text = data.Personel.AdSoyad;
            LblBelgeAd.Text = data.BelgeAdi;
            LblAdet.Text = data.BelgeAdedi.ToString();
            LblAciklama.Text = data.Aciklama;
        }

        private async void OnayButtonOnClicked(object sender, EventArgs e)
        {
            // Differs from the reject handler's payload only in RequestStatu.
            var editDto = new BelgeTalepEditDto
            {
                Id = _belgeTalepId,
                RequestStatu = DocumentRequestStatu.Approved,
                Note = EdtNot.Text
            };
            var response = await _manager.BelgeOnaylaReddet(editDto);
            if (response.IsSuccess)
            {
                await DisplayAlert("Sonuç", "Talep Başarıyla Onaylandı", "Ok");
                // Popping only on success keeps the page open after an error alert, so the user
                // can try again.
                await Navigation.PopAsync();
            }
            else
            {
                // Here the failure text comes from Message, while Load shows ErrorInfo from its
                // response.
                await DisplayAlert("Hata", response.Message, "Ok");
            }
        }

        private async void RedButtonOnClicked(object sender, EventArgs e)
        {
            var editDto = new BelgeTalepEditDto
            {
                Id = _belgeTalepId,
                RequestStatu = DocumentRequestStatu.Rejected,
                Note = EdtNot.Text
            };
            var response = await _manager.BelgeOnaylaReddet(editDto);
            if (response.IsSuccess)
            {
                await DisplayAlert("Sonuç", "Talep Reddedildi", "Ok");
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert("Hata", response.Message, "Ok");
            }
        }
    }
}
