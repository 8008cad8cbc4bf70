using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Chrome;

/// <summary>
/// Steps Chrome profiles between 1.3 and 2.0. The 1.2 editor serves both versions, so only the
/// version moves.
/// </summary>
internal class ProfileConverterChrome13To20 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterChrome13To20() : base(new Version(1, 3), new Version(2, 0))
    {
    }
}
