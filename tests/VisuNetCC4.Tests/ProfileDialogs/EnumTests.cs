/*
 * Checks every enum the profile editors show, across the RDP, DRDC and both CloneDisplay VNC
 * namespaces, against its localizing converter. For each member, the name must come back from
 * ToString, a resource string must exist under the converter's prefix and the member name, and
 * converting that text must give the member back. The converter, its resources and its prefix are
 * found by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using VisuNetCC4.Shared.Localization;
using VisuNetCC4.Shared.Localization.EnumLocalizerConfig;
using Xunit;
using CloneDisplay13 = VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum;
using CloneDisplay51 = VisuNetCC4.ProfileDialogs.CloneDisplay.v51.Enum;
using Drdc = VisuNetCC4.ProfileDialogs.DRDC.v12.Enum;
using Rdp = VisuNetCC4.ProfileDialogs.RDP.v12.Enum;

namespace VisuNetCC4.Tests.ProfileDialogs
{
    public class EnumTests
    {
        /// <summary>
        /// ResourceManager and Prefix are non-public instance properties on the converter, so
        /// reading them needs these flags.
        /// </summary>
        private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// The RDP enums come from v12, the audio redirection enums from v51 and v52, and the VNC
        /// set is named once and built for both CloneDisplay versions.
        /// </summary>
        private static IEnumerable<Type> EditorEnums => new[]
        {
            typeof(Rdp.RdpNetworkConnectionTypeEnum), typeof(Rdp.RdpColorDepthEnum), typeof(Rdp.AuthenticationLevelEnum), typeof(Rdp.ApplyWindowsKeyCombinationsEnum),
            typeof(VisuNetCC4.ProfileDialogs.RDP.v51.Enum.RdpAudioRedirectionEnum), typeof(VisuNetCC4.ProfileDialogs.RDP.v52.Enum.RdpAudioRedirectionEnum),
            typeof(Drdc.DrdcNetworkConnectionTypeEnum), typeof(Drdc.DrdcColorDepthEnum), typeof(Drdc.DrdcAuthenticationLevelEnum), typeof(Drdc.DrdcApplyWindowsKeyCombinationsEnum), typeof(Drdc.DrdcAudioModeEnum),
        }
        .Concat(VncEnums(typeof(CloneDisplay13.VncColorDepthEnum)))
        .Concat(VncEnums(typeof(CloneDisplay51.VncColorDepthEnum)));

        /// <summary>
        /// Looks up each VNC enum by name in the assembly and namespace of the sibling type; with
        /// throwOnError set to true, a version missing one of them fails the test here.
        /// </summary>
        private static IEnumerable<Type> VncEnums(Type sibling) =>
            new[] { "VncColorDepthEnum", "VncConnectionProxyTypeEnum", "VncCursorModeEnum", "VncCursorTrackingModeEnum", "VncEncodingEnum", "VncEncryptionPluginTypeEnum", "VncScreenStretchModeEnum", "VncScreenStretchRenderingQualityEnum" }
                .Select(name => sibling.Assembly.GetType(sibling.Namespace + "." + name, true));

        /// <summary>
        /// The settings XML stores a member by name, and the editors' combo boxes show it by the
        /// text of its converter (the one EnumLocalizerConfig names, or the TypeConverter).
        /// </summary>
        [Fact]
        public void EveryMemberKeepsItsNameAndIsShownByItsResourceText()
        {
            foreach (var enumType in EditorEnums)
            {
                CheckEnum(enumType);
            }
        }

        private static void CheckEnum(Type enumType)
        {
            var config = (EnumLocalizerConfigAttribute)Attribute.GetCustomAttribute(enumType, typeof(EnumLocalizerConfigAttribute));
            // An EnumLocalizerConfig attribute names the converter type to create; without it,
            // TypeDescriptor supplies the converter from the enum's own TypeConverter attribute.
            var converter = config != null ? (TypeConverter)Activator.CreateInstance(config.ConverterType) : TypeDescriptor.GetConverter(enumType);
            // The converter's direct base must be EnumLocalizerTypeConverterBase closed over this
            // enum; a deeper or different base fails here.
            Assert.Equal(typeof(EnumLocalizerTypeConverterBase<>).MakeGenericType(enumType), converter.GetType().BaseType);
            var resources = (ResourceManager)converter.GetType().GetProperty("ResourceManager", NonPublic).GetValue(converter);
            var prefix = (string)converter.GetType().GetProperty("Prefix", NonPublic).GetValue(converter);

            var names = Enum.GetNames(enumType);
            foreach (var name in names)
            {
                var value = Enum.Parse(enumType, name);
                // The key is the prefix, an underscore and the member name; with prefix P and
                // member X, the key is P_X.
                var text = resources.GetString(prefix + "_" + name);

                // If two members shared a value, ToString would give only one of the names, so the
                // other member would fail here.
                Assert.Equal(name, value.ToString());
                Assert.NotNull(text);
                Assert.Equal(value, converter.ConvertFromString(text));
            }
        }
    }
}
