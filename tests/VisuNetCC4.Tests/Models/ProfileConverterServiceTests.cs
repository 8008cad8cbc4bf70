/*
 * Specifies how ProfileConverterService moves a profile's settings XML between assembly versions.
 * ConvertProfile returns a new profile at the target version. Each version step adds or removes
 * particular settings: upgrading applies the steps upward, and downgrading reverses only the steps
 * between the two versions. Added settings take default values, settings already present keep
 * theirs, and equal versions return the same object. ConvertMultipleProfiles picks each profile's
 * target from the device's profile types or a fallback version, using the lookup
 * GetSupportedAssemblyVersionFromAvailableProfileTypes2 performs by type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VisuNetCC4.Models.ProfileVersioning;
using VisuNetServiceContracts;
using Xunit;

namespace VisuNetCC4.Tests.Models
{
    public class ProfileConverterServiceTests
    {
        /// <summary>
        /// These type names have four dot-separated parts, while one test's device list uses a
        /// five-part name that includes Common.
        /// </summary>
        private const string RdpType = "LanroLin.Profiles.RDP.RdpConnection";
        private const string VncType = "LanroLin.Profiles.VNC.VncConnection";

        /// <summary>
        /// An RDP profile as the 1.0 editor saves it.
        /// </summary>
        private const string Rdp11Xml =
            "<Settings>\r\n  <RemoteServer>10.0.0.5</RemoteServer>\r\n  <RemotePort>3389</RemotePort>\r\n  <Fullscreen>true</Fullscreen>\r\n  <ConnectionBarPinned>true</ConnectionBarPinned>\r\n</Settings>";

        /// <summary>
        /// An RDP profile as the 5.2 editor saves it.
        /// </summary>
        private const string Rdp52Xml =
            "<Settings>\r\n  <RemoteServer>10.0.0.5</RemoteServer>\r\n  <BlockClose>true</BlockClose>\r\n  <DoubleClickDetect>true</DoubleClickDetect>\r\n" +
            "  <AudioRedirection>REMOTE_DEVICE</AudioRedirection>\r\n  <AudioCaptureRedirection>true</AudioCaptureRedirection>\r\n  <EnablePluginSupport>true</EnablePluginSupport>\r\n</Settings>";

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service.
        /// </summary>
        private readonly ProfileConverterService service = new ProfileConverterService();

        [Fact]
        public void RdpProfileIsUpgradedFrom11To52()
        {
            var profile = Profile(RdpType, "1.1", Rdp11Xml);

            // Going from 1.1 to 5.2 drops ConnectionBarPinned and appends each newer setting with
            // its default, so BlockClose is false and AudioRedirection is LOCAL_DEVICE_ONLY.
            var result = this.service.ConvertProfile(profile, new Version(5, 2));
            var settings = XElement.Parse(result.SettingsXml);

            Assert.Equal("5.2", result.AssemblyVersion);
            Assert.Equal(
                new[] { "RemoteServer", "RemotePort", "Fullscreen", "BlockClose", "DoubleClickDetect", "AudioRedirection", "AudioCaptureRedirection", "EnablePluginSupport" },
                settings.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(("10.0.0.5", "false", "LOCAL_DEVICE_ONLY", "false"), ((string)settings.Element("RemoteServer"), (string)settings.Element("BlockClose"), (string)settings.Element("AudioRedirection"), (string)settings.Element("EnablePluginSupport")));
            // The converted XML is written without line breaks, unlike the indented input.
            Assert.DoesNotContain("\n", result.SettingsXml);
            // The input profile keeps its version and settings, so the conversion works on a new
            // object.
            Assert.Equal(("1.1", Rdp11Xml), (profile.AssemblyVersion, profile.SettingsXml));
        }

        [Fact]
        public void RdpProfileIsDowngradedOnlyByTheStepsBetweenTheVersions()
        {
            // Going down from 5.2 to 2.0 removes only the audio and plugin settings, and
            // BlockClose and DoubleClickDetect keep their true values because they already exist
            // at 2.0.
            var at20 = this.service.ConvertProfile(Profile(RdpType, "5.2", Rdp52Xml), new Version(2, 0));
            var settings20 = XElement.Parse(at20.SettingsXml);

            Assert.Equal("2.0", at20.AssemblyVersion);
            Assert.Equal(new[] { "RemoteServer", "BlockClose", "DoubleClickDetect" }, settings20.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("true", (string)settings20.Element("BlockClose"));

            // The next step down to 1.1 removes BlockClose and DoubleClickDetect and brings
            // ConnectionBarPinned back with its default false, because the original true value was
            // lost at 5.2.
            var at11 = this.service.ConvertProfile(at20, new Version(1, 1));
            var settings11 = XElement.Parse(at11.SettingsXml);

            Assert.Equal("1.1", at11.AssemblyVersion);
            Assert.Equal(new[] { "RemoteServer", "ConnectionBarPinned" }, settings11.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("false", (string)settings11.Element("ConnectionBarPinned"));
        }

        [Fact]
        public void UpgradeKeepsSettingsThatAreAlreadyThere()
        {
            // An AudioRedirection value that is already there survives an upgrade across the
            // version that introduces it, and the element is not added a second time.
            var profile = Profile(RdpType, "2.0", "<Settings><AudioRedirection>REMOTE_DEVICE</AudioRedirection></Settings>");

            var result = this.service.ConvertProfile(profile, new Version(5, 1));

            Assert.Equal("REMOTE_DEVICE", (string)XElement.Parse(result.SettingsXml).Elements("AudioRedirection").Single());
        }

        [Fact]
        public void EqualVersionsReturnTheSameProfile()
        {
            var profile = Profile(RdpType, "2.0", Rdp11Xml);

            // When the versions match, the very same instance comes back rather than a copy.
            Assert.Same(profile, this.service.ConvertProfile(profile, new Version(2, 0)));
        }

        [Fact]
        public void MultipleProfilesUseTheDeviceVersionOfTheirTypeOrTheFallback()
        {
            var profiles = new[] { Profile(RdpType, "1.1", Rdp11Xml), Profile(VncType, "1.1", "<Settings />") };
            // The device knows only the RDP type, under its five-part name with Common, so the VNC
            // profile gets the fallback version.
            var deviceTypes = new List<ProfileTypeInformation> { new ProfileTypeInformation { Type = "LanroLin.Common.Profiles.RDP.RdpConnection", AssemblyVersion = "5.1" } };

            var result = this.service.ConvertMultipleProfiles(profiles, deviceTypes, new Version(1, 2));

            // The RDP profile goes to the device's 5.1 and the VNC profile to the fallback 1.2,
            // and the RDP result gains AudioRedirection on the way.
            Assert.Equal(new[] { "5.1", "1.2" }, result.Select(p => p.AssemblyVersion));
            Assert.Contains("<AudioRedirection>", result[0].SettingsXml);
            // A null profile list yields an empty result rather than an exception.
            Assert.Empty(this.service.ConvertMultipleProfiles(null, deviceTypes, new Version(1, 2)));
        }

        [Fact]
        public void SupportedVersionMatchesFourAndFivePartTypeNames()
        {
            var deviceTypes = new List<ProfileTypeInformation>
            {
                new ProfileTypeInformation { Type = VncType, AssemblyVersion = "2.0" },
                new ProfileTypeInformation { Type = RdpType, AssemblyVersion = "5.2" },
            };

            // Names match whether or not the Common part is present, so the five-part RDP name
            // finds the device's four-part entry.
            Assert.Equal(new Version(5, 2), this.service.GetSupportedAssemblyVersionFromAvailableProfileTypes2(deviceTypes, Profile("LanroLin.Common.Profiles.RDP.RdpConnection", "5.1", null)));
            Assert.Equal(new Version(2, 0), this.service.GetSupportedAssemblyVersionFromAvailableProfileTypes2(deviceTypes, Profile(VncType, "1.1", null)));
            // A type the device does not list gives null.
            Assert.Null(this.service.GetSupportedAssemblyVersionFromAvailableProfileTypes2(deviceTypes, Profile("LanroLin.Profiles.Chrome.ChromeConnection", "2.0", null)));
            // A name with only two parts matches nothing, even though it ends like the RDP type.
            Assert.Null(this.service.GetSupportedAssemblyVersionFromAvailableProfileTypes2(deviceTypes, Profile("RDP.RdpConnection", "5.1", null)));
        }

        private static ProfileInformation Profile(string type, string version, string settingsXml)
        {
            // Every profile gets a new GUID and the same name, so only type, version and settings
            // vary between tests.
            return new ProfileInformation { Name = "Line 1", Guid = Guid.NewGuid().ToString(), Type = type, AssemblyVersion = version, SettingsXml = settingsXml };
        }
    }
}
