using System.Net;
using System.Net.Sockets;
using System.Reflection;
using FormsPlatform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace CalbeRex.Tests
{
    // Starts the portal stand-in in this process with its shipped portal.json on a free 127.0.0.1
    // port, points the app at it as its proxy and boots Xamarin.Forms on the platform stand-in,
    // recording the links that pages open and answering their alerts with the cancel button.
    public class Portal
    {
        public readonly WebProxy Proxy;
        public readonly List<Uri> Opened = new List<Uri>();
        public readonly List<(Page Page, AlertArguments Alert)> Alerts = new List<(Page, AlertArguments)>();

        public Portal()
        {
            var port = FreePort();
            var portal = Assembly.Load("ExamPortal").EntryPoint!;
            var args = new[] { "--urls", $"http://127.0.0.1:{port}", "--Logging:LogLevel:Default=Warning" };
            new Thread(() => portal.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!Listening(port))
            {
                Assert.True(DateTime.UtcNow < end, "the portal stand-in did not start");
            }
            Proxy = new WebProxy($"http://127.0.0.1:{port}");
            WebRequest.DefaultWebProxy = Proxy;
            PlatformServices.Init(Opened.Add);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add((page, alert));
                alert.SetResult(false);
            });
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
                return false;
            }
        }
    }
}
