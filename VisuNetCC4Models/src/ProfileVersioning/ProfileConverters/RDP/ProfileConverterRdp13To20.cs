using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 1.3 and 2.0. The 1.2 editor serves both versions, so only the version
/// moves.
/// </summary>
internal class ProfileConverterRdp13To20 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterRdp13To20() : base(new Version(1, 3), new Version(2, 0))
    {
    }
}
