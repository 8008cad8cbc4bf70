/*
 * Maps version numbers to the view and view model types used to edit profiles: 1.0 and 1.1 use the
 * v10 pair, and 1.2 through 5.0 use the v12 pair.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.Chrome.v10;
using VisuNetCC4.ProfileDialogs.Chrome.v12;
using VisuNetCC4.ProfileDialogs.Common;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.Chrome
{
    internal class ProfileEditDialogInfoFactoryChrome : ProfileEditDialogInfoFactoryBase
    {
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // A new dictionary is built on every read. Version equality compares all four
                // components, so new Version(1, 2, 0) does not match the 1.2 key; a duplicate key
                // throws ArgumentException when the map is read.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditChromeProfileView10), typeof(EditChromeProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditChromeProfileView10), typeof(EditChromeProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditChromeProfileView12), typeof(EditChromeProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditChromeProfileView12), typeof(EditChromeProfileViewModel12)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditChromeProfileView12), typeof(EditChromeProfileViewModel12)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditChromeProfileView12), typeof(EditChromeProfileViewModel12)) }
                };
            }
        }
    }
}
