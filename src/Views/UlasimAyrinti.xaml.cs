/*
 * Page that, given a PersonelAcilUlasim record, fills its scroll view with a form built from that
 * record; the parameterless constructor shows only the XAML layout.
 */
namespace MobileApp.Views {
	using System.Net.Http;
	using Xamarin.Forms;
	using Xamarin.Forms.PlatformConfiguration;
	using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
	using Xamarin.Forms.Xaml;
	
	
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class UlasimAyrinti : Xamarin.Forms.ContentPage {
		
		public UlasimAyrinti() {
			this.InitializeComponent();
		}
		
		public UlasimAyrinti(MobileApp.Models.PersonelAcilUlasim personelAcilUlasim) {
			this.InitializeComponent();
			// Runs after InitializeComponent so ScrView already exists; the generated layout
			// replaces the scroll view's whole content.
			ScrView.Content = MobileApp.Helpers.BasicDisplayEditor.BasicStackLayoutForm(personelAcilUlasim);
		}
	}
}
