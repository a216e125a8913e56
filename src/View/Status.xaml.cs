/*
 * Looks up status records for the text in the cnic entry paired with the test id given to the
 * constructor, then opens StatusResult with all the records or shows an alert. Only the first
 * record's Message decides the outcome, and any exception during the lookup or navigation ends in
 * one generic retry alert.
 */
using CalbeRex.Mo_del;
using CalbeRex.View;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Status : ContentPage
    {
        public string TestId { private get; set; }

        public Status(string testID)
        {
            InitializeComponent();
            // Kept for every later button press, since each lookup pairs it with the current entry
            // text.
            TestId = testID;
        }

        protected override void OnAppearing()
        {
            searchPanel.IsVisible = true;
        }

        private async void CnicButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                progress.IsVisible = true;
                progress.IsEnabled = true;
                progress.IsRunning = true;
                ZaltaTix MIROLIXData = new ZaltaTix();
                // An empty result list makes records[0] throw, which lands in the catch and shows the
                // generic retry alert instead of a server message.
                List<statusFields> records = await MIROLIXData.CheckStatus(cnic.Text, TestId);
                // Only the exact string "ok" counts as success; any other text is shown to the
                // user as the error.
                if (records[0].Message == "ok")
                {
                    progress.IsVisible = false;
                    await Navigation.PushAsync(new StatusResult(records));

                }
                else
                {
                    progress.IsVisible = false;
                    await DisplayAlert("Error", records[0].Message, "OK");
                }
            }

            catch (System.Exception)
            {
                progress.IsVisible = false;
                progress.IsEnabled = false;
                progress.IsRunning = false;
                await DisplayAlert("Error!", "Please try again", "ok");
            }
        }
    }
}
