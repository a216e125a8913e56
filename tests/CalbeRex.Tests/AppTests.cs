using System.Net;
using CalbeRex.View;
using FormsPlatform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CalbeRex.Tests
{
    // Goes through App and its tabs as the example's host does, with the test's thread as the
    // phone's main thread. Xamarin.Forms' state is static: the tests of this one class run one at
    // a time.
    public class AppTests : IClassFixture<Portal>
    {
        readonly Portal portal;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own queue.
        /// </summary>
        readonly MainThread mainThread = new MainThread();

        public AppTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void UpdatesListsTheNewsAndOpensTheTappedLink()
        {
            var updates = Start(1);

            Assert.Equal(new[] { "Written test schedule for Assistant Directors announced", "Admission slips for the December tests are out" }, WaitForRows(updates));
            Tap(updates, 1);
            // Tapping the second news row opens its link, which PlatformServices passes to the
            // fixture's Opened list.
            Assert.Equal("http://exam-portal.example/News/Details/2", portal.Opened.Last().ToString());
        }

        [Fact]
        public void ProjectsOpensTheTappedProjectsFilesOnTheTracker()
        {
            var projects = Start(2);

            Assert.Contains("Assistant Directors Recruitment | Last Date = 05-01-2027", WaitForRows(projects));
            Tap(projects, 1);
            var details = WaitFor(() => Host.Screen as ProjectDetails);
            Assert.Equal("Assistant Directors Recruitment", details.Title);
            Assert.Equal(new[] { "Advertisement", "Check Application Status" }, WaitForRows(details));
            Tap(details, 0);
            Assert.Equal("http://tracker.example/Files/Projects/2/advertisement.pdf", portal.Opened.Last().ToString());
        }

        [Fact]
        public void ResultsOpensTheTappedResultsFilesOnTheTestingService()
        {
            var results = Start(3);

            WaitForRows(results);
            Tap(results, 1);
            var details = WaitFor(() => Host.Screen as ResultDetails);
            Assert.Equal(new[] { "Merit List" }, WaitForRows(details));
            Tap(details, 0);
            Assert.Equal("http://testing-service.example/Files/Results/2/merit-list.pdf", portal.Opened.Last().ToString());
        }

        [Fact]
        public void StatusShowsTheRecordOfACnicForTheTappedProjectsTest()
        {
            var items = OpenStatusItems();

            Tap(items, 1);
            var search = WaitFor(() => Host.Screen as Status);
            // The text is set on the Entry named "cnic" directly, in place of typing.
            search.FindByName<Entry>("cnic").Text = "3520212345671";
            Press(search);
            var result = WaitFor(() => Host.Screen as StatusResult);
            Assert.Contains("Name : Ayesha Khan | Father Name : Imran Khan", Rows(result).Single());
        }

        [Fact]
        public void StatusAlertsForAnItemWithoutTestIdAndShowsThePortalsMessageForAnEmptyCnic()
        {
            var items = OpenStatusItems();

            Tap(items, 0);
            // The fixture answers every alert with cancel, so the page goes on as if dismissed.
            Assert.Equal("Please Select a valid option", WaitFor(() => AlertOn(items)).Message);
            Tap(items, 1);
            var search = WaitFor(() => Host.Screen as Status);
            Press(search);
            Assert.Equal("No record found", WaitFor(() => AlertOn(search)).Message);
            // After the "No record found" alert the search page stays on screen.
            Assert.Same(search, Host.Screen);
        }

        [Fact]
        public void AListTabShowsItsErrorAlertWhenThePortalCannotBeReached()
        {
            // FreePort gives a port that nothing listens on, so the app's requests through this
            // proxy fail.
            WebRequest.DefaultWebProxy = new WebProxy($"http://127.0.0.1:{Portal.FreePort()}");
            try
            {
                var results = Start(3);

                Assert.Equal("Error!", WaitFor(() => AlertOn(results)).Title);
            }
            finally
            {
                // DefaultWebProxy is static, so the fixture's proxy is put back for the tests that
                // follow.
                WebRequest.DefaultWebProxy = portal.Proxy;
            }
        }

        // A new App, loaded as the host does, with tab N on screen.
        Page Start(int tab)
        {
            // The context belongs to the thread, so it is set on the test's thread before loading.
            // The app's awaits then queue on mainThread.
            SynchronizationContext.SetSynchronizationContext(mainThread);
            Host.Load(new App());
            var tabs = (TabbedPage)Application.Current.MainPage;
            // Tab numbers count from 1, as in the example's commands.
            tabs.CurrentPage = tabs.Children[tab - 1];
            return Host.Screen;
        }

        StatusDetail OpenStatusItems()
        {
            var statusList = Start(4);
            Assert.Equal(new[] { "Assistant Directors Recruitment", "Junior Clerks Recruitment" }, WaitForRows(statusList));
            Tap(statusList, 0);
            var items = WaitFor(() => Host.Screen as StatusDetail);
            Assert.Equal(new[] { "Advertisement", "Check Application Status" }, WaitForRows(items));
            return items;
        }

        // Runs the main thread until get answers, 20 seconds at most.
        T WaitFor<T>(Func<T?> get) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            // Calls get once per turn, running at most one queued action between calls and waiting
            // up to 50 ms for one. The timeout assertion fails the test after 20 seconds.
            for (var value = get(); ; value = get())
            {
                if (value != null)
                {
                    return value;
                }
                Assert.True(DateTime.UtcNow < end, "timed out");
                mainThread.RunNext(50);
            }
        }

        /// <summary>
        /// An empty list counts as not loaded yet, so this returns once at least one row shows.
        /// </summary>
        string[] WaitForRows(Page page) => WaitFor(() => Rows(page).Length > 0 ? Rows(page) : null);

        /// <summary>
        /// A page with no alert gives the default tuple, whose Alert is null, so WaitFor keeps
        /// pumping; otherwise the latest alert of that page is returned.
        /// </summary>
        AlertArguments? AlertOn(Page page) => portal.Alerts.LastOrDefault(alert => alert.Page == page).Alert;

        /// <summary>
        /// Unlike the example's Visible, this includes invisible elements.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>
        /// Single throws unless the page holds exactly one ListView.
        /// </summary>
        static ITemplatedItemsList<Cell> Cells(Page page) => ((ITemplatedItemsView<Cell>)Descendants(page).OfType<ListView>().Single()).TemplatedItems;

        // What each row of the page's list shows: its labels, joined by " | ".
        static string[] Rows(Page page) =>
            Cells(page).Select(cell => string.Join(" | ", Descendants(((ViewCell)cell).View).OfType<Label>().Select(label => label.Text))).ToArray();

        /// <summary>
        /// Rows count from 0 here, unlike the example's "tap N".
        /// </summary>
        static void Tap(Page page, int row) => Descendants(page).OfType<ListView>().Single().NotifyRowTapped(row, Cells(page)[row]);

        static void Press(Page page) => ((IButtonController)Descendants(page).OfType<Button>().Single()).SendClicked();
    }
}
