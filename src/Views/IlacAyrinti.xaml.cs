/*
 * A XAML page that shows a PersonelAcilIlac: the parameterless constructor only loads the markup,
 * and the other also fills the scroll view with a generated form.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileApp.Helpers;
using MobileApp.Models;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IlacAyrinti : ContentPage
	{
        public IlacAyrinti()
        {
            InitializeComponent();
        }
        public IlacAyrinti(PersonelAcilIlac personelAcilIlac)
        {
            InitializeComponent();
            // InitializeComponent must run first so that ScrView is assigned.
            ScrView.Content = BasicDisplayEditor.BasicStackLayoutForm(personelAcilIlac);
        }
	}
}
