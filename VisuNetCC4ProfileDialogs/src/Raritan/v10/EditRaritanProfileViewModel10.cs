/*
 * Holds a Raritan connection profile's settings for the v10 dialog as XmlSetting auto-properties,
 * with no validation and no linked values; the lifeness check here is a plain flag. The
 * constructor loads the values and then calls MarkClean.
 */
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.Raritan.v10
{
    public class EditRaritanProfileViewModel10 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public string RemoteServer { get; set; }

        [XmlSetting]
        public bool LifenessCheckEnabled { get; set; }

        [XmlSetting]
        public bool AddAkc { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public bool DisplayConnectionBar { get; set; }

        [XmlSetting]
        public bool ConnectionBarPinned { get; set; }

        [XmlSetting]
        public bool EnableMultiMonitor { get; set; }

        [XmlSetting]
        public bool Fullscreen { get; set; }

        public EditRaritanProfileViewModel10(ProfileItem profile, XmlRMDevice device) 
            : base(profile, device)
        {
            Load();
            // Runs after Load, so the clean state it records already includes the loaded values.
            MarkClean();
        }
    }
}
