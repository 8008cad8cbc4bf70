/*
 * Finds the editor factory registered for a profile item's exact runtime type. It then parses the
 * version string of the item's referenced profile and hands that version to the factory to build
 * the dialog info. Either failure logs a warning and returns null instead of throwing, so callers
 * must handle a null result. Supporting another profile type means adding an entry to the static
 * mapping.
 */
namespace VisuNetCC4.ProfileDialogs
{
    using System;
    using System.Collections.Generic;
    using VisuNetCC4.Infrastructure;
    using VisuNetCC4.ProfileDialogs.Common;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.Chrome;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.CloneDisplay;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.DRDC;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.Internet_Explorer;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.Raritan;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.RDP;
    using VisuNetCC4.ProfileDialogs.ProfileDialogs.VNC;
    using VisuNetCC4.Views.RMDevices.DataTypes;

    /// <summary>
    /// Factory for creating the profile editor.
    /// </summary>
    public static class ProfileEditDialogInfoFactory
    {
        /// <summary>
        /// Maps a profile type to the factory of its editor.
        /// </summary>
        private static readonly IDictionary<Type, IProfileEditDialogInfoFactory> ProfileTypeToFactoryMapping = new Dictionary<Type, IProfileEditDialogInfoFactory>
        {
            { typeof(ProfileItemChrome), new ProfileEditDialogInfoFactoryChrome() },
            { typeof(ProfileItemCloneDisplay), new ProfileEditDialogInfoFactoryCloneDisplay() },
            { typeof(ProfileItemDrdc), new ProfileEditDialogInfoFactoryDrdc() },
            { typeof(ProfileItemIE), new ProfileEditDialogInfoFactoryIE() },
            { typeof(ProfileItemRaritanKvm), new ProfileEditDialogInfoFactoryRaritan() },
            { typeof(ProfileItemRdp), new ProfileEditDialogInfoFactoryRdp() },
            { typeof(ProfileItemVnc), new ProfileEditDialogInfoFactoryVnc() }
        };

        /// <summary>
        /// Gets a profile edit dialog info for a profile item.
        /// </summary>
        /// <param name="profile">
        /// The profile item to edit.
        /// </param>
        /// <returns>
        /// The profile edit dialog info.
        /// </returns>
        public static EditProfileDialogInfo GetDialogTypeAndViewModelForProfileItem(ProfileItem profile)
        {
            // The lookup uses the exact runtime type, so a subclass of a mapped profile type is
            // not found and gets null.
            if (!ProfileTypeToFactoryMapping.ContainsKey(profile.GetType()))
            {
                Log.Warn(typeof(ProfileEditDialogInfoFactory), "Could not find the editor factory for this profile.");
                return null;
            }

            // Version.TryParse needs two to four dot-separated numbers: "1.3" or "1.3.0" succeed,
            // while "1" or an empty string fail and lead to null.
            if (!Version.TryParse(profile.ReferencedProfile.AssemblyVersion, out Version assemblyVersion))
            {
                Log.Warn(typeof(ProfileEditDialogInfoFactory), $"Could not parse assembly version: {profile?.ReferencedProfile?.AssemblyVersion}");
                return null;
            }

            // The factory receives the parsed version so it can choose the editor matching that
            // profile version.
            return ProfileTypeToFactoryMapping[profile.GetType()].GetDialogInfoProfileItem(assemblyVersion);
        }
    }
}
