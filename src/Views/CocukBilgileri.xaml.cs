/*
 * Fetches one staff member's children from the service and shows them in a list; tapping an entry
 * opens that child's detail page. The parameterless constructor loads nothing.
 */
using System;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CocukBilgileri : ContentPage
	{
		readonly ServiceManager _manager = new ServiceManager();
		public CocukBilgileri ()
		{
			InitializeComponent ();
		}
		public CocukBilgileri(int personelId)
		{
			InitializeComponent();
			LoadData(personelId);
		}

		/// <summary>
		/// If the call reports failure, the list is left without data.
		/// </summary>
		async void LoadData(int personelId)
		{
			var response = await _manager.GetPersonelCocuk(personelId);
			if (response.IsSuccess)
			{
				Lst.BindingContext = response.Data.ToList();
			}

		}

		private async void Lst_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null below fires this handler again with null; returning
			// here stops a second navigation.
			if (e.SelectedItem == null)
			{
				return;

			}

			var cocuk = (PersonelCocuk)e.SelectedItem;
			await Navigation.PushAsync(new CocukAyrinti(cocuk));
			// Deselecting lets the same child be tapped again.
			Lst.SelectedItem = null;
		}
	}
}
