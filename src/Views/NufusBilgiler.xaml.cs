/*
 * Shows one PersonelNufus record on a page, with BasicDisplayEditor building the displayed layout
 * from that record.
 */
using MobileApp.Helpers;
using MobileApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NufusBilgiler : ContentPage
    {
        public NufusBilgiler()
        {
            InitializeComponent();
        }

        public NufusBilgiler(PersonelNufus personelNufus)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates ScrView, and replaces the content the
            // XAML gave it.
            ScrView.Content = BasicDisplayEditor.BasicStackLayoutForm<PersonelNufus>(personelNufus);
        }
    }
}
