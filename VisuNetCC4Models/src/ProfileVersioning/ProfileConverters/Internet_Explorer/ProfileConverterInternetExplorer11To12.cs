namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Internet_Explorer;

/// <summary>
/// Steps Internet Explorer profiles between 1.1 and 1.2, which replaces ConnectionBarPinned with
/// BlockClose.
/// </summary>
internal class ProfileConverterInternetExplorer11To12 : ProfileConverter11To12Base
{
    public ProfileConverterInternetExplorer11To12()
        : base(new[] { "ConnectionBarPinned" }, ("BlockClose", "false"))
    {
    }
}
