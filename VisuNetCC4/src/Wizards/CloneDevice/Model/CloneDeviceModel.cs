using System.Collections.Generic;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Wizards.CloneDevice.Model
{
    /// <summary>
    /// What the clone wizard's pages collect and hand on to each other: the golden master, what is
    /// cloned from it, the chosen profiles and target devices, and the new configuration built for
    /// each target.
    /// </summary>
    public class CloneDeviceModel
    {
        public CloneDeviceModel(CloneDeviceItem goldenMaster)
        {
            this.GoldenMaster = goldenMaster;
        }

        /// <summary>
        /// The source device, whose settings and profiles are cloned.
        /// </summary>
        public CloneDeviceItem GoldenMaster { get; }

        public bool IsCloneDeviceSettingsEnabled { get; set; } = true;

        public bool IsCloneProfilesEnabled { get; set; } = true;

        /// <summary>
        /// The golden master's profiles, made once when the profile page is first shown.
        /// </summary>
        public List<ProfileItem> AllGoldenMasterProfiles { get; } = new List<ProfileItem>();

        public List<ProfileItem> SelectedProfiles { get; } = new List<ProfileItem>();

        /// <summary>
        /// The project's devices, made once when the target page is first shown.
        /// </summary>
        public List<CloneDeviceItem> AllAvailableDevices { get; } = new List<CloneDeviceItem>();

        /// <summary>
        /// The chosen targets, as the project holds them.
        /// </summary>
        public List<CloneDeviceItem> SelectedDevicesForCloningOldConfig { get; } = new List<CloneDeviceItem>();

        /// <summary>
        /// One new configuration per chosen target, in the same order; these are uploaded.
        /// </summary>
        public List<CloneDeviceItem> SelectedDevicesForCloningNewConfig { get; } = new List<CloneDeviceItem>();

        /// <summary>
        /// Guids of the selected profiles whose edit page has not been passed yet, in page order.
        /// </summary>
        public List<string> NotEditedProfiles { get; } = new List<string>();

        /// <summary>
        /// Guids of the selected profiles whose edit page has been passed, the last one last.
        /// </summary>
        public List<string> EditedProfiles { get; } = new List<string>();
    }
}
