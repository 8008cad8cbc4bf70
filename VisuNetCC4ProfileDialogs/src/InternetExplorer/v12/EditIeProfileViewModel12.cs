/*
 * View model for version 12 of the browser profile dialog. It holds URL, display and
 * connection-bar settings tagged with XmlSetting, loaded through the base class in the
 * constructor.
 */
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.InternetExplorer.v12
{
    public class EditIeProfileViewModel12 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public string Url { get; set; }

        [XmlSetting]
        public bool ShowUrl { get; set; }

        [XmlSetting]
        public bool DisplayConnectionBar { get; set; }

		[XmlSetting]
		public bool BlockClose { get; set; }

        [XmlSetting]
        public bool ShowScriptErrors { get; set; }

        [XmlSetting]
        public bool ShowContextMenu { get; set; }

		[XmlSetting(XmlSettingsOptions.Optional, "")]
		public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        public EditIeProfileViewModel12(ProfileItem profile, XmlRMDevice device) : base(profile, device)
		{
            Load();
            // Runs after Load, so whatever state MarkClean resets reflects the values just loaded
            // rather than the state before loading.
            MarkClean();
        }
    }
}
