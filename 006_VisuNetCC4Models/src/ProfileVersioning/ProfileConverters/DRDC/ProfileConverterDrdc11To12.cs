using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.DRDC;

/// <summary>
/// Steps DRDC profiles between 1.1 and 1.2. 1.2 adds the port, the network presets and performance
/// flags, compression, reconnect attempts, admin session, block close, colour depth, key
/// combinations, audio, redirections and authentication, and drops ConnectionBarPinned.
/// </summary>
internal class ProfileConverterDrdc11To12 : ProfileConverterBase
{
    // The values are what the 1.2 editor writes for a missing element: no setting has a default,
    // so each takes its type's plain default. NetworkConnectionType and ColorDepth have no member
    // for 0, so they are written as "0", as the editor writes them.
    static readonly (string Name, string Value)[] AddedSettings =
    {
        ("RemotePort", "0"),
        ("NetworkConnectionType", "0"),
        ("DesktopBackgroundEnabled", "false"),
        ("FontSmoothingEnabled", "false"),
        ("DesktopCompositionEnabled", "false"),
        ("ShowWindowContentsWhileDraggingEnabled", "false"),
        ("MenuAndWindowAnimationEnabled", "false"),
        ("VisualStylesEnabled", "false"),
        ("EnableCompression", "false"),
        ("MaxReconnectAttempts", "0"),
        ("ConnectToAdministerServer", "false"),
        ("BlockClose", "false"),
        ("ColorDepth", "0"),
        ("ApplyWindowsKeyCombinations", "OnLocalComputer"),
        ("AudioMode", "Local"),
        ("RedirectPrinters", "false"),
        ("RedirectClipboard", "false"),
        ("RedirectSmartCards", "false"),
        ("RedirectPorts", "false"),
        ("RedirectPnpDevices", "false"),
        ("RedirectDrives", "false"),
        ("AuthenticationLevel", "NoConnect"),
        ("EnableCredSspSupport", "false")
    };

    public override Version ConvertsFromVersion
    {
        get { return new Version(1, 1); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(1, 2); }
    }

    public override ProfileInformation Upgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("ConnectionBarPinned");

        foreach (var (name, value) in AddedSettings)
        {
            AddMissingXElement(name, value);
        }

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        foreach (var (name, _) in AddedSettings)
        {
            RemoveXElement(name);
        }

        AddMissingXElement("ConnectionBarPinned", false);

        return profileInformation;
    }
}
