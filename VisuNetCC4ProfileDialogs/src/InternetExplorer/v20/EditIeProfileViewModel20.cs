/*
 * View model for version 20 of the browser profile dialog, with the same settings as version 12
 * declared in a different order. The constructor loads them and then calls MarkClean.
 */
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.InternetExplorer.v20
{
    public class EditIeProfileViewModel20 : EditProfileBaseViewModel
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

        [XmlSetting(XmlSettingsOptions.Optional, "")]
        public virtual string DisplayScreenDeviceName { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        [XmlSetting]
        public bool ShowContextMenu { get; set; }

        public EditIeProfileViewModel20(ProfileItem profile, XmlRMDevice device) : base(profile, device)
		{
          Load();
          // MarkClean follows Load, so its reset applies to the values that loading has just
          // assigned.
          MarkClean();
		}
    }
}
