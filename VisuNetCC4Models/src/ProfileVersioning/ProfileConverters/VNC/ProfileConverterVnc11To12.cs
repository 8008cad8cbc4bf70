namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.VNC;

/// <summary>
/// Steps VNC profiles between 1.1 and 1.2, which replaces ConnectionBarPinned with BlockClose.
/// </summary>
internal class ProfileConverterVnc11To12 : ProfileConverter11To12Base
{
    public ProfileConverterVnc11To12()
        : base(new[] { "ConnectionBarPinned" }, ("BlockClose", "false"))
    {
    }
}
