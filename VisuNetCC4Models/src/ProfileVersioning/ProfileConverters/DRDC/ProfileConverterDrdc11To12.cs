namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.DRDC;

/// <summary>
/// Steps DRDC profiles between 1.1 and 1.2. 1.2 adds the port, the network presets and performance
/// flags, compression, reconnect attempts, admin session, block close, colour depth, key
/// combinations, audio, redirections and authentication, and drops ConnectionBarPinned.
/// </summary>
internal class ProfileConverterDrdc11To12 : ProfileConverter11To12Base
{
    // The values are what the 1.2 editor writes for a missing element: no setting has a default,
    // so each takes its type's plain default. NetworkConnectionType and ColorDepth have no member
    // for 0, so they are written as "0", as the editor writes them.
    public ProfileConverterDrdc11To12()
        : base(
            new[] { "ConnectionBarPinned" },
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
            ("EnableCredSspSupport", "false"))
    {
    }
}
