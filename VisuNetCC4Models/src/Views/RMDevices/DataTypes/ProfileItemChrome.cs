/*
 * Adds nothing to ProfileItem; the profile goes to the base unchanged.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemChrome : ProfileItem
    {
        public ProfileItemChrome(ProfileInformation profile) : base(profile)
        {
        }
    }
}
