using System;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Internet_Explorer;

/// <summary>
/// Steps Internet Explorer profiles between 1.3 and 2.0. The 1.2 and 2.0 editors have the same
/// settings, so only the version moves.
/// </summary>
internal class ProfileConverterInternetExplorer13To20 : ProfileConverterVersionOnlyBase
{
    public ProfileConverterInternetExplorer13To20() : base(new Version(1, 3), new Version(2, 0))
    {
    }
}
