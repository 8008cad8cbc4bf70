using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.3 and 2.0. The 1.3 editor serves both versions, so only
/// the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay13To20 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterCloneDisplay13To20() : base(new Version(1, 3), new Version(2, 0))
    {
    }
}
