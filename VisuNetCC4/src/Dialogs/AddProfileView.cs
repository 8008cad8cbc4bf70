/*
 * Shows a dialog for picking a profile type to add to an RM device. The view model reads the
 * device's offline shell data and keeps only the profile types that the LicenseChecker says the
 * device is licensed for. It wraps each one with a display name taken from the ProfileTypes
 * resources, and sorts the list by that name. The first entry is preselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using VisuNetCC4.Commands.RMDevice;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Resources;
using VisuNetCC4.ProfileDialogs.Services;
using VisuNetServiceContracts;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for AddProfileView.xaml
    /// </summary>
    public partial class AddProfileView : UserControl
    {
        public AddProfileView()
        {
            this.InitializeComponent();
        }
    }

    [POCOViewModel]
    public class AddProfileViewModel : ViewModelBase
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public List<LocalizedProfileTypeInformation> AvailableProfiles { get; private set; }

        public LocalizedProfileTypeInformation SelectedProfile { get; set; }

        public AddProfileViewModel(XmlRMDevice rmDevice)
        {
            this.SetAvailableProfiles(rmDevice);

            // If the device reports no profile types, AvailableProfiles is never assigned and
            // stays null. The null-conditional check covers that case, and it also skips
            // preselection when no type passed the license check.
            if (this.AvailableProfiles?.Count > 0)
            {
                this.SelectedProfile = this.AvailableProfiles[0];
            }
        }

        private void SetAvailableProfiles(XmlRMDevice rmDevice)
        {
            var profileTypes = new List<LocalizedProfileTypeInformation>();

            // With no profile type list there is nothing to filter, so the method returns without
            // assigning AvailableProfiles.
            if (rmDevice.OfflineData.ShellInformationData?.AvailableProfileTypes2 == null)
            {
                return;
            }

            foreach (var profile in rmDevice.OfflineData.ShellInformationData?.AvailableProfileTypes2)
            {
                var licenseChecker = IoC.Instance.Get<LicenseChecker>();
                // Only types the device holds a license for are offered. Unlicensed types are
                // silently left out of the list.
                if (licenseChecker.RmHasLicenseForProfileType(profile, rmDevice))
                {
                    profileTypes.Add(new LocalizedProfileTypeInformation(profile));
                }
            }

            // Sorting uses the localized name, not the raw type string, so the order follows what
            // the user reads in the current UI language.
            this.AvailableProfiles = profileTypes.OrderBy(profile => profile.LocalizedName).ToList();
        }

        public class LocalizedProfileTypeInformation
        {
            public ProfileTypeInformation Source { get; private set; }

            public LocalizedProfileTypeInformation(ProfileTypeInformation source)
            {
                this.Source = source;
            }

            public string LocalizedName
            {
                get
                {
                    // Resource keys cannot hold dots, so they are replaced with underscores. For
                    // example, a type "A.B" is looked up as "A_B". If no resource entry exists,
                    // that key itself is shown instead of an empty name.
                    var resourceKey = this.Source.Type.Replace('.', '_');
                    return ProfileTypes.ResourceManager.GetString(resourceKey) ?? resourceKey;
                }
            }
        }
    }
}
