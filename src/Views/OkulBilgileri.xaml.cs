/*
 * Page that fetches a personnel member's school records through ServiceManager and binds them to
 * the Lst list; choosing an entry opens an OkulAyrinti detail page for it.
 */
using MobileApp.Models;
using MobileApp.Provider;
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OkulBilgileri : ContentPage
    {
        readonly ServiceManager _manager = new ServiceManager();
        public OkulBilgileri()
        {
            InitializeComponent();
        }
        public OkulBilgileri(int personelId)
        {
            InitializeComponent();
            // LoadData is async void, so the constructor returns before the data arrives and the
            // list fills in later.
            LoadData(personelId);
        }

        private async void LoadData(int personelId)
        {         
            var okulBilgileri = await _manager.GetPersonelOkul(personelId);
            // When the call does not report success, the list keeps no binding and stays empty.
            if (okulBilgileri.IsSuccess==true)
            {
                Lst.BindingContext = okulBilgileri.Data.ToList();
            }            
        }
        private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, which this check
            // ignores.
            if (e.SelectedItem == null) return;
            var model = (PersonelOkul)e.SelectedItem;
            await Navigation.PushAsync(new OkulAyrinti(model));
            // Clearing the selection lets the same entry be chosen again.
            Lst.SelectedItem = null;
        }
    }
}
