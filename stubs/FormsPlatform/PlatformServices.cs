// Stand-in for the services that a phone's Xamarin.Forms platform (Android, iOS) gives to
// Xamarin.Forms' core, none of which runs here: enough for pages to be created, bound and shown
// by a host. Each URI that a page opens (Device.OpenUri) goes to the host's openUri action.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsPlatform
{
    public class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        readonly Action<Uri> openUri;

        PlatformServices(Action<Uri> openUri)
        {
            this.openUri = openUri;
        }

        public static void Init(Action<Uri> openUri)
        {
            var services = new PlatformServices(openUri);
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
        }

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => "FormsPlatform";

        /// <summary>
        /// Runs the action at once on the calling thread, unlike the phone platforms, which queue
        /// it to their main thread and return.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public void OpenUriAction(Uri uri) => openUri(uri);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 12;
                case NamedSize.Medium:
                    return 16;
                case NamedSize.Large:
                    return 20;
                default:
                    return 14;
            }
        }

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Throws, so Device.StartTimer fails here, while the phone platforms call the callback at
        /// each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
