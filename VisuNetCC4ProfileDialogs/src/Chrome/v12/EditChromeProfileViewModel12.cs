using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.Chrome.v12
{
    /// <summary>
    /// Browser profile settings. They are those of the Internet Explorer 1.2 editor without its
    /// script-error setting. Each [XmlSetting] property maps to one entry in the profile XML.
    /// </summary>
    public class EditChromeProfileViewModel12 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public virtual string Url { get; set; }

        [XmlSetting]
        public virtual bool ShowUrl { get; set; }

        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        [XmlSetting]
        public virtual bool BlockClose { get; set; }

        [XmlSetting]
        public virtual bool ShowContextMenu { get; set; }

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        public EditChromeProfileViewModel12(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
            Load();
        }
    }
}
