using System;
using System.Windows.Media;
using DevExpress.Mvvm;
using VisuNetServiceContracts;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device's profile as the device view lists it. The subclass tells the profile type, which
    /// picks the editor and the profile converters.
    /// </summary>
    public class ProfileItem : BindableBase
    {
        private ProfileStateEnum? profileState;

        protected ProfileItem(ProfileInformation profile)
        {
            ReferencedProfile = profile;
        }

        public ProfileInformation ReferencedProfile { get; }

        public string Name => ReferencedProfile.Name;

        public ProfileStateEnum? ProfileState
        {
            get => profileState;
            set => SetProperty(ref profileState, value, () => ProfileState);
        }

        /// <summary>
        /// Made when read, so that code which only converts profiles needs no WPF.
        /// </summary>
        public Geometry Icon => Geometry.Parse("M0,0 L16,0 16,12 0,12 Z M6,12 L10,12 10,15 6,15 Z");

        /// <summary>
        /// Refreshes everything shown after ReferencedProfile has been edited.
        /// </summary>
        public void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// The subclass is chosen by the product names in the profile's type; a type with none of
        /// them gets a plain ProfileItem.
        /// </summary>
        public static ProfileItem Create(ProfileInformation profile)
        {
            var type = profile.Type ?? string.Empty;
            if (Contains(type, "Chrome")) return new ProfileItemChrome(profile);
            if (Contains(type, "CloneDisplay")) return new ProfileItemCloneDisplay(profile);
            if (Contains(type, "DRDC")) return new ProfileItemDrdc(profile);
            if (Contains(type, "Internet_Explorer") || Contains(type, "InternetExplorer") || Contains(type, ".IE")) return new ProfileItemIE(profile);
            if (Contains(type, "Raritan")) return new ProfileItemRaritanKvm(profile);
            if (Contains(type, "RDP")) return new ProfileItemRdp(profile);
            if (Contains(type, "VNC")) return new ProfileItemVnc(profile);
            return new ProfileItem(profile);
        }

        private static bool Contains(string type, string name)
        {
            return type.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
