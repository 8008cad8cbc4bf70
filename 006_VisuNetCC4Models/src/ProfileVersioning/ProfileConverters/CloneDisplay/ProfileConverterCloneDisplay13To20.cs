namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.CloneDisplay;

/// <summary>
/// Steps clone-display profiles between 1.3 and 2.0. The 1.3 editor serves both versions, so only
/// the version moves.
/// </summary>
internal class ProfileConverterCloneDisplay13To20 : ProfileConverter13To20Base
{
}
