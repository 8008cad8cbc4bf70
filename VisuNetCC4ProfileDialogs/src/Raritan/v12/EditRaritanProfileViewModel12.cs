/*
 * Holds a Raritan connection profile's settings for the v12 dialog as virtual auto-properties:
 * server, credentials, port fields, lifeness check, BlockClose and display options. No property
 * here has a custom setter or validation. The constructor calls Load and then MarkClean, in that
 * order.
 */
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.Raritan.v12
{
    public class EditRaritanProfileViewModel12 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        [XmlSetting]
        public virtual string UserName { get; set; }

        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// The only property here without XmlSetting; the UserPassword setting beside it is marked
        /// Encrypted.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        [XmlSetting]
        public virtual bool UsePortNumber { get; set; }

        [XmlSetting]
        public virtual string PortName { get; set; }

        [XmlSetting]
        public virtual int PortNumber { get; set; }

        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual bool Fullscreen { get; set; }

        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        public EditRaritanProfileViewModel12(ProfileItem profile, XmlRMDevice device) 
            : base(profile, device)
        {
            Load();
            // Placed after Load, so the clean state it records already reflects the loaded values.
            MarkClean();
        }
    }
}
