/*
 * Loads a staff member's foreign-language records into the list and opens a detail page for the
 * tapped record. The id constructor starts the load, and the list is bound only when the service
 * reports success.
 */
using System;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DilBilgileri : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();

        public DilBilgileri()
        {
            InitializeComponent();
        }

        public DilBilgileri(int personelId)
        {
            InitializeComponent();
            // The load is not awaited, so the page appears before the list fills.
            LoadData(personelId);
        }

        private async void LoadData(int personelId)
        {
            var model = await _manager.GetPersonelDil(personelId);

            if (model.IsSuccess)
                Lst.BindingContext = model.Data.ToList();
        }

        private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            var dil = (PersonelYabanciDil) e.SelectedItem;
            await Navigation.PushAsync(new DilAyrinti(dil));
            // Clearing the selection fires the handler again with null, which the guard above
            // ignores. This lets the same row be tapped again.
            Lst.SelectedItem = null;
        }
    }
}
