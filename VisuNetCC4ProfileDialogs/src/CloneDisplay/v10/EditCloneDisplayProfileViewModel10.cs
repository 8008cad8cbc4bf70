using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.CloneDisplay.v13;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v10
{
    /// <summary>
    /// 1.0 and 1.1 profiles hold the same settings as 1.3: the profile converters change none
    /// between these versions.
    /// </summary>
    public class EditCloneDisplayProfileViewModel10 : EditCloneDisplayProfileViewModel13
    {
        public EditCloneDisplayProfileViewModel10(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
        }
    }
}
