using System;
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
        /// This is the starting value of FactoryResetPassword. Its 10 characters pass the
        /// 6-character minimum, so a new item shows no error.
        /// </summary>
        public const string PLACE_HOLDER = "(XXXXXXXX)";

        /// <summary>
        /// The device stores this password as Base64 of AES-encrypted bytes. The getter decrypts it
        /// and returns null if any link in the chain is null.
        /// </summary>
        public string? AdministratorPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.AdministratorPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.AdministratorPassword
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
                // If ShellInformationData is null, the assignment is silently dropped.
                if (ReferencedDevice?.OfflineData?.ShellInformationData != null)
                {
                    ReferencedDevice.OfflineData.ShellInformationData.SecuritySettings.AdministratorPassword =
                        Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        public string? EngineerPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.EngineerPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.SecuritySettings?.EngineerPassword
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
                        Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        /// <summary>
        /// This uses the same encrypted Base64 scheme, but the value sits directly on
        /// ShellInformationData rather than on SecuritySettings.
        /// </summary>
        public string? DesktopSharingPassword
        {
            get
            {
                if (ReferencedDevice?.OfflineData?.ShellInformationData?.DesktopSharingPassword != null)
                {
                    return Shared.Helper.AesEncryption.DecryptStringFromBytes(
                        Convert.FromBase64String(ReferencedDevice?.OfflineData?.ShellInformationData?.DesktopSharingPassword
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
                        Convert.ToBase64String(
                        Shared.Helper.AesEncryption.EncryptStringToBytes(value));
                }
            }
        }

        /// <summary>
        /// This value lives only on this item and is not written to the referenced device.
        /// </summary>
        private string? factoryResetPassword = PLACE_HOLDER;
        public string? FactoryResetPassword
        {
            get
            {
                return factoryResetPassword;
            }
            set
            {
                // Assigning null is ignored, so the previous value stays. An empty string is
                // accepted and then reported as an error.
                if (value != null)
                {
                    SetProperty(ref factoryResetPassword, value);
                    // FactoryResetPasswordHasError is derived from this value, so bindings to it
                    // must be notified as well.
                    RaisePropertiesChanged(nameof(FactoryResetPasswordHasError));
                }
            }
        }

        /// <summary>
        /// This is true when the password is empty or shorter than 6 characters. For example,
        /// "12345" is an error and "123456" is not.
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
