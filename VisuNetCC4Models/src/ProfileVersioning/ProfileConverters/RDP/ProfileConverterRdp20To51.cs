/*
 * Goes in one step from 2.0 straight to 5.1. Upgrade adds AudioRedirection as LOCAL_DEVICE_ONLY
 * and AudioCaptureRedirection as false, and Downgrade removes both by name. Each direction returns
 * the profile passed in as it is.
 */
using System;
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ProfileVersioning.ProfileConverters.RDP;

/// <summary>
/// Steps RDP profiles between 2.0 and 5.1, which adds the audio redirection settings.
/// </summary>
internal class ProfileConverterRdp20To51 : ProfileConverterBase
{
    public override Version ConvertsFromVersion
    {
        get { return new Version(2, 0); }
    }

    public override Version ConvertsToVersion
    {
        get { return new Version(5, 1); }
    }

    public override ProfileInformation Upgrade(ProfileInformation profileInformation)
    {
        AddMissingXElement("AudioRedirection", "LOCAL_DEVICE_ONLY");

        AddMissingXElement("AudioCaptureRedirection", false);

        return profileInformation;
    }

    public override ProfileInformation Downgrade(ProfileInformation profileInformation)
    {
        RemoveXElement("AudioRedirection");
        RemoveXElement("AudioCaptureRedirection");

        return profileInformation;
    }
}
