/*
 * Only a distinct type over ProfileItem, with the base constructor doing all the work.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemIE : ProfileItem
    {
        public ProfileItemIE(ProfileInformation profile) : base(profile)
        {
        }
    }
}
