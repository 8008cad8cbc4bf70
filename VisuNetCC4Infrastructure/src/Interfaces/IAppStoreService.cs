using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure.DataTypes;

namespace VisuNetCC4.Infrastructure.Interfaces
{
    /// <summary>
    /// Asks the update server for program updates, downloads them and unpacks them.
    /// </summary>
    public interface IAppStoreService
    {
        Task<List<VisuNetCCUpdate>> GetCCUpdatesAsync(Version version, CancellationToken cancellationToken);

        Task DownloadFileFromEDMAsync(string url, string file, Action<DownloadProgress> progress, CancellationToken cancellationToken);

        void ExtractZip(string zip, string dir);
    }
}
