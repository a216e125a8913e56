/*
 * Shows a list of details for one project and opens an item's file in the browser when it is
 * tapped. The project ID given to the constructor is used each time the page appears to fetch the
 * list through ZaltaTix.getProjectDetails.
 */
using CalbeRex.Mo_del;
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDetails : ContentPage
    {
         /// <summary>
         /// The getter is private, so other code can set the ID but only this page reads it.
         /// </summary>
         public int ID { private get; set; }
         public ProjectDetails(int ID, string name)
        {
            InitializeComponent();
            this.ID = ID;
            Title = name;
        }

        protected async override void OnAppearing()
        {
            try
            {
                progress.IsVisible = true;
                ZaltaTix projectDetails = new ZaltaTix();
                var list = await projectDetails.getProjectDetails(this.ID);
                // If the list comes back empty, the progress indicator stays visible.
                if (list.Count > 0)
                {
                    progress.IsVisible = false;
                }

                projectDetailsView.ItemsSource = list;
            }
            catch (Exception)
            {
                // Any exception while loading shows this alert, and ItemsSource is left as it was.
                await DisplayAlert("Error!", "Please try again", "ok");
            }
        }

        private void showSelectedFile(object sender, ItemTappedEventArgs e)
        {
            var pdfFile = e.Item as ZaltaTix;
            Device.OpenUri(new Uri("http://tracker.example" + pdfFile.link));
        }
    }
}
