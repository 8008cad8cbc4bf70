namespace VisuNetCC4.ProfileDialogs
{
    using System;
    using VisuNetCC4.ProfileDialogs.Common;

    /// <summary>
    /// Picks the editor of one profile type by the profile's assembly version.
    /// </summary>
    public interface IProfileEditDialogInfoFactory
    {
        EditProfileDialogInfo GetDialogInfoProfileItem(Version profileAssemblyVersion);
    }
}
