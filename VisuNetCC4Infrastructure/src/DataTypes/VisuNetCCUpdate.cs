/*
 * An immutable record: the constructor stores every argument unchanged, with no checks, and each
 * property is read-only afterwards.
 */
using System;

namespace VisuNetCC4.Infrastructure.DataTypes
{
    /// <summary>
    /// One program update offered by the update server.
    /// </summary>
    public class VisuNetCCUpdate
    {
        public VisuNetCCUpdate(Version version, string edmNumber, string product, string description, string changelog,
            string url, string webpage, DateTime releaseDate)
        {
            Version = version;
            EdmNumber = edmNumber;
            Product = product;
            Description = description;
            Changelog = changelog;
            Url = url;
            Webpage = webpage;
            ReleaseDate = releaseDate;
        }

        /// <summary>
        /// Version is a System.Version, so two updates can be compared by their version parts with
        /// the usual operators.
        /// </summary>
        public Version Version { get; }

        public string EdmNumber { get; }

        public string Product { get; }

        public string Description { get; }

        public string Changelog { get; }

        public string Url { get; }

        public string Webpage { get; }

        public DateTime ReleaseDate { get; }
    }
}
