/*
 * Reads, writes and compares image info data in an INI-like key=value form. The data comes either
 * from files on the running device or from a file inside a PF image opened through
 * PFImageAccessor; both paths split the text into CRLF lines and parse them into an
 * ImageInfoFileModel. IsCompatible matches the device version against the image's compatible
 * versions, IsBackupFromDevice matches the serials of backup images, and WriteImageInfoFile writes
 * the format that the parser reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Models;
using System.Text.RegularExpressions;

namespace LanroLin.FactoryReset.Shared.Services
{
    public static class ImageCompatibilityService
    {
        /// <summary>
        /// Checks if FactoryReset can recover the device with the image.
        /// </summary>
        /// <param name="deviceInfoFileModel">Device information with .ini.file format, must provide Version!</param>
        /// <param name="imageInfoFileModel">Image information with .ini.file format, must provide Version!</param>
        /// <returns>True, if <see cref="imageInfoFileModel"/> is compatible</returns>
        public static bool IsCompatible(ImageInfoFileModel deviceInfoFileModel, ImageInfoFileModel imageInfoFileModel)
        {
            // The device version is split once into its base number and version character; each
            // compatible version of the image is split the same way inside the loop.
            var deviceVersion = deviceInfoFileModel.Version;
            var deviceEdmBaseNumber = EDMNumberService.GetEDMBaseNumber(deviceVersion);
            var deviceEdmVersion = EDMNumberService.GetEDMVersion(deviceVersion);
            var isCompatible = false;

            // Only official and clone images are compared; backups and unknown types are rejected
            // before any version is looked at.
            if ((imageInfoFileModel.ImageType != ImageType.PFOfficial) && (imageInfoFileModel.ImageType != ImageType.Clone))
            {
                return false;
            }

            // CompatibleVersions must not be null, and both parsers below always fill it. The
            // first matching entry ends the loop, and an empty list yields false.
            foreach (var compatibleVersionString in imageInfoFileModel.CompatibleVersions)
            {
                var imageEdmBaseNumber = EDMNumberService.GetEDMBaseNumber(compatibleVersionString);
                var imageEdmVersion = EDMNumberService.GetEDMVersion(compatibleVersionString);

                // 1) Is Base EDM matching with image?
                var isImageAndDeviceEdmBaseMatching = string.Equals(imageEdmBaseNumber, deviceEdmBaseNumber, StringComparison.OrdinalIgnoreCase);
                // Base numbers compare ordinally ignoring case; an entry with a different base is
                // skipped whatever its version character.
                if (isImageAndDeviceEdmBaseMatching)
                {
                    // 2) Is device EDM Version higher or matching with EDM version from image? If EDM in image is not set, it is always compatible with devices with the same Base EDM!
                    if (imageEdmVersion == default(char))
                    {
                        isCompatible = true;
                        break;
                    }
                    else if (EDMNumberService.IsEDMVersionHigherOrEqual(imageEdmVersion, deviceEdmVersion))
                    {
                        isCompatible = true;
                        break;
                    }
                }
            }

            // False when no entry matched on base, or when every entry with a matching base had a
            // version character that failed the comparison.
            return isCompatible;
        }

        /// <summary>
        /// Checks if image serial is same as device serial
        /// </summary>
        /// <param name="deviceInfoFileModel">Device information with .ini.file format, must provide Serial!</param>
        /// <param name="imageInfoFileModel">Image information with .ini.file format, must provide Serial!</param>
        /// <returns>True, if <see cref="imageInfoFileModel"/> is a backup and its serial matches the device serial</returns>
        public static bool IsBackupFromDevice(ImageInfoFileModel deviceInfoFileModel, ImageInfoFileModel imageInfoFileModel)
        {
            var deviceSerial = deviceInfoFileModel.Serial;
            // Trim runs before the type check, so both Serial values must be non-null even when
            // the image is not a backup.
            var deviceSerialTrimmed = deviceSerial.Trim();
            var imageSerial = imageInfoFileModel.Serial;
            var imageSerialTrimmed = imageSerial.Trim();
            var isCompatibleSerial = false;

            if ((imageInfoFileModel.ImageType != ImageType.Backup))
            {
                return false;
            }

            // Tries the raw and trimmed forms in all four pairings, ignoring case. Example: device
            // "AB12 " and image "ab12" fail the first two pairings and match as trimmed device
            // against raw image.
            if (string.Equals(deviceSerial, imageSerial, StringComparison.OrdinalIgnoreCase))
            {
                isCompatibleSerial = true;
            }
            else if (string.Equals(deviceSerial, imageSerialTrimmed, StringComparison.OrdinalIgnoreCase))
            {
                isCompatibleSerial = true;
            }
            else if (string.Equals(deviceSerialTrimmed, imageSerial, StringComparison.OrdinalIgnoreCase))
            {
                isCompatibleSerial = true;
            }
            else if (string.Equals(deviceSerialTrimmed, imageSerialTrimmed, StringComparison.OrdinalIgnoreCase))
            {
                isCompatibleSerial = true;
            }

            return isCompatibleSerial;
        }

        public static void WriteImageInfoFile(ImageInfoFileModel fileModel, string imageInfoFilePath)
        {
            // Deleting first matters: FileMode.OpenOrCreate does not truncate, so shorter new
            // content would leave old bytes at the end of the file.
            if (File.Exists(imageInfoFilePath))
            {
                File.Delete(imageInfoFilePath);
            }

            using (var fileStream = File.Open(imageInfoFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            using (var streamWriter = new StreamWriter(fileStream))
            {
                // ImageType is written as its integer value, which the parser reads back with
                // int.Parse. Lines end with Environment.NewLine, CRLF on Windows, which is what
                // GetValueWithKeyFromIniFileContent splits on.
                streamWriter.WriteLine(string.Format("ImageType={0}", (int)fileModel.ImageType));
                streamWriter.WriteLine("Description=" + fileModel.Description);
                streamWriter.WriteLine("Version=" + fileModel.Version);
                // Entries are joined with ';', the separator both parsers split on;
                // CompatibleVersions must not be null here.
                streamWriter.WriteLine("CompatibleVersions=" + string.Join(";", fileModel.CompatibleVersions.ToArray()));
                streamWriter.WriteLine("Serial=" + fileModel.Serial);
                streamWriter.WriteLine("Touch=" + fileModel.Touch);
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Obtains information of devices where RM Shell was running on
        /// </summary>
        public static ImageInfoFileModel GetImageInfoDataFromDevice(ImageType imageType, string rmImageTXTFilePath, string serialFilePath, string shellConfigFilePath)
        {
            // Reads the base fields from the image text file and the serial file; a missing file
            // leaves its fields at their defaults rather than failing.
            var imageInfoFileModel = GetBaseImageInfoDataFromDevice(imageType, rmImageTXTFilePath, serialFilePath);

            // Alternative to get serial from device, if the previous method did not work
            if (string.IsNullOrEmpty(imageInfoFileModel.Serial) && File.Exists(shellConfigFilePath))
            {
                // The shell config is read only when the serial file gave no serial; an empty
                // regex result keeps the serial empty.
                var shellConfigContent = File.ReadAllText(shellConfigFilePath);
                var serialFromShellConfig = ExtractSerialFromShellConfig(shellConfigContent);
                if (!string.IsNullOrEmpty(serialFromShellConfig))
                {
                    imageInfoFileModel.Serial = serialFromShellConfig;
                }
            }
            
            return imageInfoFileModel;
        }

        /// <summary>
        /// Obtains information of already existing PF images
        /// </summary>
        public static ImageInfoFileModel GetImageInfoDataFromPFImage(string imageFilePath, string imageInfoPath)
        {
            // PFImageAccessor returns an empty string when the file is not in the image; parsing
            // that gives ImageType.Unknown, which both checks above reject.
            var imageInfoFileContent = PFImageAccessor.GetFileFromPFImage(imageFilePath, imageInfoPath);
            return ParseCompatibilityFileContent(imageInfoFileContent);
        }

        /// <summary>
        /// Builds the model from two files: Description, Version and CompatibleVersions come from
        /// the image text file, and Serial and Touch from the serial file. GetFileContent returns
        /// null for a missing file and every lookup on null content returns null, so the fields
        /// fall back to empty strings and Touch to "None".
        /// </summary>
        private static ImageInfoFileModel GetBaseImageInfoDataFromDevice(ImageType imageType, string rmImageTXTFilePath, string serialFilePath)
        {
            var imageInfoFileModel = new ImageInfoFileModel();

            imageInfoFileModel.ImageType = imageType;
            var imageConfigFileContent = GetFileContent(rmImageTXTFilePath);
            var imageDescription = GetValueWithKeyFromIniFileContent("Description", imageConfigFileContent);
            if (!string.IsNullOrEmpty(imageDescription))
            {
                imageInfoFileModel.Description = imageDescription;
            }
            else
            {
                imageInfoFileModel.Description = string.Empty;
            }

            var imageVersion = GetValueWithKeyFromIniFileContent("Version", imageConfigFileContent);
            if (!string.IsNullOrEmpty(imageVersion))
            {
                imageInfoFileModel.Version = imageVersion;
            }
            else
            {
                imageInfoFileModel.Version = string.Empty;
            }

            if (imageInfoFileModel.CompatibleVersions == null)
            {
                imageInfoFileModel.CompatibleVersions = new List<string>();
            }

            var imageCompatibleVersions = GetValueWithKeyFromIniFileContent("CompatibleVersions", imageConfigFileContent);
            if (!string.IsNullOrEmpty(imageCompatibleVersions))
            {
                // Empty entries are dropped, e.g. "A;;B;" adds only A and B.
                foreach (var imageCompatibleVersion in imageCompatibleVersions.Split(';'))
                {
                    if (!string.IsNullOrEmpty(imageCompatibleVersion))
                    {
                        imageInfoFileModel.CompatibleVersions.Add(imageCompatibleVersion);
                    }
                }
            }

            // The image's own version is added if absent, so an image stays compatible with its
            // own version even when the CompatibleVersions key is missing.
            if (!imageInfoFileModel.CompatibleVersions.Contains(imageVersion))
            {
                imageInfoFileModel.CompatibleVersions.Add(imageVersion);
            }

            var serialFileContent = GetFileContent(serialFilePath);
            var serial = GetValueWithKeyFromIniFileContent("Serial", serialFileContent);
            if (!string.IsNullOrEmpty(serial))
            {
                imageInfoFileModel.Serial = serial;
            }
            else
            {
                imageInfoFileModel.Serial = string.Empty;
            }

            var touch = GetValueWithKeyFromIniFileContent("Touch", serialFileContent);
            if (!string.IsNullOrEmpty(touch))
            {
                imageInfoFileModel.Touch = touch;
            }
            else
            {
                // "None" is the default for a missing or empty Touch value in both parsers.
                imageInfoFileModel.Touch = "None";
            }

            return imageInfoFileModel;
        }

        /// <summary>
        /// Parses the text written by WriteImageInfoFile, with the same defaults as the device
        /// parser, except that ImageType is read from the content.
        /// </summary>
        private static ImageInfoFileModel ParseCompatibilityFileContent(string compatibilityFileContent)
        {
            // Parse ImageType
            var imageInfoFileModel = new ImageInfoFileModel();

            var imageType = GetValueWithKeyFromIniFileContent("ImageType", compatibilityFileContent);
            if (!string.IsNullOrEmpty(imageType))
            {
                try
                {
                    // int.Parse failures such as "x" or an out-of-range number are wrapped; a
                    // number with no named member, e.g. 99, still casts without error.
                    imageInfoFileModel.ImageType = (ImageType)int.Parse(imageType);
                }
                catch (Exception exception)
                {
                    throw new ImageCompatibilityServiceImageTypeCastException("Could not cast ImageType: " + imageType, exception);
                }
            }
            else
            {
                // A missing ImageType means Unknown, which IsCompatible and IsBackupFromDevice
                // both reject.
                imageInfoFileModel.ImageType = ImageType.Unknown;
            }

            // Parse Description
            var imageDescription = GetValueWithKeyFromIniFileContent("Description", compatibilityFileContent);
            if (!string.IsNullOrEmpty(imageDescription))
            {
                imageInfoFileModel.Description = imageDescription;
            }
            else
            {
                imageInfoFileModel.Description = string.Empty;
            }

            var imageVersion = GetValueWithKeyFromIniFileContent("Version", compatibilityFileContent);
            if (!string.IsNullOrEmpty(imageVersion))
            {
                imageInfoFileModel.Version = imageVersion;
            }
            else
            {
                imageInfoFileModel.Version = string.Empty;
            }

            if (imageInfoFileModel.CompatibleVersions == null)
            {
                imageInfoFileModel.CompatibleVersions = new List<string>();
            }

            var imageCompatibleVersions = GetValueWithKeyFromIniFileContent("CompatibleVersions", compatibilityFileContent);
            if (!string.IsNullOrEmpty(imageCompatibleVersions))
            {

                // Unlike the device parser, empty entries are kept here: "A;;B" gives A, an empty
                // string and B.
                foreach (var imageCompatibleVersion in imageCompatibleVersions.Split(';'))
                {
                    imageInfoFileModel.CompatibleVersions.Add(imageCompatibleVersion);
                }
            }

            if (!imageInfoFileModel.CompatibleVersions.Contains(imageVersion))
            {
                imageInfoFileModel.CompatibleVersions.Add(imageVersion);
            }

            var serial = GetValueWithKeyFromIniFileContent("Serial", compatibilityFileContent);
            if (!string.IsNullOrEmpty(serial))
            {
                imageInfoFileModel.Serial = serial;
            }
            else
            {
                imageInfoFileModel.Serial = string.Empty;
            }

            var touch = GetValueWithKeyFromIniFileContent("Touch", compatibilityFileContent);
            if (!string.IsNullOrEmpty(touch))
            {
                imageInfoFileModel.Touch = touch;
            }
            else
            {
                imageInfoFileModel.Touch = "None";
            }

            return imageInfoFileModel;
        }

        /// <summary>
        /// Returns the value of the first line whose key matches, ignoring case, or null if the
        /// content is null or no line matches. Lines split only on CRLF, so LF-only text forms one
        /// line: "Version=1\nSerial=2" yields the Version value "1\nSerial=2" and no Serial.
        /// </summary>
        private static string GetValueWithKeyFromIniFileContent(string key, string iniFileContent)
        {
            if (iniFileContent == null)
            {
                return null;
            }

            var lines = iniFileContent.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
            foreach (var line in lines)
            {
                // Splitting at the first '=' only lets values contain '='; key and value are not
                // trimmed, so "Version = 1" does not match the key Version.
                var keyAndValue = line.Split(new[] { '=' }, 2);
                if (keyAndValue.Length == 2 && string.Equals(keyAndValue[0], key, StringComparison.OrdinalIgnoreCase))
                {
                    return keyAndValue[1];
                }
            }
            return null;
        }

        private static string GetFileContent(string filePath)
        {
            string fileContent = null;

            // A missing file yields null instead of an exception, and the key lookups treat null
            // as absent content.
            if (!File.Exists(filePath))
            {
                return null;
            }

            using (var streamReader = new StreamReader(filePath))
            {
                fileContent = streamReader.ReadToEnd();
                streamReader.Close();
            }

            return fileContent;
        }

        private static string ExtractSerialFromShellConfig(string shellConfigContent)
        {
            var serial = string.Empty;

            try
            {
                // The pattern matches the tags in their entity-escaped form, not raw angle
                // brackets; the lazy group takes the text up to the first closing tag.
                var serialRegex = new Regex("&lt;SerialNumber&gt;(.*?)&lt;/SerialNumber&gt;");
                // Without a match, Groups[1] is an unmatched group whose text is empty, so the
                // result is an empty string.
                serial = serialRegex.Match(shellConfigContent)
                    .Groups[1].ToString();
            }
            catch (System.Exception)
            {
                // Any exception, such as one for null content, yields an empty serial.
                return string.Empty;
            }

            return serial;
        }
    }
}
