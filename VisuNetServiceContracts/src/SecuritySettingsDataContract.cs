/*
 * Security settings sent over WCF: firewall and USB drive switches, administrator and engineer
 * passwords, factory reset salt and password, and per-role auto-logout switches with idle minutes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VisuNetServiceContracts
{
    /// <summary>
    /// Serializable also lets formatter-based serializers write the properties' backing fields, in
    /// addition to the data contract path.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SecuritySettingsDataContract : IExtensibleDataObject
    {
        [DataMember]
        public bool IsFirewallEnabled { get; set; }

        [DataMember]
        public bool AreUsbDrivesEnabled { get; set; }

        [DataMember]
        public string AdministratorPassword { get; set; }

        [DataMember]
        public string EngineerPassword { get; set; }

        [DataMember]
        public string FactoryResetSalt { get; set; }

        [DataMember]
        public string FactoryResetPassword { get; set; }

        [DataMember]
        public bool IsAutoLogoutAdministratorEnabled { get; set; }

        [DataMember]
        public bool IsAutoLogoutEngineerEnabled { get; set; }

        /// <summary>
        /// Plain ints, so zero or negative minutes are not rejected here.
        /// </summary>
        [DataMember]
        public int AutoLogoutAdministratorIdleMinutes { get; set; }

        [DataMember]
        public int AutoLogoutEngineerIdleMinutes { get; set; }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
