/*
 * Holds editable copies of one profile's connection values for one device, taken from the
 * profile's SettingsXml and written back into it. The constructor parses that XML once and copies
 * RemoteServer, RemotePort and UserName from the child elements of the same names. Edits change
 * only these fields until ApplySettings puts each value into its existing element and serializes
 * the whole tree back. Instances are made only through the two Create overloads.
 */
using System.Xml.Linq;
using DevExpress.Mvvm;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Helper;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Model
{
    /// <summary>
    /// The connection values of one profile on one device, as the clone's edit page changes them
    /// per target: server, port, user name and password, each only where the profile's settings
    /// have it (the settings elements the profile editors write).
    /// </summary>
    public class CloneDeviceProfileItem : BindableBase
    {
        private readonly ProfileInformation profile;
        /// <summary>
        /// This parsed tree is the one ApplySettings edits and serializes, so any other elements in
        /// the settings are written back unchanged.
        /// </summary>
        private readonly XElement settings;
        private string remoteServer;
        private int remotePort;
        private string userName;
        /// <summary>
        /// The constructor never reads this from the XML, so the field stays empty until the edit
        /// page sets it.
        /// </summary>
        private string userPassword = string.Empty;

        private CloneDeviceProfileItem(ProfileInformation profile, XmlRMDevice device)
        {
            this.profile = profile;
            this.Device = device;
            // A blank or whitespace SettingsXml leaves settings null: the values stay null or 0,
            // every Has flag is false and ApplySettings returns at once. Invalid XML makes Parse
            // throw out of Create.
            this.settings = string.IsNullOrWhiteSpace(profile.SettingsXml) ? null : XElement.Parse(profile.SettingsXml);
            this.remoteServer = this.settings?.Element(nameof(this.RemoteServer))?.Value;
            // TryParse sets 0 when the element is missing or not a number, so "abc" becomes 0, and
            // ApplySettings then writes "0" back.
            int.TryParse(this.settings?.Element(nameof(this.RemotePort))?.Value, out this.remotePort);
            this.userName = this.settings?.Element(nameof(this.UserName))?.Value;
        }

        public XmlRMDevice Device { get; }

        public string DeviceName => this.Device.HostName;

        public string ProfileName => this.profile.Name;

        /// <summary>
        /// The Has flags query the tree on each call; ApplySettings writes only where they are
        /// true, so it never adds an element.
        /// </summary>
        public bool HasRemoteServer => this.settings?.Element(nameof(this.RemoteServer)) != null;

        public bool HasPort => this.settings?.Element(nameof(this.RemotePort)) != null;

        public bool HasUserName => this.settings?.Element(nameof(this.UserName)) != null;

        public bool HasPassword => this.settings?.Element(nameof(this.UserPassword)) != null;

        public string RemoteServer
        {
            get => this.remoteServer;
            set => this.SetProperty(ref this.remoteServer, value);
        }

        public int RemotePort
        {
            get => this.remotePort;
            set => this.SetProperty(ref this.remotePort, value);
        }

        public string UserName
        {
            get => this.userName;
            set => this.SetProperty(ref this.userName, value);
        }

        /// <summary>
        /// Starts blank, which keeps the stored password; a password entered here replaces it.
        /// </summary>
        public string UserPassword
        {
            get => this.userPassword;
            set => this.SetProperty(ref this.userPassword, value);
        }

        public static CloneDeviceProfileItem Create(ProfileInformation profile, XmlRMDevice device)
        {
            return new CloneDeviceProfileItem(profile, device);
        }

        /// <summary>
        /// Hands the item's ReferencedProfile to the constructor, so ApplySettings writes into that
        /// profile's SettingsXml.
        /// </summary>
        public static CloneDeviceProfileItem Create(ProfileItem profile, XmlRMDevice device)
        {
            return new CloneDeviceProfileItem(profile.ReferencedProfile, device);
        }

        /// <summary>
        /// Writes the values back into the profile's settings; the password encrypted as the profile
        /// editors store it.
        /// </summary>
        public void ApplySettings()
        {
            if (this.settings == null)
            {
                return;
            }

            if (this.HasRemoteServer)
            {
                // A null value is written as an empty string, so the element stays and
                // HasRemoteServer stays true.
                this.settings.Element(nameof(this.RemoteServer)).Value = this.RemoteServer ?? string.Empty;
            }

            if (this.HasPort)
            {
                this.settings.Element(nameof(this.RemotePort)).Value = this.RemotePort.ToString();
            }

            if (this.HasUserName)
            {
                this.settings.Element(nameof(this.UserName)).Value = this.UserName ?? string.Empty;
            }

            // A password made only of whitespace counts as blank too, so it leaves the stored
            // value as it is.
            if (this.HasPassword && !string.IsNullOrWhiteSpace(this.UserPassword))
            {
                this.settings.Element(nameof(this.UserPassword)).Value = System.Convert.ToBase64String(AesEncryption.EncryptStringToBytes(this.UserPassword));
            }

            // XElement.ToString indents its output, so the stored text can differ in whitespace
            // from the text that was parsed.
            this.profile.SettingsXml = this.settings.ToString();
        }
    }
}
