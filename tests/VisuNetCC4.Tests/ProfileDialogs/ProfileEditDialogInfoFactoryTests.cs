using VisuNetCC4.ProfileDialogs;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.ProfileDialogs
{
    // The type/version map names the editors' views and view models, which Mono cannot load (WPF
    // base class, Geometry field); only the cases that end before the map run here.
    public class ProfileEditDialogInfoFactoryTests
    {
        private static ProfileItem Profile(string type, string version) =>
            ProfileItem.Create(new ProfileInformation { Name = "p", Type = type, AssemblyVersion = version, SettingsXml = "<Settings />" });

        [Fact]
        public void ProfileOfUnknownTypeOrUnreadableVersionGetsNoEditor()
        {
            Assert.Null(ProfileEditDialogInfoFactory.GetDialogTypeAndViewModelForProfileItem(Profile("LanroLin.Profiles.Citrix.Client", "1.2.0.0")));
            Assert.Null(ProfileEditDialogInfoFactory.GetDialogTypeAndViewModelForProfileItem(Profile("LanroLin.Profiles.RDP.Client", "5")));
            Assert.Null(ProfileEditDialogInfoFactory.GetDialogTypeAndViewModelForProfileItem(Profile("LanroLin.Profiles.VNC.Client", null)));
        }
    }
}
