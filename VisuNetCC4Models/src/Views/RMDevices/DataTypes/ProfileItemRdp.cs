/*
 * Matches ProfileItem in every member; only its type sets it apart.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public class ProfileItemRdp : ProfileItem
    {
        public ProfileItemRdp(ProfileInformation profile) : base(profile)
        {
        }
    }
}
