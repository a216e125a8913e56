/*
 * Loads a project list when the page appears and shows it in a list view, with a spinner while
 * loading and an error label when offline. An offline alert can retry by re-running the appearing
 * logic. Tapping an item opens ProjectDetails with that item's ID and name.
 */
using CalbeRex.Mo_del;
using System;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Projects : ContentPage
    {
        public Projects()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                errorLabel.IsVisible = false;
                if (CheckConnectivity())
                {
                    progress.IsVisible = true;
                    ZaltaTix project = new ZaltaTix();
                    var projectList = await project.getProjectList();

                    // The spinner is hidden only when at least one project comes back, so with an
                    // empty list it stays visible.
                    if (projectList.Count > 0)
                    {
                        progress.IsVisible = false;
                    }
                    projectListView.ItemsSource = projectList;
                }
                else
                {
                    var answer = await DisplayAlert("Message", "No Internet Connection", "Refresh", "OK");
                    if (answer == true)
                    {
                        // This re-runs the whole check without awaiting it; each refresh while
                        // still offline shows another alert.
                        OnAppearing();
                    }
                    else
                    {
                        errorLabel.IsVisible = true;
                        progress.IsVisible = false;
                    }
                }
            }catch(Exception)
            {
                 await DisplayAlert("Error!", "Please reload app or Page", "ok");
            }

        }
        
        /// <summary>
        /// Reports the plugin's current IsConnected value.
        /// </summary>
        private Boolean CheckConnectivity()
        {
            if (CrossConnectivity.Current.IsConnected == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ItemTapped handler; pushes onto the page's navigation stack, so a NavigationPage host is
        /// needed.
        /// </summary>
        async void projectDetail(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the item is not an ZaltaTix, reading ID throws and the catch shows the
                // retry alert.
                ZaltaTix project = e.Item as ZaltaTix;
                await Navigation.PushAsync(new ProjectDetails(project.ID, project.name));
            }
            catch(Exception)
            {
                await DisplayAlert("Error!", "Please try again", "ok");
            }
        }
    }
}
