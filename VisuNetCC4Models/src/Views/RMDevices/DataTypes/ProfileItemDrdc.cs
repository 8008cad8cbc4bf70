/*
 * Passes the profile to ProfileItem as it is and differs only by its type.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemDrdc : ProfileItem
    {
        public ProfileItemDrdc(ProfileInformation profile) : base(profile)
        {
        }
    }
}
