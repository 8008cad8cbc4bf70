/*
 * Wraps a referenced device for the clone wizard and exposes its identity, addresses, shell
 * version and serial from the device's offline and online data. Each value is read through
 * null-conditional chains, so a missing link yields null instead of an exception. The three stored
 * passwords are kept as Base64 text of AES-encrypted bytes: getters decode and decrypt, and
 * setters encrypt and encode. The factory reset password is held locally, starts as a placeholder,
 * and drives a derived validation flag that is refreshed on each accepted change.
 */
using System;
using System.Linq;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Wizards.CloneDevice.Model
{
    [Serializable]
    public class CloneDeviceItem : RMDeviceManagementItem
    {
        public CloneDeviceItem(XmlRMDevice referencedDevice) : base(referencedDevice)
        {

        }

        /// <summary>
        /// Initial value of factoryResetPassword; its 10 characters pass the length check, so a
        /// fresh item reports no error.
        /// </summary>
        public const string PLACE_HOLDER = "(XXXXXXXX)";

        /// <summary>
        /// The device's identity as its settings give it; null where the settings have none.
        /// </summary>
        public string Description => ReferencedDevice?.OfflineData?.ShellInformationData?.ComputerDescription;

        /// <summary>
        /// ElementAtOrDefault gives null when there is no first adapter, so FirstIp is then null;
        /// SecondIp works the same way for the second adapter.
        /// </summary>
        public string FirstIp => ReferencedDevice?.OfflineData?.ShellInformationData?.NetworkAdapterInfo?.ElementAtOrDefault(0)?.IpAddress;

        public string SecondIp => ReferencedDevice?.OfflineData?.ShellInformationData?.NetworkAdapterInfo?.ElementAtOrDefault(1)?.IpAddress;

        public string ShellVersion => ReferencedDevice?.OfflineData?.ShellInformationData?.ShellVersion;

        /// <summary>
        /// The serial number the device reports now, or the one of its settings while it has not
        /// reported.
        /// </summary>
        public string Serial => ReferencedDevice?.OnlineData?.DeviceOnlineData?.SerialNumber ?? ReferencedDevice?.OfflineData?.ShellInformationData?.SerialNumber;

        /// <summary>
        /// Getter Base64-decodes the stored text and AES-decrypts it, returning null when no
        /// password is stored.
        /// </summary>
        public string? AdministratorPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.AdministratorPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        System.Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.AdministratorPassword
                        )
                    );
                }
                else
                {
                    return null;
                }
            }
            // Writes only when ShellInformationData exists, otherwise the assignment is dropped
            // silently.
            set
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData != null)
                {
                    ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.AdministratorPassword =
                        System.Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        /// <summary>
        /// Same Base64 and AES round-trip as AdministratorPassword, applied to the engineer
        /// password in SecuritySettings.
        /// </summary>
        public string? EngineerPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.EngineerPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        System.Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.EngineerPassword
                        )
                    );
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData != null)
                {
                    ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.EngineerPassword =
                        System.Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        /// <summary>
        /// Same round-trip as the other passwords, but stored directly on ShellInformationData, not
        /// in SecuritySettings.
        /// </summary>
        public string? DesktopSharingPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.DesktopSharingPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        System.Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.DesktopSharingPassword
                        )
                    );
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData != null)
                {
                    ReferencedDevice.OfflineData.ShellInformationData.DesktopSharingPassword =
                        System.Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        /// <summary>
        /// Kept only on this item, not in the referenced device's data.
        /// </summary>
        private string? factoryResetPassword = PLACE_HOLDER;
        public string? FactoryResetPassword
        {
            get
            {
                return factoryResetPassword;
            }
            // Null assignments are ignored, so the field keeps its previous value. After a change,
            // FactoryResetPasswordHasError is raised as changed because it is derived from this
            // value.
            set
            {
                if (value != null)
                {
                    SetProperty(ref factoryResetPassword, value);
                    RaisePropertiesChanged(nameof(FactoryResetPasswordHasError));
                }
            }
        }

        /// <summary>
        /// True when the password is null, empty or shorter than 6 characters. For example, "abc"
        /// (3) gives true, "abcdef" (6) gives false, and the placeholder (10) gives false.
        /// </summary>
        public bool FactoryResetPasswordHasError
        {
            get
            {
                if (!string.IsNullOrEmpty(FactoryResetPassword))
                {
                    if (FactoryResetPassword.Length < 6)
                    {
                        return true;
                    }
                }
                else {
                    return true;
                }
                return false;
            }
        }

    }
}
