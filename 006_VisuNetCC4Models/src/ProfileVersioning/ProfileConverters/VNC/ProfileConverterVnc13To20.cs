namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC;

/// <summary>
/// Steps VNC profiles between 1.3 and 2.0. No VNC editor is newer than the 1.3 one, so no setting
/// differs and only the version moves.
/// </summary>
internal class ProfileConverterVnc13To20 : ProfileConverter13To20Base
{
}
