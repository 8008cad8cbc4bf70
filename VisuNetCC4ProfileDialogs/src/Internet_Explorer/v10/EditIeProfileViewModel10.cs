/*
 * View model for version 10 of the browser profile dialog. Unlike versions 12 and 20, it has
 * ConnectionBarPinned instead of BlockClose. The constructor loads the tagged settings and then
 * calls MarkClean.
 */
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.Internet_Explorer.v10
{
    public class EditIeProfileViewModel10 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public string Url { get; set; }

        [XmlSetting]
        public bool ShowUrl { get; set; }

        [XmlSetting]
        public bool DisplayConnectionBar { get; set; }

        /// <summary>
        /// Default: false
        /// </summary>
        [XmlSetting]
        public bool ConnectionBarPinned { get; set; }

        [XmlSetting]
        public bool ShowScriptErrors { get; set; }

        [XmlSetting]
        public bool ShowContextMenu { get; set; }

		[XmlSetting(XmlSettingsOptions.Optional, "")]
		public virtual string DisplayScreenDeviceName { get; set; }

		[XmlSetting]
		public virtual bool EnableMultiMonitor { get; set; }

        public EditIeProfileViewModel10(ProfileItem profile, XmlRMDevice device) : base(profile, device)
		{
            Load();
            // Must come after Load, so that MarkClean's reset applies to the state Load produced.
            MarkClean();
        }
    }
}
