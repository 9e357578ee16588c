/*
 * Displays one PersonelCocuk: the parameterless constructor leaves the XAML page empty, while the
 * other builds a form through BasicDisplayEditor.BasicStackLayoutForm.
 */
using MobileApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileApp.Models;

namespace MobileApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CocukAyrinti : ContentPage
	{
		public CocukAyrinti ()
		{
			InitializeComponent ();
		}

        public CocukAyrinti(PersonelCocuk personelCocuk)
        {
            InitializeComponent();
            StackLayout stackLayout = BasicDisplayEditor.BasicStackLayoutForm(personelCocuk);
            // ScrView exists only after InitializeComponent runs, so this assignment must stay
            // after that call.
            ScrView.Content = stackLayout;
        }
    }
}
