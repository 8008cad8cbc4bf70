/*
 * Maps version numbers to the view and view model types used to edit profiles: 1.0 and 1.1 use
 * v10, 1.2 and 1.3 use v12, and 2.0 and 5.0 use v20.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Internet_Explorer.v10;
using VisuNetCC4.ProfileDialogs.InternetExplorer.v12;
using VisuNetCC4.ProfileDialogs.InternetExplorer.v20;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.Internet_Explorer
{
    internal class ProfileEditDialogInfoFactoryIE : ProfileEditDialogInfoFactoryBase
    {
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // Returned fresh on each read. Lookups need exact two-part versions: new
                // Version(2, 0) matches the 2.0 key, while new Version(2, 0, 0) does not, because
                // Version equality also compares build and revision, which are -1 when omitted.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditIeProfileView10), typeof(EditIeProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditIeProfileView10), typeof(EditIeProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditIeProfileView12), typeof(EditIeProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditIeProfileView12), typeof(EditIeProfileViewModel12)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditIeProfileView20), typeof(EditIeProfileViewModel20)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditIeProfileView20), typeof(EditIeProfileViewModel20)) }
                };
            }
        }
    }
}
