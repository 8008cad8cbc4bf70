namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.Raritan;

/// <summary>
/// Steps Raritan KVM profiles between 1.1 and 1.2. 1.2 adds the user, the port and BlockClose, and
/// drops AddAkc and ConnectionBarPinned.
/// </summary>
internal class ProfileConverterRaritan11To12 : ProfileConverter11To12Base
{
    // The values are what the 1.2 editor writes for a missing element; a blank password stays
    // unencrypted.
    public ProfileConverterRaritan11To12()
        : base(
            new[] { "AddAkc", "ConnectionBarPinned" },
            ("UserName", ""),
            ("UserPassword", ""),
            ("UsePortNumber", "false"),
            ("PortName", ""),
            ("PortNumber", "0"),
            ("BlockClose", "false"))
    {
    }
}
