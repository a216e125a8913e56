// Does the phone platform's part for CalbeRex.App on a console: boots Xamarin.Forms on the
// stand-in of the platform's services (stubs/FormsPlatform), shows the page on screen as text and
// takes typed commands, one a line: tab N, tap N, type TEXT, press, back, quit. While an alert with
// two buttons is open, the line is the button pressed.
using System.Text;
using CalbeRex.Controls;
using FormsPlatform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

var mainThread = new MainThread();
SynchronizationContext.SetSynchronizationContext(mainThread);
// Each URI a page opens is only printed as an "open" line.
PlatformServices.Init(uri => Console.WriteLine("open " + uri));

var running = true;
var shown = "";
// Holds a two-button alert still waiting for its answer; null while none is open.
AlertArguments? alert = null;
MessagingCenter.Subscribe<Page, AlertArguments>(mainThread, Page.AlertSignalName, (page, args) =>
{
    Show();
    var buttons = new[] { args.Accept, args.Cancel }.Where(button => button != null);
    Console.WriteLine($"[{args.Title}] {args.Message} ({string.Join(" / ", buttons)})");
    // An alert with only a cancel button is answered false at once, so only alerts with two
    // buttons wait for a typed line.
    if (args.Accept == null)
    {
        args.SetResult(false);
    }
    else
    {
        // The handler awaiting this alert stays unfinished and counts in Pending, hence the
        // allowance of one in the loop's idle check.
        alert = args;
    }
});

Host.Load(new CalbeRex.App());
var tabs = (TabbedPage)Application.Current.MainPage;
while (running)
{
    Show();
    // The next line is read once the app waits for nothing but the user.
    if (mainThread.IsIdle && mainThread.Pending == (alert == null ? 0 : 1))
    {
        // End of input counts as quit.
        var line = Console.ReadLine() ?? "quit";
        // The command is queued rather than run here, so it runs through RunNext under the catch,
        // in order with queued continuations.
        mainThread.Post(state => Command(line.Trim()), null);
    }
    try
    {
        // Blocks until an action is queued; an exception from a command or continuation, such as
        // "tab x" failing int.Parse, is printed and the loop goes on.
        mainThread.RunNext(Timeout.Infinite);
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
}

void Command(string line)
{
    // While an alert waits, any line answers it: true only when it equals the Accept text exactly,
    // so a command word counts as cancel.
    if (alert != null)
    {
        var answered = alert;
        alert = null;
        answered.SetResult(line == answered.Accept);
        return;
    }
    var page = Host.Screen;
    // At most two parts: "type Ayesha Khan" gives the word "type" and the text "Ayesha Khan".
    var words = line.Split(' ', 2);
    var text = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
        case "tab":
            // N counts from 1: "tab 2" selects Children[1]; the change makes Host send
            // Disappearing and Appearing.
            tabs.CurrentPage = tabs.Children[int.Parse(text) - 1];
            break;
        case "tap":
            var list = Find<ListView>(page);
            var row = int.Parse(text) - 1;
            list.NotifyRowTapped(row, Rows(list)[row]);
            break;
        case "type":
            var entry = Find<Entry>(page);
            // A longer text is cut to MaxLength: with MaxLength 13, a 15-character text keeps its
            // first 13.
            entry.Text = text.Length > entry.MaxLength ? text.Substring(0, entry.MaxLength) : text;
            break;
        case "press":
            ((IButtonController)Find<Button>(page)).SendClicked();
            break;
        case "back":
            page.Navigation.PopAsync();
            break;
        case "quit":
            running = false;
            break;
        default:
            Console.WriteLine("commands: tab N, tap N, type TEXT, press, back, quit");
            break;
    }
}

ITemplatedItemsList<Cell> Rows(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems;

// Depth-first in logical-tree order, each element before its children; an invisible element hides
// its whole subtree.
IEnumerable<Element> Visible(Element element) =>
    element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<Element>()
    : new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Visible));

// Takes the first match in Visible's order; when there is none, the exception reaches the loop's
// catch and is printed.
T Find<T>(Page page) => Visible(page).OfType<T>().FirstOrDefault() ?? throw new InvalidOperationException("no " + typeof(T).Name + " on screen");

void Show()
{
    var page = Host.Screen;
    var screen = new StringBuilder($"== {page.Title} ==\n");
    foreach (var element in Visible(page))
    {
        switch (element)
        {
            case Label label:
                screen.AppendLine(label.Text);
                break;
            case Entry entry:
                screen.AppendLine($"Entry: {entry.Text ?? entry.Placeholder}");
                break;
            case Button button:
                screen.AppendLine($"<{button.Text}>");
                break;
            case ActivityIndicator:
                screen.AppendLine("loading...");
                break;
            case AdControlView:
                screen.AppendLine("[ad]");
                break;
            case ListView list:
                var rows = Rows(list);
                for (var row = 0; row < rows.Count; row++)
                {
                    // A row prints its cell's visible labels, joined by " | ".
                    var labels = Visible(((ViewCell)rows[row]).View).OfType<Label>().Select(label => label.Text);
                    screen.AppendLine($"{row + 1}. {string.Join(" | ", labels)}");
                }
                break;
        }
    }
    // Show runs on every turn of the loop, so the screen is printed only when its text changed.
    if (screen.ToString() != shown)
    {
        Console.Write(shown = screen.ToString());
    }
}
