// Stands in for Xamarin.Essentials' Connectivity (the served package throws on this platform):
// the machine is taken to be online.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet,
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
