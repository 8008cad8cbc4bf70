using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using VisuNetCC4.Infrastructure.DataTypes;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Services;

namespace VisuNetCC4.AppStore.Services
{
    /// <summary>
    /// Talks to the update server whose base address is the UpdateServerUrl setting. The server
    /// serves its update list as updates.xml:
    /// <code>
    /// &lt;Updates&gt;
    ///   &lt;Update Version="4.5.0.0" EdmNumber="18-12345" Product="VisuNet CC" ReleaseDate="2026-03-01"
    ///           Url="VisuNetCC-4.5.0.0.zip" Webpage="https://..."&gt;
    ///     &lt;Description&gt;...&lt;/Description&gt;
    ///     &lt;Changelog&gt;...&lt;/Changelog&gt;
    ///   &lt;/Update&gt;
    /// &lt;/Updates&gt;
    /// </code>
    /// A relative Url is taken relative to the list's address.
    /// </summary>
    public class AppStoreService : IAppStoreService
    {
        private const string updateListName = "updates.xml";

        private readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// The updates in the list whose version is newer than the given one; versions with fewer
        /// than four parts count the missing parts as 0.
        /// </summary>
        public async Task<List<VisuNetCCUpdate>> GetCCUpdatesAsync(Version version, CancellationToken cancellationToken)
        {
            var listUri = new Uri(new Uri(VisuNetCCSettingsService.Instance.UpdateServerUrl), updateListName);
            using (var response = await httpClient.GetAsync(listUri, cancellationToken))
            {
                response.EnsureSuccessStatusCode();
                var list = XDocument.Parse(await response.Content.ReadAsStringAsync());

                return list.Root.Elements("Update")
                    .Select(x => new VisuNetCCUpdate(
                        Version.Parse((string)x.Attribute("Version")),
                        (string)x.Attribute("EdmNumber"),
                        (string)x.Attribute("Product"),
                        (string)x.Element("Description"),
                        (string)x.Element("Changelog"),
                        new Uri(listUri, (string)x.Attribute("Url")).ToString(),
                        (string)x.Attribute("Webpage"),
                        (DateTime)x.Attribute("ReleaseDate")))
                    .Where(x => Complete(x.Version) > Complete(version))
                    .ToList();
            }
        }

        /// <summary>
        /// Writes the download to the file, replacing it; progress is reported after each block.
        /// </summary>
        public async Task DownloadFileFromEDMAsync(string url, string file, Action<DownloadProgress> progress, CancellationToken cancellationToken)
        {
            using (var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
            {
                response.EnsureSuccessStatusCode();
                long? length = response.Content.Headers.ContentLength;
                using (var source = await response.Content.ReadAsStreamAsync())
                using (var target = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[81920];
                    long received = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read, cancellationToken);
                        received += read;
                        if (length > 0)
                        {
                            progress(new DownloadProgress((double)received / length.Value));
                        }
                    }
                }

                if (!(length > 0))
                {
                    progress(new DownloadProgress(1));
                }
            }
        }

        public void ExtractZip(string zip, string dir)
        {
            ZipFile.ExtractToDirectory(zip, dir);
        }

        private static Version Complete(Version version)
        {
            return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}
