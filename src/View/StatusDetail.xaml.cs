/*
 * Loads project details for the integer id given at construction each time the page appears and
 * binds them to a list. Tapping an item takes the last '/'-separated segment of its link, decodes
 * it nine times in turn, and opens the Status page with the result as its test id; any failure
 * shows an alert instead.
 */
using CalbeRex.Mo_del;
using CalbeRex.View;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class StatusDetail : ContentPage
    {
        public int ID { private get; set; }
        public StatusDetail(int ID)
        {
            InitializeComponent();
            this.ID = ID;
        }

        protected override async void OnAppearing()
        {
            try
            {
                progress.IsVisible = true;
                ZaltaTix MIROLIX = new ZaltaTix();
                var list = await MIROLIX.getProjectDetails(ID);
                // The progress indicator is hidden only when details came back; with an empty list
                // it stays visible while the empty list is still bound.
                if (list.Count > 0)
                {
                    progress.IsVisible = false;
                }
                statusDetailsView.ItemsSource = list;
            }
            catch (Exception)
            {

                await DisplayAlert("Error!", "Please reload app or Page", "ok");
            }
        }

        private async void StatusDetailsView_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                string TestId;
                char[] delimiterChars = { '/' };
                // A tapped item that is not ZaltaTix, or has a null link, throws here and
                // ends in the "valid option" alert.
                var s = (e.Item as ZaltaTix).link;
                var words = s.Split(delimiterChars);
                TestId = words[words.Length - 1];
                // Each round feeds the previous text back in, so every intermediate string must
                // itself be valid Base64 or FromBase64String throws.
                for (int v = 0; v < 9; v++)
                {
                    var valueBytes = System.Convert.FromBase64String(TestId);
                    TestId = Encoding.UTF8.GetString(valueBytes);
                }
                await Navigation.PushAsync(new Status(TestId));

            }
            catch (Exception)
            {

                await DisplayAlert("Error!", "Please Select a valid option", "OK");
            }
        }
    }
}
