/*
 * Loads a list of ZaltaTix results each time the page appears, checking connectivity first, and
 * opens a ResultDetails page for a tapped row. Declining the offline alert shows the error label;
 * choosing Refresh reruns the check.
 */
using CalbeRex.Mo_del;
using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Results : ContentPage
	{
		public Results()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			try
			{
				errorLabel.IsVisible = false;
				if (CheckConnectivity() == true)
				{
					progress.IsVisible = true;
					ZaltaTix results = new ZaltaTix();
					List<ZaltaTix> list = await results.getResultList();
					// The spinner is hidden only when results arrive, so an empty list leaves it
					// showing.
					if (list.Count > 0)
					{
						progress.IsVisible = false;
					}
					resultListView.ItemsSource = list;
				}
				else
				{
					var answer = await DisplayAlert("Message", "No Internet Connection", "Refresh", "OK");
					if (answer)
					{
						// Each retry re-checks connectivity and can raise the alert again.
						this.OnAppearing();
					}
					else
					{
						errorLabel.IsVisible = true;
						progress.IsVisible = false;
					}
				}
			}
			catch (Exception)
			{
				await DisplayAlert("Error!", "Please try again", "ok");
			}
		}
		private bool CheckConnectivity()
		{

			if (CrossConnectivity.Current.IsConnected == false)
			{
				return false;
			}
			else
			{
				return true;
			}

		}
		private async void ResultListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				var result = e.Item as ZaltaTix;
				// A tapped item that is not ZaltaTix gives null here and ends in the error alert.
				await Navigation.PushAsync(new ResultDetails(result.ID));
			}
			catch (Exception)
			{
				await DisplayAlert("Error!", "Please try again", "ok");
			}
		}
	}
}
