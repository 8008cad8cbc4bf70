using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.1 and 1.2. Neither the 1.0 nor the 1.2 editor is in this
/// code, so no setting is known to differ and only the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay11To12 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterCloneDisplay11To12() : base(new Version(1, 1), new Version(1, 2))
    {
    }
}
