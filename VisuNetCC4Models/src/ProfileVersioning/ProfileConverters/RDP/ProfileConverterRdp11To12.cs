namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 1.1 and 1.2. 1.2 adds BlockClose and DoubleClickDetect and drops
/// ConnectionBarPinned.
/// </summary>
internal class ProfileConverterRdp11To12 : ProfileConverter11To12Base
{
    public ProfileConverterRdp11To12()
        : base(new[] { "ConnectionBarPinned" }, ("BlockClose", "false"), ("DoubleClickDetect", "false"))
    {
    }
}
