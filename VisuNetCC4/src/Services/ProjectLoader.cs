/*
 * Reads a project file into an XmlProject. The file is tried first as AES-encrypted bytes, then as
 * plain XML text. The XML is passed through the persistence version converter before it is
 * deserialized. Devices whose offline data were synchronized are then upgraded by the service
 * version converter, and the admin user group is given every privilege.
 */
namespace VisuNetCC4.Services
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.Models;
    using VisuNetCC4.Models.ServiceVersioning;
    using VisuNetCC4.PersistenceVersioning;
    using VisuNetCC4.Shared.Helper;

    public class ProjectLoader
    {
        private readonly ServiceVersionConverter serviceVersionConverter;
        private readonly IPersistenceVersionConverter persistenceVersionConverter;

        public ProjectLoader(IPersistenceVersionConverter persistenceVersionConverter, ServiceVersionConverter serviceVersionConverter)
        {
            this.serviceVersionConverter = serviceVersionConverter;
            this.persistenceVersionConverter = persistenceVersionConverter;
        }

        /// <summary>
        /// Returns null, not an exception, when neither the encrypted nor the plain read succeeds.
        /// </summary>
        public XmlProject LoadProjectFromFile(FileInfo file)
        {
            try
            {
                return LoadFromFile(file, true);
            }
            catch (Exception encryptedError)
            {
                // Any failure in the encrypted attempt leads to the plain attempt. This includes a
                // failure after decryption, such as in conversion or the admin-group step.
                Log.Debug(this, "LoadProjectFromFile: not read as an encrypted project", encryptedError);
                try
                {
                    return LoadFromFile(file, false);
                }
                catch (Exception ex)
                {
                    Log.Debug(this, "LoadProjectFromFile failed", ex);
                    return null;
                }
            }
        }

        private XmlProject LoadFromFile(FileInfo file, bool decrypt)
        {
            // Encrypted files are read as raw bytes and decrypted to text. Plain files are read
            // directly as text.
            var xmlText = decrypt ? AesEncryption.DecryptStringFromBytes(File.ReadAllBytes(file.FullName)) : File.ReadAllText(file.FullName);

            using (var textReader = new StringReader(xmlText))
            {
                var xmlSerializer = new XmlSerializer(typeof(XmlProject));

                var document = XDocument.Load(textReader);
                // The document is changed in place before deserialization, so XmlSerializer only
                // sees the current persistence layout.
                persistenceVersionConverter.UpdatePersistence(document);

                var xmlProject = (XmlProject)xmlSerializer.Deserialize(document.CreateReader());

                UpdateShellInformationData(xmlProject);

                AddAllPermissionsToAdminUserGroup(xmlProject);
                
                return xmlProject;
            }
        }

        private void AddAllPermissionsToAdminUserGroup(XmlProject project)
        {
            // If more than one group is marked as admin, SingleOrDefault throws, and
            // LoadProjectFromFile treats this as a failed attempt.
            var adminUserGroup = project.UserGroups.SingleOrDefault(ug => ug.IsAdminUserGroup);
            // ProjectService.AddAllPermissionsTo clears the group's privileges and then adds every
            // Privilege value.
            IoC.Instance.Get<ProjectService>().AddAllPermissionsTo(adminUserGroup);
        }

        public void UpdateShellInformationData(XmlProject project)
        {
            for (int i = 0; i < project.Devices.Count; i++)
            {
                var xmlRmDevice = project.Devices[i];

                // Only devices that have both a last synchronization time and a non-empty updated
                // service version are converted. All other devices keep their offline data as
                // loaded.
                if (xmlRmDevice.OfflineData.LastSynchronizationTime.HasValue && !string.IsNullOrEmpty(xmlRmDevice.OfflineData.UpdatedServiceVersion))
                {
                    xmlRmDevice.OfflineData =
                        this.serviceVersionConverter.UpdateLanroLinInformationForProject(xmlRmDevice.OfflineData);
                }
            }
        }
    }
}
