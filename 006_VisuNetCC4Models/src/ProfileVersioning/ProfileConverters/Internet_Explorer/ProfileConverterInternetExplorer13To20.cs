namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Internet_Explorer;

/// <summary>
/// Steps Internet Explorer profiles between 1.3 and 2.0. The 1.2 and 2.0 editors have the same
/// settings, so only the version moves.
/// </summary>
internal class ProfileConverterInternetExplorer13To20 : ProfileConverter13To20Base
{
}
