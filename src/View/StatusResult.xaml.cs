/*
 * Shows the statusFields records passed to the constructor in the page's list view, with an alert
 * if binding them fails.
 */
using CalbeRex.Mo_del;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeRex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusResult : ContentPage
    {
        public StatusResult(List<statusFields> obj)
        {
            // Creates statusResultListView from the XAML, so it must run before the binding.
            InitializeComponent();
            try
            {
                statusResultListView.ItemsSource = obj;
            }
            catch (Exception)
            {
                // The alert's task isn't awaited, so the constructor returns while it shows.
                DisplayAlert("Error!", "Please reload app or Page", "ok");
            }
           

        }
    }
}
