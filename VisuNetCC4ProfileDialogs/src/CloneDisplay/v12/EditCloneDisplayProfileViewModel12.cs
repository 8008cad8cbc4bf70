using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v12
{
    /// <summary>
    /// 1.2 profiles hold the same settings as 1.3: the profile converters change none between
    /// these versions.
    /// </summary>
    public class EditCloneDisplayProfileViewModel12 : EditCloneDisplayProfileViewModel13
    {
        public EditCloneDisplayProfileViewModel12(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
        }
    }
}
