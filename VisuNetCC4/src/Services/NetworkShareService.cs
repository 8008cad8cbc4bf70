/*
 * Connects to a Windows network share. It builds a disk-share network resource for the given
 * server path and passes it with the credentials to WinApi.AddConnection. A result of zero is
 * reported as true, and any other result code as false.
 */
namespace VisuNetCC4.Services
{
    using System.Security.Cryptography;

    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Infrastructure.Interfaces;
    using VisuNetCC4.Shared.Helper;

    class NetworkShareService : INetworkShareService
    {
        public bool ConnectToNetworkShare(string username, string password, string serverPath)
        {
            var resource = new WinApi.NetResource
            {
                Scope = WinApi.ResourceScope.GlobalNetwork,
                ResourceType = WinApi.ResourceType.Disk,
                DisplayType = WinApi.ResourceDisplaytype.Share,
                RemoteName = serverPath
            };

            var result = WinApi.AddConnection(resource, password, username, 0);
            
            if (result != 0)
            {
                return false;
            }

            return true;
        }

    }
}
