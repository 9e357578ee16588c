/*
 * Shows the details of one PersonelAkraba record: the second constructor builds a form from it
 * with BasicDisplayEditor and places it in the page's ScrView.
 */
using Acr.UserDialogs;
using MobileApp.Helpers;
using MobileApp.Models;
using MobileApp.Provider;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AkrabaAyrinti : ContentPage
    {
        /// <summary>
        /// Leaves ScrView with whatever content the XAML gives it.
        /// </summary>
        public AkrabaAyrinti()
        {
            InitializeComponent();
        }

        public AkrabaAyrinti(PersonelAkraba personelAkraba)
        {
            InitializeComponent();
            this.ScrView.Content = BasicDisplayEditor.BasicStackLayoutForm(personelAkraba);
        }
    }
}
