/*
 * A ProfileItem subclass with no members of its own beyond the constructor.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemCloneDisplay : ProfileItem
    {
        public ProfileItemCloneDisplay(ProfileInformation profile) : base(profile)
        {
        }
    }
}
