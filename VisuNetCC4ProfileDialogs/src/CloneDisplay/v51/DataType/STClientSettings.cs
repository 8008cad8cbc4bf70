/*
 * Holds the secure-tunnel settings that the v51 view model serializes as one XML element and edits
 * by reference.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum;
using VisuNetCC4.ProfileDialogs.Common;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51.DataType
{
    public class STClientSettings
    {
        /// <summary>
        /// Defaults to true, but the view model's loader sets it false when the profile lacks this
        /// element.
        /// </summary>
        public bool SecureTunnelEnable = true;

        public string SecureTunnelRemoteServer = String.Empty;

        public int SecureTunnelRemotePort = 22314;

        public int SecureTunnelLocalPort = 23314;

        public int SecureTunnelLocalPortRange = 500;

        public bool SecureTunnelCertificateAllowDefault = true;

        public bool SecureTunnelCertificateIgnoreNameMismatch = false;

        public bool SecureTunnelCertificateIgnoreChainError = false;

        /// <summary>
        /// Shallow copy; all fields are values or strings.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
