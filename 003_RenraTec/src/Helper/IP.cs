using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace RenraTec.Helper
{
    /// <summary>
    /// This machine's own addresses, as text; "" when it has none of that kind.
    /// </summary>
    public static class IP
    {
        public static string GetLocalIPV4Address()
        {
            return GetLocalAddress(AddressFamily.InterNetwork);
        }

        public static string GetLocalIPV6Address()
        {
            return GetLocalAddress(AddressFamily.InterNetworkV6);
        }

        private static string GetLocalAddress(AddressFamily family)
        {
            IPAddress address = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(t => t.AddressFamily == family);
            return address == null ? "" : address.ToString();
        }
    }
}
