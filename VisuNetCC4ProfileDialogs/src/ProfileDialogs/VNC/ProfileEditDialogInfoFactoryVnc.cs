/*
 * Supplies the VNC profile type's table from profile version to editor, each entry an
 * EditProfileDialogInfo pair of view type and view-model type.
 */
using System;
using System.Collections.Generic;
using VisuNetCC4.ProfileDialogs.Common;
using VisuNetCC4.ProfileDialogs.VNC.v10;
using VisuNetCC4.ProfileDialogs.VNC.v12;
using VisuNetCC4.ProfileDialogs.VNC.v13;

namespace VisuNetCC4.ProfileDialogs.ProfileDialogs.VNC
{
    /// <summary>
    /// Picks the VNC editor for each profile version. 1.0 and 1.1 use the 1.0 pair and 1.2 has its
    /// own. 1.3, 2.0 and 5.0 share the 1.3 pair.
    /// </summary>
    internal class ProfileEditDialogInfoFactoryVnc : ProfileEditDialogInfoFactoryBase
    {
        /// <summary>
        /// 1.2 and 1.3 get different pairs because 1.3 adds CaptureAltAndWinKey, which
        /// ProfileConverterVnc12To13 writes. A version that is not a key here has no VNC editor in
        /// this table.
        /// </summary>
        protected override IDictionary<Version, EditProfileDialogInfo> Map
        {
            get
            {
                // A new dictionary is built on each read, so a caller that changes it leaves later
                // reads untouched. Keys have two parts, and Version(1, 3) does not equal
                // Version(1, 3, 0), so a lookup must use a two-part version.
                return new Dictionary<Version, EditProfileDialogInfo>
                {
                    { new Version(1, 0), new EditProfileDialogInfo(typeof(EditVncProfileView10), typeof(EditVncProfileViewModel10)) },
                    { new Version(1, 1), new EditProfileDialogInfo(typeof(EditVncProfileView10), typeof(EditVncProfileViewModel10)) },
                    { new Version(1, 2), new EditProfileDialogInfo(typeof(EditVncProfileView12), typeof(EditVncProfileViewModel12)) },
                    { new Version(1, 3), new EditProfileDialogInfo(typeof(EditVncProfileView13), typeof(EditVncProfileViewModel13)) },
                    { new Version(2, 0), new EditProfileDialogInfo(typeof(EditVncProfileView13), typeof(EditVncProfileViewModel13)) },
                    { new Version(5, 0), new EditProfileDialogInfo(typeof(EditVncProfileView13), typeof(EditVncProfileViewModel13)) }
                };
            }
        }
    }
}
