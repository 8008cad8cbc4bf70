/*
 * Declares a converter between two service versions that adjusts XmlRMDeviceOfflineData for a
 * project or for upload.
 */
using System;


namespace VisuNetCC4.Models.ServiceVersioning
{
    public interface IServiceVersionConverter
    {
        Version ConvertsFromVersion { get; }

        Version ConvertsToVersion { get; }

        /// <summary>
        /// Taken by ref, so an implementation may swap in a new object for the caller.
        /// </summary>
        void UpdateLanroLinInformationForProject(ref XmlRMDeviceOfflineData rmInfo);

        void DowngradeLanroLinInformationForUpload(ref XmlRMDeviceOfflineData rmInfo);
    }
}
