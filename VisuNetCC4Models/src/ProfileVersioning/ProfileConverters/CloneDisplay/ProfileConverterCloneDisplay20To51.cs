using System;
using System.Xml.Linq;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 2.0 and 5.1, which adds the secure-tunnel block
/// STClientSettings.
/// </summary>
internal class ProfileConverterCloneDisplay20To51 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(2, 0); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(5, 1); }
    }

    public override ProfileInformation Upgrade(ProfileInformation profileInformation)
    {
        // Written as the 5.1 editor writes a missing block: the class defaults with the tunnel off.
        if (XElement.Element("STClientSettings") == null)
        {
            XElement.Add(new XElement("STClientSettings",
                new XElement("SecureTunnelEnable", false),
                new XElement("SecureTunnelRemoteServer", string.Empty),
                new XElement("SecureTunnelRemotePort", 22314),
                new XElement("SecureTunnelLocalPort", 23314),
                new XElement("SecureTunnelLocalPortRange", 500),
                new XElement("SecureTunnelCertificateAllowDefault", true),
                new XElement("SecureTunnelCertificateIgnoreNameMismatch", false),
                new XElement("SecureTunnelCertificateIgnoreChainError", false)));
        }

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        // 2.0 has no tunnel, so an enabled one is switched off the way the 5.1 editor does it: the
        // real host goes back into RemoteServer and the port back to 5900, instead of localhost.
        var stClientSettings = XElement.Element("STClientSettings");
        if ((bool?)stClientSettings?.Element("SecureTunnelEnable") == true)
        {
            var remoteServer = (string)stClientSettings.Element("SecureTunnelRemoteServer");
            SetXElement("RemoteServer", remoteServer ?? string.Empty);
            SetXElement("RemotePort", 5900);
        }

        RemoveXElement("STClientSettings");

        return profileInformation;
    }
}
