/*
 * Fetches the PersonelAcilUlasim records for one personelId through ServiceManager, binds them to
 * the Lst list, and pushes an UlasimAyrinti page for whichever entry is tapped.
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
    public partial class UlasimBilgileri
    {
        private readonly ServiceManager _manager = new ServiceManager();
        public UlasimBilgileri()
        {
            InitializeComponent();
        }

        public UlasimBilgileri(int personelId)
        {
           InitializeComponent();
            // LoadData is async void and not awaited, so the constructor returns before data
            // arrives and Lst is filled later.
            LoadData(personelId); 
        }

        private async void LoadData(int personelId)
        {
            var result = await _manager.GetPersonelUlasim(personelId);

            // On a failed result nothing is bound, so Lst keeps its previous or empty content.
            if (result.IsSuccess)
            {
                Lst.BindingContext = result.Data.ToList();
            }
        }

        private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            // Direct cast: any item that isn't a PersonelAcilUlasim throws here.
            var secilen = (PersonelAcilUlasim)e.SelectedItem;

            await Navigation.PushAsync(new UlasimAyrinti(secilen));


            // Clearing the selection lets the same contact be tapped again later; setting it to
            // null re-raises ItemSelected, which the null check above ignores.
            Lst.SelectedItem = null;
        }
    }
}
