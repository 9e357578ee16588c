/*
 * Displays one PersonelOkul record on a page whose layout BasicDisplayEditor builds from the
 * record.
 */
using MobileApp.Helpers;
using MobileApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OkulAyrinti : ContentPage
    {
        public OkulAyrinti()
        {
            InitializeComponent();
        }

        public OkulAyrinti(PersonelOkul personelOkul)
        {
            InitializeComponent();
            // Needs ScrView from InitializeComponent first, then overwrites whatever content the
            // XAML put in it.
            ScrView.Content = BasicDisplayEditor.BasicStackLayoutForm<PersonelOkul>(personelOkul);
        }
    }
}
