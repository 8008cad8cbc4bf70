using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.2 and 1.3. No setting differs, so only the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay12To13 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterCloneDisplay12To13() : base(new Version(1, 2), new Version(1, 3))
    {
    }
}
