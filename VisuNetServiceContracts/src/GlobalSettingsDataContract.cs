/*
 * Global device settings sent over WCF, grouped by the protocol revision that added each member.
 * Obsolete members remain data members, so they are still exchanged with peers. Members without an
 * Order are serialized first, in alphabetical order, followed by the nullable members with Order
 * 16 to 19.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class GlobalSettingsDataContract : IExtensibleDataObject
    {
        #region Since Protocol Revision 0.0

        [DataMember]
        public bool EnablePowerButtonRestart { get; set; }

        [DataMember]
        public bool EnablePowerButtonShutdown { get; set; }

        [DataMember]
        public bool EnablePowerButtonPowerOffDisplay { get; set; }

        [DataMember]
        public bool OskOpenAtStartup { get; set; }

        /// <summary>
        /// Still serialized. The Obsolete attribute only raises compiler warnings where it is used.
        /// </summary>
        [DataMember]
        [Obsolete("Obsolete since Protocol Revision 1.1")]
        public TouchTypeEnum SelectedTouchScreen { get; set; }
        #endregion

        #region Since Protocol Revision 1.1

        #region Old
        [DataMember]
        [Obsolete("Obsolete since Protocol Revision 1.2")]
        public bool EnableLoggingSettings { get; set; }
        #endregion

        #region Previs settings
        [DataMember]
        public double PrevisTimeoutMinutes { get; set; }

        [DataMember]
        public uint PrevisContrast { get; set; }

        [DataMember]
        public string PrevisPinHash { get; set; }

        [DataMember]
        public bool PrevisEnableAtStart { get; set; }


        #endregion

        [DataMember]
        public string SelectedTouchScreenView { get; set; }

        [DataMember]
        public TouchTypeInformation[] AvailableTouchTypes { get; set; }

        #endregion

        #region Since Protocol Revision 2.0

        #region Old
        [DataMember]
        [Obsolete("Obsolete since Protocol Revision 2.0")]
        public bool ShowVolumnMixer { get; set; }
        #endregion

        [DataMember]
        public bool OskButtonOpenAtStartup { get; set; }

        #region KeyboardFilter
        /// <summary>
        /// DataContractSerializer runs no constructor or initializer, so a received message that
        /// lacks this member leaves it false, not true. Only objects created with new start at
        /// true.
        /// </summary>
        [DataMember]
        public bool KeyboardFilterEnabled { get; set; } = true;

        /// <summary>
        /// Nullable, so null can mean the sender gave no value, which is distinct from false. Order
        /// puts these after every member without one.
        /// </summary>
        [DataMember(Order = 16)]
        public bool? HideIpAddressFromAboutTile { get; set; }

        [DataMember(Order = 17)]
        public bool? HideSystemToolsFromOperator { get; set; }

        [DataMember(Order = 18)]
        public bool? HideWedgeAppFromOperator { get; set; }

        [DataMember(Order = 19)]
        public bool? UseTabTipAsOsk { get; set; }
        #endregion
        #endregion

        /// <summary>
        /// Holds unknown members from newer peers for the round trip.
        /// </summary>
        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
