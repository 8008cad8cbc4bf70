/*
 * Forwards the profile to ProfileItem and adds nothing else.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemVnc : ProfileItem
    {
        public ProfileItemVnc(ProfileInformation profile) : base(profile)
        {
        }
    }
}
