namespace VisuNetCC4.ProfileDialogs
{
    using System;
    using System.Collections.Generic;
    using VisuNetCC4.ProfileDialogs.Common;

    /// <summary>
    /// A factory that chooses the dialog depending on the profile type
    /// </summary>
    internal abstract class ProfileEditDialogInfoFactoryBase : IProfileEditDialogInfoFactory
    {
        /// <summary>
        /// Gets the dictionary mapping formatted assembly versions to the dialog info associated with the profile type
        /// </summary>
        protected virtual IDictionary<Version, EditProfileDialogInfo> Map { get; }

        /// <summary>
        /// Gets the profile edit dialog info for the profile item
        /// </summary>
        /// <param name="profileAssemblyVersion">
        /// The current profile assembly version
        /// </param>
        /// <returns>
        /// The profile edit dialog info
        /// </returns>
        public EditProfileDialogInfo GetDialogInfoProfileItem(Version profileAssemblyVersion) =>
            Map[new Version(profileAssemblyVersion.Major, profileAssemblyVersion.Minor)];
    }
}
