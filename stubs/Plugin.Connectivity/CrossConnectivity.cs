// Stand-in for Xam.Plugin.Connectivity (not served here): only the members the app calls,
// CrossConnectivity.Current.IsConnected, read from the machine's network interfaces.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
