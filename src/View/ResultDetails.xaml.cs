/*
 * Shows the details for one result ID. The constructor stores the ID, each appearance of the page
 * fetches the detail list and binds it to the list view, and tapping a row opens a web address
 * built from that row's link.
 */
using System;
using CalbeRex.Mo_del;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultDetails : ContentPage
    {
        public int ID { private get; set; }

        public ResultDetails(int ID)
        {
            InitializeComponent();
            this.ID = ID;

        }

        protected override async void OnAppearing()
        {
            try
            {
                progress.IsVisible = true;
                ZaltaTix p = new ZaltaTix();
                var list = await p.getResultDetails(ID);

                // The spinner is hidden only when at least one item came back.
                if (list.Count > 0)
                {
                    progress.IsVisible = false;
                }

                resultDetailsView.ItemsSource = list;
            }
            catch (Exception)
            {
                await DisplayAlert("Error!", "Please try again", "ok");
            }

        }

        void showSelectedFile(object sender, ItemTappedEventArgs e)
        {
            ZaltaTix p = e.Item as ZaltaTix;
            // No separator is added between the base address and the link.
            Device.OpenUri(new Uri("http://testing-service.example" + p.link));
        }
    }
}
