/*
 * Lists a person's relatives: the id constructor loads them from ServiceManager into Lst, and
 * choosing one opens AkrabaAyrinti for it.
 */
using MobileApp.Helpers;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Linq;
using ListView = Xamarin.Forms.ListView;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AkrabaBilgileri : ContentPage
    {
        private readonly ServiceManager _manager = new ServiceManager();
        public AkrabaBilgileri()
        {
            InitializeComponent();
        }

        public AkrabaBilgileri(int personelId)
        {
            InitializeComponent();
            // LoadData is not awaited, so the page can appear before the list is filled.
            LoadData(personelId);
        }

        private async void LoadData(int personelId)
        {
            Result<System.Collections.Generic.IEnumerable<PersonelAkraba>> getPersonelAkraba = await _manager.GetPersonelAkraba(personelId);
            if (getPersonelAkraba.IsSuccess)
            {
                // On failure nothing is set and the list stays empty, with no message.
                Lst.BindingContext= getPersonelAkraba.Data.ToList();
            }
        }

        private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, which this
            // check ignores.
            if (e.SelectedItem == null)
            {
                return;
            }

            var akraba = (PersonelAkraba)e.SelectedItem;
            await Navigation.PushAsync(new AkrabaAyrinti(akraba));
            // Resetting the selection lets the same row be tapped again after returning.
            Lst.SelectedItem = null;
        }
    }
}
