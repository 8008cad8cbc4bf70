/*
 * View model for version 10 of the DRDC profile dialog. It declares the server, credential,
 * display and connection-bar settings as XmlSetting-tagged properties and fills them through the
 * base class's Load as soon as it is constructed.
 */
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.Resources.LanroLin5.DRDC;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.DRDC.v10
{
    public class EditDrdcProfileViewModel10 : EditProfileBaseViewModel
    {
        [XmlSetting]
        public virtual string RemoteServer { get; set; }

        [XmlSetting]
        public virtual string UserName { get; set; }

        [XmlSetting(XmlSettingsOptions.Encrypted)]
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Unlike the properties around it, this has no XmlSetting attribute, so it is outside
        /// whatever the base class does with tagged settings.
        /// </summary>
        public virtual bool UserPasswordChanged { get; set; }

        [XmlSetting]
        public virtual bool LifenessCheckEnabled { get; set; }

		/// <summary>
		/// Optional with an empty-string second argument, where the other settings use the plain
		/// attribute.
		/// </summary>
		[XmlSetting(XmlSettingsOptions.Optional, "")]
		public virtual string DisplayScreenDeviceName { get; set; }

		[XmlSetting]
        public virtual bool EnableSmartSizing { get; set; }

        [XmlSetting]
        public virtual bool EnableAutoReconnect { get; set; }

        [XmlSetting]
        public virtual bool DisplayConnectionBar { get; set; }

        [XmlSetting]
        public virtual bool ConnectionBarPinned { get; set; }

        [XmlSetting]
        public virtual bool EnableMultiMonitor { get; set; }

        /// <summary>
        /// Marked Optional but, unlike DisplayScreenDeviceName, given no second argument.
        /// </summary>
        [XmlSetting(XmlSettingsOptions.Optional)]
        public virtual bool Fullscreen { get; set; }

		[XmlSetting]
		public virtual int DesktopWidth { get; set; }

		[XmlSetting]
		public virtual int DesktopHeight { get; set; }

        public EditDrdcProfileViewModel10(ProfileItem profile, XmlRMDevice device) : base(profile, device)
		{
            Load();
        }
    }
}
