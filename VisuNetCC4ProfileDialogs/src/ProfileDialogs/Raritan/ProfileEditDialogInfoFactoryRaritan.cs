/*
 * Maps version numbers to the view and view model types used to edit profiles: 1.0 and 1.1 use
 * v10, and every later listed version, 1.2 through 5.1, reuses the v12 pair.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.Raritan.v10;
using VisuNetCC4.ProfileDialogs.Raritan.v12;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.Raritan
{
    internal class ProfileEditDialogInfoFactoryRaritan : ProfileEditDialogInfoFactoryBase
    {
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // Built anew on every read, so callers cannot change later results through it.
                // Keys compare on all four Version components, so only exact two-part versions
                // match; C# collection initializers allow the trailing comma after the last entry.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditRaritanProfileView10), typeof(EditRaritanProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditRaritanProfileView10), typeof(EditRaritanProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditRaritanProfileView12), typeof(EditRaritanProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditRaritanProfileView12), typeof(EditRaritanProfileViewModel12)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditRaritanProfileView12), typeof(EditRaritanProfileViewModel12)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditRaritanProfileView12), typeof(EditRaritanProfileViewModel12)) },
                    { new Version(5, 1), new EditProfileDialogInfo(typeof(EditRaritanProfileView12), typeof(EditRaritanProfileViewModel12)) },
                };
            }
        }
    }
}
