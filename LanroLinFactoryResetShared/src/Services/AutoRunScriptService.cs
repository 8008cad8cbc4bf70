/*
 * Loads, saves and deletes the auto-run script, an XML file on the drive whose volume label is the
 * recovery label. Loading first checks the file's signature through AutoRunSignatureService, then
 * deserializes the XML and validates its fields. Saving validates, writes the XML, then writes a
 * fresh signature over the written bytes. The script path is resolved on every call, so each
 * operation looks up the recovery drive again. Deserialization and serialization failures are
 * wrapped in the service's own exception types, with the original exception kept as the inner
 * exception.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LanroLin.FactoryReset.Shared.Exceptions;
using LanroLin.FactoryReset.Shared.Helper;
using LanroLin.FactoryReset.Shared.Models.AutoRunScript;

namespace LanroLin.FactoryReset.Shared.Services
{
    /// <summary>
    /// Provides methods to manage the AutoRunScript.
    /// </summary>
    public class AutoRunScriptService
    {
        /// <summary>
        /// Loads the AutoRunScript and verifies it.
        /// </summary>
        /// <returns>The AutoRunScript.</returns>
        /// <exception cref="AutoRunScriptVerificationException"/>
        public static AutoRunScript LoadAutoRunScript()
        {
            string autoRunScriptFilePath = GetAutoRunScriptFilePath();

            // The signature check deserializes the file itself to read its Version, so a malformed
            // file already fails here, before any of its data is used.
            if (!AutoRunSignatureService.VerifySignature(autoRunScriptFilePath))
            {
                throw new AutoRunScriptServiceSignatureException("The signature of the AutoRunScript is not valid.");
            }

            // VerifySignature does not hand back the object it parsed, so the file is deserialized
            // a second time here.
            AutoRunScript autoRunScript = DeserializeAutoRunScript(autoRunScriptFilePath);
            VerifyData(autoRunScript);
            return autoRunScript;
        }

        /// <summary>
        /// Saves the AutoRunScript.
        /// </summary>
        /// <param name="autoRunScript">The AutoRunScript.</param>
        public static void SaveAutoRunScript(AutoRunScript autoRunScript)
        {
            string autoRunScriptFilePath = GetAutoRunScriptFilePath();
            // Validation runs before anything is written, so an invalid script leaves the existing
            // file and signature untouched.
            VerifyData(autoRunScript);
            SerializeAutoRunScript(autoRunScriptFilePath, autoRunScript);
            // The signature hashes the file as written, so it must follow serialization; signing
            // earlier would cover the old content and the next load would fail. The script's own
            // Version picks the signing scheme.
            AutoRunSignatureService.CreateSignature(autoRunScriptFilePath, autoRunScript.Version);
        }

        /// <summary>
        /// Deletes the AutoRunScript.
        /// </summary>
        public static void DeleteAutoRunScript()
        {
            if (IsAutoRunScriptAvailable())
            {
                string autoRunScriptFilePath = GetAutoRunScriptFilePath();

                // The signature file sits next to the script and is removed together with it.
                AutoRunSignatureService.DeleteSignature(autoRunScriptFilePath);
                File.Delete(autoRunScriptFilePath);
            }
        }

        /// <summary>
        /// Checks if the AutoRunScript is available.
        /// </summary>
        /// <returns>The availability of the AutoRunScript.</returns>
        public static bool IsAutoRunScriptAvailable()
        {
            return File.Exists(GetAutoRunScriptFilePath());
        }

        /// <summary>
        /// Verifies the AutoRunScript.
        /// </summary>
        private static void VerifyData(AutoRunScript autoRunScriptToVerify)
        {
            // Checks run in order and the first failure throws, so the message names only the
            // first problem found.
            if(!IsCompatible(autoRunScriptToVerify))
            {
                throw new AutoRunScriptVerificationException("AutoRunScript is not compatible with this Factory Reset Version. " +
                                                             "AutoRunScriptVersion: " + autoRunScriptToVerify.Version + " " +
                                                             "Compatible Version: " + FactoryResetSharedConstants.AUTO_RUN_SCRIPT_VERSION + " ");
            }

            if (autoRunScriptToVerify.AutoRunType == AutoRunType.Unknown)
            {
                throw new AutoRunScriptVerificationException("AutoRunType is unknown.");
            }

            if (string.IsNullOrWhiteSpace(autoRunScriptToVerify.ImageFilePath))
            {
                throw new AutoRunScriptVerificationException("Image path is not valid.");
            }
            if (autoRunScriptToVerify.NetworkInterfaceDatas.Length == 0)
            {
                throw new AutoRunScriptVerificationException("No network interface data set.");
            }
            // All three share settings must be non-blank; a password made only of spaces counts as
            // missing.
            if (string.IsNullOrWhiteSpace(autoRunScriptToVerify.NetworkShareParameters.Path) ||
                string.IsNullOrWhiteSpace(autoRunScriptToVerify.NetworkShareParameters.Username) ||
                string.IsNullOrWhiteSpace(autoRunScriptToVerify.NetworkShareParameters.Password))
            {
                throw new AutoRunScriptVerificationException("The network path datas are not valid.");
            }
        }

        private static bool IsCompatible(AutoRunScript autoRunScriptToVerify)
        {
            // A Version string that does not parse, such as "abc", is treated as incompatible
            // instead of throwing.
            if(!Version.TryParse(autoRunScriptToVerify.Version, out Version autoRunVersionToVerify))
            {
                // Cannot parse AutoRunScriptVersion.
                return false;
            }

            // Only newer scripts are rejected: against the supported 1.1.0, a script at 1.0.0
            // passes and one at 1.2.0 fails. "1.1" parses with an undefined build, compares lower
            // than 1.1.0 and so also passes.
            if(autoRunVersionToVerify > Version.Parse(FactoryResetSharedConstants.AUTO_RUN_SCRIPT_VERSION))
            {
                // AutoRunScriptVersion is higher than supported.
                return false;
            }

            return true;
        }

        private static System.IO.DriveInfo GetWindowsDriveInfo()
        {
            return DriveInfoHelper.GetDriveByVolumeLabel(FactoryResetSharedConstants.WINDOWS_VOLUME_LABEL);
        }

        public static string GetAutoRunScriptFilePath()
        {
            // The result depends on which drive currently carries the recovery volume label.
            return Path.Combine(GetRecoveryDriveInfo().Name, FactoryResetSharedConstants.AUTO_RUN_SCRIPT_FOLDER, FactoryResetSharedConstants.AUTO_RUN_SCRIPT_FILENAME);
        }

        private static System.IO.DriveInfo GetRecoveryDriveInfo()
        {
            return DriveInfoHelper.GetDriveByVolumeLabel(FactoryResetSharedConstants.RECOVERY_VOLUME_LABEL);
        }

        public static AutoRunScript DeserializeAutoRunScript(string filePath)
        {
            AutoRunScript autoRunScript = null;

            // Any failure, including a missing file or malformed XML, surfaces as
            // AutoRunScriptDeserializeException with the cause kept as the inner exception.
            try
            {
                using (XmlReader xmlReader = XmlReader.Create(filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(AutoRunScript));
                    autoRunScript = ((AutoRunScript)serializer.Deserialize(xmlReader));
                }
            }
            catch (Exception ex)
            {
                throw new AutoRunScriptDeserializeException("Could not deserialize the AutoRunScript.", ex);
            }

            if (autoRunScript == null)
            {
                throw new AutoRunScriptDeserializeException("Could not deserialize the AutoRunScript. AutoRunScipt is null");
            }

            return autoRunScript;
        }

        public static void SerializeAutoRunScript(string filePath, AutoRunScript autoRunScript)
        {
            try
            {
                // Indentation keeps the file readable; the bytes written here are what the
                // signature later hashes, so changing these settings changes the signature of the
                // same script.
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true
                };

                // XmlWriter.Create overwrites an existing file at this path.
                using (XmlWriter xmlWriter = XmlWriter.Create(filePath, settings))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(AutoRunScript));
                    serializer.Serialize(xmlWriter, autoRunScript);
                }
            }
            catch (Exception ex)
            {
                throw new AutoRunScriptSerializeException("Could not serialize the AutoRunScript.", ex);
            }
        }
    }
}
