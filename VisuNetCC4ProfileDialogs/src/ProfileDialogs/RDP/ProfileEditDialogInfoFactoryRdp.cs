/*
 * Maps version numbers to the view and view model types used to edit profiles: 1.0 and 1.1 use
 * v10, 1.2 through 5.0 use v12, and 5.1 and 5.2 each have their own pair, v51 and v52.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.RDP.v10;
using VisuNetCC4.ProfileDialogs.RDP.v12;
using VisuNetCC4.ProfileDialogs.RDP.v51;
using VisuNetCC4.ProfileDialogs.RDP.v52;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.RDP
{
    internal class ProfileEditDialogInfoFactoryRdp : ProfileEditDialogInfoFactoryBase
    {
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // A new dictionary with eight keys is built on each read. Adding a version means a
                // new line here with its own view and view model types; repeating an existing key
                // throws ArgumentException from the collection initializer when the getter runs.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditRdpProfileView10), typeof(EditRdpProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditRdpProfileView10), typeof(EditRdpProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditRdpProfileView12), typeof(EditRdpProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditRdpProfileView12), typeof(EditRdpProfileViewModel12)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditRdpProfileView12), typeof(EditRdpProfileViewModel12)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditRdpProfileView12), typeof(EditRdpProfileViewModel12)) },
                    { new Version(5, 1), new EditProfileDialogInfo(typeof(EditRdpProfileView51), typeof(EditRdpProfileViewModel51)) },
                    { new Version(5, 2), new EditProfileDialogInfo(typeof(EditRdpProfileView52), typeof(EditRdpProfileViewModel52)) }
                };
            }
        }
    }
}
