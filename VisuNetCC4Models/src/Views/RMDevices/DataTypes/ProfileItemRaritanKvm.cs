/*
 * Has no members of its own; the profile is handed straight to ProfileItem.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemRaritanKvm : ProfileItem
    {
        public ProfileItemRaritanKvm(ProfileInformation profile) : base(profile)
        {
        }
    }
}
