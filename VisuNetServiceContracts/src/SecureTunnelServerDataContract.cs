/*
 * Secure tunnel server settings sent over WCF: an enable flag, remote and local ports, certificate
 * path, store, location, thumbprint and default path, plus a list of certificates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    [DataContract]
    public class SecureTunnelServerDataContract : ICloneable, IExtensibleDataObject
    {
        [DataMember]
        public bool SecureTunnelServiceEnabled { get; set; }

        [DataMember]
        public int RemotePort { get; set; }

        [DataMember]
        public int LocalPort { get; set; }

        [DataMember]
        public string CertificatePath { get; set; }

        /// <summary>
        /// Store name and location are sent as plain ints, not as enum members.
        /// </summary>
        [DataMember]
        public int CertificateStoreName { get; set; }

        [DataMember]
        public int CertificateStoreLocation { get; set; }

        [DataMember]
        public string CertificateThumbprint { get; set; }

        [DataMember]
        public string DefaultCertificatePath { get; set; }

        [DataMember]
        public List<CertificateListItem> CertificateList { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow. The copy shares the same CertificateList and ExtensionData
        /// instances, so adding to or removing from the list through either object affects both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        [XmlIgnore]
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
