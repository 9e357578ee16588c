using MobileApp.Models;
using MobileApp.Provider;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GecmisIzin : ContentPage
    {

        private readonly ServiceManager _manager = new ServiceManager();
        public GecmisIzin()
        {
            InitializeComponent();
            LoadData();
        }

        /// <summary>
        /// async void called from the constructor: the page shows before data arrives, and an
        /// exception is only logged, as nothing could observe a rethrow.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                var result = await _manager.GetGecmisIzinList();
                if (result.IsFailure)
                    return;
                var izinler = result.Data;
                // With no records the ItemsSource and template stay unset, so the list shows
                // nothing.
                if (izinler.Any())
                {
                    // Newest start date first; OrderByDescending is lazy, so the list enumerates
                    // the sorted sequence when it binds.
                    LstIzinler.ItemsSource = izinler.OrderByDescending(x => x.BaslamaTarih);
                    LstIzinler.ItemTemplate = new DataTemplate(typeof(DynamicTemplateLayout));
                }
            }
            catch (Exception e)
            {
                // Logged only: a rethrow from this async void method would crash the app.
                Console.WriteLine(e);
            }
        }
    }
}
