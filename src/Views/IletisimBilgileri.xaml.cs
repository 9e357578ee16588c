/*
 * A Xamarin.Forms page whose model-taking constructor fills ScrView with the view
 * BasicDisplayEditor.BasicStackLayoutForm returns for a PersonelIletisim; the parameterless
 * constructor shows only the XAML layout.
 */
using MobileApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IletisimBilgileri : ContentPage
    {
        public IletisimBilgileri()
        {
            InitializeComponent();
        }

        public IletisimBilgileri(Models.PersonelIletisim personelIletisim)
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates ScrView from the XAML; it
            // replaces ScrView's XAML content.
            ScrView.Content = BasicDisplayEditor.BasicStackLayoutForm<Models.PersonelIletisim>(personelIletisim);
        }
    }
}
