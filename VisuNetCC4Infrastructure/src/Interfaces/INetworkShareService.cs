/*
 * Connects to a share path with a user name and password, answering with a bool.
 */
namespace VisuNetCC4.Infrastructure.Interfaces
{
    public interface INetworkShareService
    {
        bool ConnectToNetworkShare(string username, string password, string path);
    }
}
