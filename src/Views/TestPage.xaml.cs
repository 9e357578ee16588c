/*
 * Fetches a list through ServiceManager when the page is built, sorts it by Tarih and binds it to
 * LstEtkinlik; selecting an item shows its Aciklama in an alert and then clears the selection.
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
    public partial class TestPage : ContentPage
    {
        readonly ServiceManager _manager = new ServiceManager();

        public TestPage()
        {
            InitializeComponent();
            // Load is async void, so the constructor returns before the fetch completes.
            Load();
        }

        private async void Load()
        {
            var result = await _manager.GetEtkinlikList();
            if (result.IsFailure)
            {
                return;
            }

            var data = result.Data.OrderBy(x => x.Tarih).ToList();

            if (data.Any())
            {
                LstEtkinlik.ItemsSource = data;
            }
        }

        private void LstEtkinlik_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is null)
            {
                return;
            }

            var selectedItem = ((MobileEtkinlik)e.SelectedItem);

            DisplayAlert("", selectedItem.Aciklama, "Tamam");
            // Clearing the selection lets the same item be chosen again; it re-raises this handler
            // with a null item, which the check above ignores.
            LstEtkinlik.SelectedItem = null;
        }
    }
}
