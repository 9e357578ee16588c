/*
 * Shows a PersonelYabanciDil record on a page by building a form layout from it and placing that
 * layout in the page's scroll view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static MobileApp.Helpers.BasicDisplayEditor;
using MobileApp.Models;
using Plugin.Geolocator;
using Xamarin.Essentials;
using Plugin.Geolocator.Abstractions;
using MobileApp.Services;
using Newtonsoft.Json;

namespace MobileApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DilAyrinti : ContentPage
	{
		/// <summary>
		/// Leaves the scroll view empty.
		/// </summary>
		public DilAyrinti()
		{
			InitializeComponent();
		}

		public DilAyrinti(PersonelYabanciDil personelYabanciDil)
		{
			InitializeComponent();
			// ScrView is defined in the XAML and is set only by InitializeComponent, so it must
			// run first.
			ScrView.Content = BasicStackLayoutForm(personelYabanciDil);
		}
	}
}
