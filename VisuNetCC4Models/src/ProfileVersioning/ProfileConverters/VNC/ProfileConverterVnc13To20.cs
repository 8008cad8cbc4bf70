using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC;

/// <summary>
/// Steps VNC profiles between 1.3 and 2.0. No VNC editor is newer than the 1.3 one, so no setting
/// differs and only the version moves.
/// </summary>
internal class ProfileConverterVnc13To20 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterVnc13To20() : base(new Version(1, 3), new Version(2, 0))
    {
    }
}
