/*
 * Lists the document types available to a staff member and sends a request for the chosen one with
 * a count and a note. The constructor starts loading without waiting for it, so the list fills in
 * later or stays unset if loading fails. The button handler checks the selection and count before
 * calling the service, and shows an alert for each outcome.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileApp.Models;
using MobileApp.Provider;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BelgeTalep : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();
        public BelgeTalep(int personelId)
        {
            InitializeComponent();
            // LoadData is async void, so the constructor returns before the service call
            // completes.
            LoadData(personelId);
        }

        private async void LoadData(int personelId)
        {
            try
            {
                var data = await _manager.GetBelgeList(personelId);

                // A failed result ends loading silently, with no alert and no ItemsSource.
                if (data.IsFailure) return;

                var result = data.Data;

                LstBelgeler.ItemsSource = result;

            }
            catch (Exception)
            {
                //ignore
            }

        }

        

        private async void TalepGonder_OnClicked(object sender, EventArgs e)
        {
            var selectedBelge = LstBelgeler.SelectedItem as BelgeTanim;

            if (selectedBelge == null)
            {
                await DisplayAlert("Hata","Belge Seçiniz","Tamam");
                return;
            }

            // TryParse alone rejects empty text; any integer passes, so "0" gives adet 0.
            if (Adet.Text == "" || !int.TryParse(Adet.Text, out var adet))
            {
                await DisplayAlert("Hata", "Adet Giriniz", "Tamam");
                return;
            }
            var data=new MobilBelgeTalep()
            {
                Aciklama = EdtAciklama.Text,
                BelgeAdedi = adet,
                BelgeTanimId = selectedBelge.Id,
                BelgeAdi = selectedBelge.Ad
            };

            var result =await _manager.BelgeTalepEt(data);
            if (result.IsFailure)
            {
                await DisplayAlert("Hata",result.Message,"Tamam");
                return;
            }

            // The form fields keep their values after success.
            await DisplayAlert("Başarılı", "Belge Talebiniz Gönderildi", "Tamam");
        }
    }
}
