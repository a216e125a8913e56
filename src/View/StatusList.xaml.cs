/*
 * Loads a list of statuses into the list view each time the page appears, but only when a network
 * connection is reported. Without one, an alert offers a retry that reruns the same path, or else
 * shows the error label. Tapping an item opens a detail page for that item's ID.
 */
using CalbeRex.Mo_del;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusList : ContentPage
    {
        
        public StatusList()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            try
            {
                errorLabel.IsVisible = false;
                // The spinner is hidden only when the list has items, so an empty list leaves it
                // visible.
                if (CheckConnectivity())
                {
                    progress.IsVisible = true;
                    ZaltaTix statuses = new ZaltaTix();
                    List<ZaltaTix> StatusList = await statuses.getStatusList();
                    if (StatusList.Count > 0)
                    {
                        progress.IsVisible = false;
                    }
                    statusListView.ItemsSource = StatusList;
                }
                else
                {
                    // DisplayAlert returns true for the first button, "Refresh", which starts
                    // OnAppearing again without awaiting it.
                    if (await DisplayAlert("Message", "No Internet Connection", "Refresh", "OK"))
                    {
                        OnAppearing();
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
                // Any exception while loading ends here and leaves the spinner's visibility as it
                // was.
                await DisplayAlert("Error!", "Please reload app or Page", "ok");
            }

        }

        private bool CheckConnectivity()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        private async void StatusListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tapped item that is not a ZaltaTix makes detail null, and the exception
                // ends in the alert below.
                ZaltaTix detail = e.Item as ZaltaTix;
                // Returning from the detail page makes this page appear again, which reloads the
                // list through OnAppearing.
                await Navigation.PushAsync(new StatusDetail(detail.ID));
            }
            catch (Exception)
            {
                await DisplayAlert("Error!", "Please try again", "ok");
            }

        }



    }
}
