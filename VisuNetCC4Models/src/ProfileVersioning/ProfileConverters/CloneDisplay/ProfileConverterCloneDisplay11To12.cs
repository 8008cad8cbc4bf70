using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.1 and 1.2. No setting differs, so only the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay11To12 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterCloneDisplay11To12() : base(new Version(1, 1), new Version(1, 2))
    {
    }
}
