using System.Runtime.InteropServices;

namespace VisuNetCC4.Infrastructure
{
    /// <summary>
    /// The Windows calls the program makes: connecting a network share and flushing a host name
    /// from the DNS cache.
    /// </summary>
    public static class WinApi
    {
        public enum ResourceScope
        {
            GlobalNetwork = 2
        }

        public enum ResourceType
        {
            Disk = 1
        }

        public enum ResourceDisplaytype
        {
            Share = 3
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class NetResource
        {
            public ResourceScope Scope;
            public ResourceType ResourceType;
            public ResourceDisplaytype DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        /// <summary>
        /// Returns 0 on success, else a Windows error code.
        /// </summary>
        public static int AddConnection(NetResource netResource, string password, string username, int flags)
        {
            return WNetAddConnection2(netResource, password, username, flags);
        }

        /// <summary>
        /// Removes the host's entry from the DNS client cache, so its next lookup asks the server.
        /// </summary>
        public static bool FlushCache(string hostName)
        {
            return DnsFlushResolverCacheEntry_W(hostName) != 0;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("dnsapi.dll", CharSet = CharSet.Unicode)]
        private static extern int DnsFlushResolverCacheEntry_W(string hostName);
    }
}
