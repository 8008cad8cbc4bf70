using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs.Chrome.v12;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.ProfileDialogs.Chrome.v10
{
    /// <summary>
    /// 1.0 and 1.1 profiles hold the same settings as 1.2: the profile converters change none
    /// between these versions.
    /// </summary>
    public class EditChromeProfileViewModel10 : EditChromeProfileViewModel12
    {
        public EditChromeProfileViewModel10(ProfileItem profile, XmlRMDevice device)
            : base(profile, device)
        {
        }
    }
}
