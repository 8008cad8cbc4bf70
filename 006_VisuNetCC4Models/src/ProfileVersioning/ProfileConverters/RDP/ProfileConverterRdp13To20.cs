namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 1.3 and 2.0. The 1.2 editor serves both versions, so only the version
/// moves.
/// </summary>
internal class ProfileConverterRdp13To20 : ProfileConverter13To20Base
{
}
