/*
 * Builds the main page as a tab bar of four pages, each in its own NavigationPage titled like that
 * page, so pushes stay within their tab.
 */
using CalbeRex.View;
using Xamarin.Forms;

namespace CalbeRex
{
    public class App : Application
    {
        public App()
        {
            var tabs = new TabbedPage();
            foreach (Page page in new Page[] { new Updates(), new Projects(), new Results(), new StatusList() })
            {
                tabs.Children.Add(new NavigationPage(page) { Title = page.Title });
            }
            MainPage = tabs;
        }
    }
}
