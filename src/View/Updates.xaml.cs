/*
 * Shows a news list fetched through ZaltaTix when the device is online, and opens an item's link
 * when it is tapped. Each time the page appears, it checks connectivity and then either loads the
 * list behind a progress indicator or offers a refresh prompt. Any exception ends in a reload
 * alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeRex.Mo_del;
using Plugin.Connectivity;
using CalbeRex.Controls;

namespace CalbeRex.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Updates : ContentPage {
        public Updates()
        {
            InitializeComponent();
            // The page is drawn without a navigation bar, even inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            try
            {
                errorLabel.IsVisible = false;

                if (CheckConnectivity())
                {
                    progress.IsVisible = true;

                    var zaltaTix = new ZaltaTix();
                    var newsList = await zaltaTix.getNewsList();

                    // Progress is hidden only for a non-empty list; with zero items it stays
                    // visible while the empty list is bound.
                    if (newsList.Count > 0)
                    {
                        progress.IsVisible = false;
                    }

                    newstListView.ItemsSource = newsList;
                }
                else
                {
                    var response = await DisplayAlert("Message", "No Internet Connection", "Refresh", "OK");
                    if (response)
                    {
                        // Refresh reruns the whole appearance logic, so the check and prompt
                        // repeat until the device is online or OK is chosen.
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
                await DisplayAlert("Error!", "Please Reload the App Or Page", "ok");
            }

        }

        bool CheckConnectivity()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }

            return true;
        }

        void NewstListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            // Tapped items are cast to ZaltaTix, so ItemsSource must hold ZaltaTix objects; any
            // other type yields null here and the call throws.
            Device.OpenUri(new Uri((e.Item as ZaltaTix).link));
        }
    }
}
