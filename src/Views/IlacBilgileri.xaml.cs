/*
 * Fetches the PersonelAcilIlac entries for one personnel id, shows them in a list, and opens an
 * IlacAyrinti page for the tapped entry.
 */
using System;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IlacBilgileri : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();

        public IlacBilgileri()
        {
            InitializeComponent();
        }

        public IlacBilgileri(int personelId)
        {
            InitializeComponent();
            LoadData(personelId);
        }

        /// <summary>
        /// The constructor starts this without awaiting, so the list fills in later; on a failed
        /// result, the binding context stays unset.
        /// </summary>
        private async void LoadData(int personelId)
        {
            var result = await _manager.GetPersonelIlac(personelId);
            if (result.IsSuccess)
            {
                Lst.BindingContext = result.Data.ToList();
            }
        }

        private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem below raises this event again with null, and this return ends
            // that call.
            if (e.SelectedItem == null) return;
            var ilac = (PersonelAcilIlac)e.SelectedItem;
            await Navigation.PushAsync(new IlacAyrinti(ilac));
            // Clearing the selection lets the same row be tapped again.
            Lst.SelectedItem = null;
        }
    }
}
