// Stand-in for the part of a phone's platform that puts an app's pages on screen (its renderers):
// the page that comes on screen is enabled on the platform (its alerts then show) and gets
// Appearing, and the one that leaves the screen gets Disappearing, on tab changes, pushes and pops.
using Xamarin.Forms;

namespace FormsPlatform
{
    public static class Host
    {
        // The page on screen: the current page of the current tab's navigation stack.
        public static Page Screen => Top(Application.Current.MainPage);

        public static void Load(Application app)
        {
            Application.Current = app;
            Follow(app.MainPage);
            Appear(app.MainPage);
        }

        static Page Current(Page page) =>
            page is NavigationPage navigation ? navigation.CurrentPage
            : page is TabbedPage tabs ? tabs.CurrentPage
            : null;

        static Page Top(Page page) => Current(page) == null ? page : Top(Current(page));

        static void Appear(Page page)
        {
            Top(page).IsPlatformEnabled = true;
            page.SendAppearing();
        }

        static void Follow(Page page)
        {
            if (page is TabbedPage tabs)
            {
                foreach (var tab in tabs.Children)
                {
                    Follow(tab);
                }
            }
            page.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == "CurrentPage")
                {
                    Current(page).SendDisappearing();
                }
            };
            page.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "CurrentPage")
                {
                    Appear(Current(page));
                }
            };
        }
    }
}
