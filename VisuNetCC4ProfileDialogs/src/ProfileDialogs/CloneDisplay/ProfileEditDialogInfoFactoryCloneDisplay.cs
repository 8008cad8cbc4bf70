/*
 * Maps version numbers to the view and view model types used to edit profiles: 1.0 and 1.1 use
 * v10, 1.2 uses v12, 1.3 through 5.0 use v13, and 5.1 uses v51.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v10;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v12;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v51;
using VisuNetCC4.ProfileDialogs.Common;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.CloneDisplay
{
    internal class ProfileEditDialogInfoFactoryCloneDisplay : ProfileEditDialogInfoFactoryBase
    {
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // Built anew on every read, so edits to a returned dictionary do not persist.
                // Version keys match only with the same components, so 1.3 and 1.3.0 are different
                // keys, and adding a duplicate key throws ArgumentException when the map is read.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView10), typeof(EditCloneDisplayProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView10), typeof(EditCloneDisplayProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView12), typeof(EditCloneDisplayProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView13), typeof(EditCloneDisplayProfileViewModel13)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView13), typeof(EditCloneDisplayProfileViewModel13)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView13), typeof(EditCloneDisplayProfileViewModel13)) },
                    { new Version(5, 1), new EditProfileDialogInfo(typeof(EditCloneDisplayProfileView51), typeof(EditCloneDisplayProfileViewModel51)) }
                };
            }
        }
    }
}
