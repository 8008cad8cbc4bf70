/*
 * Keeps one process-wide copy of the factory reset configuration, read lazily from an XML file on
 * the recovery drive on first access to Configuration. Saving validates the cached object, moves
 * the current file to a .bak and writes the new one, so the backup holds the previously saved
 * version. Loading falls back from the main file to the backup, and finally to a fresh default
 * object when neither yields a valid configuration. Validation requires a password and a salt and
 * caps every network string at 512 characters.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Helper;
using LanroLin.FactoryReset.Shared.Models;

namespace LanroLin.FactoryReset.Shared.Services
{
    public class ConfigurationService
    {
        private const string CONFIGURATION_FILE_NAME = "FactoryReset.xml";
        private const string CONFIGURATION_FILE_NAME_BAK = "FactoryReset.xml.bak";
        private const int MAX_STRING_LENGTH = 512;

        /// <summary>
        /// Cache shared by every caller; it is filled once and never reloaded, so edits made on
        /// disk after the first read are not seen.
        /// </summary>
        private static FactoryResetConfiguration configuration;

        public static void SaveConfiguration()
        {
            // Reading Configuration here triggers a load if nothing is cached yet.
            if(Configuration == null)
            {
                throw new ConfigurationServiceNullException("Could not save the configuration. ConfigurationService.Configuration is null.");
            }

            if(!IsConfigurationValid(Configuration))
            {
                throw new ConfigurationServiceInvalidConfigException("Could not save the configuration. ConfigurationService.Configuration is not valid.");
            }

            string configurationFilePath = GetConfigurationFilePath();
            // This runs before the write, so if serialization fails the previous content survives
            // in the .bak file, which LoadConfiguration restores from.
            BackupConfig();

            // With append set to false an existing file would be truncated; since BackupConfig
            // just moved it away, the file is created fresh.
            using (TextWriter textWriter = new StreamWriter(configurationFilePath, false))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(FactoryResetConfiguration));
                serializer.Serialize(textWriter, Configuration);
            }
        }

        public static FactoryResetConfiguration Configuration
        {
            get
            {
                // The first access loads from disk; later calls return the same instance, so
                // changes made to it are what SaveConfiguration writes.
                if(configuration == null)
                {
                    configuration = LoadConfiguration();

                    return configuration ?? throw new ConfigurationServiceLoadException("Could not get the configuration of the Factory Reset.");
                }
                else
                {
                    return configuration;
                }
            }
        }

        private static FactoryResetConfiguration LoadConfiguration()
        {
            string configurationFilePath = GetConfigurationFilePath();
            string configurationBakFilePath = GetConfigurationBakFilePath();

            // With neither file present, a default object is returned but not written to disk.
            if (!File.Exists(configurationFilePath) && !File.Exists(configurationBakFilePath))
            {
                return CreateNewConfig();
            }

            FactoryResetConfiguration loadedConfig = null;

            try
            {
                loadedConfig = (FactoryResetConfiguration)DeserializeXML(configurationFilePath);

                // A file that parses but fails validation, for example because of a blank salt, is
                // replaced by the backup and read again; if that also fails, a default object is
                // used.
                if(!IsConfigurationValid(loadedConfig))
                {
                    RestoreConfig();
                    loadedConfig = (FactoryResetConfiguration)DeserializeXML(configurationFilePath);
                    if(!IsConfigurationValid(loadedConfig))
                    {
                        loadedConfig = CreateNewConfig();
                    }
                }
            }
            catch (Exception)
            {
                // Reached when reading throws, for example when the main file is missing or is not
                // valid XML. RestoreConfig throws when there is no backup, and a backup that will
                // not parse throws from here too; both escape to the caller of the Configuration
                // getter.
                RestoreConfig();
                loadedConfig = (FactoryResetConfiguration)DeserializeXML(configurationFilePath);

                if (!IsConfigurationValid(loadedConfig))
                {
                    loadedConfig = CreateNewConfig();
                }
            }

            return loadedConfig;
        }

        private static string GetConfigurationFilePath()
        {
            // A missing recovery drive, or one with an empty name, stops both loading and saving
            // with ConfigurationServiceLoadException.
            string directory = DriveInfoHelper.GetRecoveryDriveInfo()?.Name;

            if (string.IsNullOrEmpty(directory))
            {
                throw new ConfigurationServiceLoadException("Could not find the current execution location, to get the configuration.");
            }

            return Path.Combine(directory, CONFIGURATION_FILE_NAME);           
        }
        
        private static string GetConfigurationBakFilePath()
        {
            string directory = DriveInfoHelper.GetRecoveryDriveInfo()?.Name;

            if (string.IsNullOrEmpty(directory))
            {
                throw new ConfigurationServiceLoadException("Could not find the current execution location, to get the configuration.");
            }

            return Path.Combine(directory, CONFIGURATION_FILE_NAME_BAK);
        }

        private static object DeserializeXML(string xmlFilePath)
        {
            object config = null;

            // A plain Exception is thrown, so LoadConfiguration's catch handles a missing file the
            // same way as a corrupt one.
            if (!File.Exists(xmlFilePath))
            {
                throw new Exception("Could not find the xml file.");
            }

            using (TextReader textReader = new StreamReader(xmlFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(FactoryResetConfiguration));
                config = (FactoryResetConfiguration)serializer.Deserialize(textReader);

                if (config == null)
                {
                    throw new NullReferenceException("Could not deserialize the configuration");
                }
            }

            return config;
        }

        private static void BackupConfig()
        {
            string configFileToBackup = GetConfigurationFilePath();
            string backupConfigFile = GetConfigurationBakFilePath();

            if (File.Exists(configFileToBackup))
            {
                // File.Move does not replace an existing target, so the old backup is deleted
                // first; only one generation is kept.
                if (File.Exists(backupConfigFile))
                {
                    File.Delete(backupConfigFile);
                }

                File.Move(configFileToBackup, backupConfigFile);
            }
        }

        private static void RestoreConfig()
        {
            string configFileToRestore = GetConfigurationFilePath();
            string backupConfigFile = GetConfigurationBakFilePath();

            if (File.Exists(backupConfigFile))
            {
                if (File.Exists(configFileToRestore))
                {
                    File.Delete(configFileToRestore);
                }

                // Copying instead of moving keeps the backup available for a later restore.
                File.Copy(backupConfigFile, configFileToRestore);

                return;
            }

            throw new Exception("Failed to load configuration and could not find a backup configuration.");
        }

        private static FactoryResetConfiguration CreateNewConfig()
        {
            // The default object is not validated here.
            return new FactoryResetConfiguration();
        }

        private static bool IsConfigurationValid(FactoryResetConfiguration factoryResetConfiguration)
        {
            if (factoryResetConfiguration == null)
            {
                return false;
            }

            // Password and salt are required; whitespace-only values fail.
            if (string.IsNullOrWhiteSpace(factoryResetConfiguration.FactoryResetPassword))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(factoryResetConfiguration.FactoryResetSalt))
            {
                return false;
            }

            if (!IsNetworkShareValid(factoryResetConfiguration.NetworkShareParameters))
            {
                return false;
            }

            if (!IsNetworkConfigValid(factoryResetConfiguration.NetworkInterfaceDatas))
            {
                return false;
            }

            return true;
        }

        private static bool IsNetworkShareValid(NetworkShareParameters networkShareParameters)
        {
            // Each limit is inclusive: a 512-character path passes and a 513-character one fails.
            if (networkShareParameters.Path.Length > MAX_STRING_LENGTH)
            {
                return false;
            }

            if (networkShareParameters.Username.Length > MAX_STRING_LENGTH)
            {
                return false;
            }

            if (networkShareParameters.Password.Length > MAX_STRING_LENGTH)
            {
                return false;
            }

            return true;
        }

        private static bool IsNetworkConfigValid(NetworkInterfaceData[] networkInterfaceDatas)
        {
            // A missing interface list counts as valid. The null-conditional checks below also let
            // individual null fields pass, because a null compared with > yields false.
            if(networkInterfaceDatas == null)
            {
                return true;
            }

            foreach (NetworkInterfaceData networkInterfaceData in networkInterfaceDatas)
            {
                // Any field over 512 characters, in any interface, makes the whole configuration
                // invalid, even if the other interfaces are fine.
                if (networkInterfaceData.DefaultGateway?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.DhcpDnsServer?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.DnsServer?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.IpAddress?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.MacAddress?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.NetworkAdapterDescription?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.NetworkAdapterName?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.NetworkInterfaceId?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
                if (networkInterfaceData.SubnetMask?.Length > MAX_STRING_LENGTH)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
