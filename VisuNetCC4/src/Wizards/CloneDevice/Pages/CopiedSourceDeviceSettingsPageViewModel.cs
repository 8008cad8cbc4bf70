/*
 * Fills two lists of setting names for a wizard page, each taken from a localized resource string
 * that is split on semicolons and then sorted. OnLoaded refills both lists every time the page
 * loads. Each list is cleared first, so coming back to the page doesn't add the rows twice. The
 * page shows Back, Next and Cancel and adds no navigation rules of its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using VisuNetCC4;
using VisuNetCC4.Views.RMDevices.DataTypes;
using DevExpress.Mvvm.Native;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.ProfileDialogs;
using VisuNetCC4.Properties;
using VisuNetCC4.ServiceClient;
using VisuNetCC4.Shared.Services;
using VisuNetCC4.Wizards.CloneDevice.Model;
using VisuNetCC4.Wizards.General.Pages;
using VisuNetServiceContracts;

namespace VisuNetCC4.Wizards.CloneDevice.Pages
{
    public class CopiedSourceDeviceSettingsPageViewModel : PageViewModelBase
    {
        public ObservableCollection<string> DeviceSettingsCopied { get; } = new ObservableCollection<string>();
        public ObservableCollection<string> DeviceSettingsNotCopied { get; } = new ObservableCollection<string>();

        public CopiedSourceDeviceSettingsPageViewModel()
        {
            this.ShowBackButton = true;
            this.ShowNextButton = true;
            this.ShowCancelButton = true;
        }

        public void FillDeviceSettingsCopied()
        {
            this.DeviceSettingsCopied.Clear();
            // Each semicolon-separated entry becomes one row. String.Split keeps empty segments,
            // so a trailing semicolon would add an empty row.
            var copiedSettings = VisuNetCC4.Properties.Strings.Wizard_CloneDevice_CopiedSourceDeviceSettingsPageView_DeviceSettingsCopied.Split(';');
            // Array.Sort on strings uses the current culture's ordering, so row order can differ
            // between UI languages.
            Array.Sort(copiedSettings);
            copiedSettings.ForEach(x => this.DeviceSettingsCopied.Add(x));
        }

        public void FillDeviceSettingsNotCopied()
        {
            this.DeviceSettingsNotCopied.Clear();
            var notCopiedSettings = VisuNetCC4.Properties.Strings.Wizard_CloneDevice_CopiedSourceDeviceSettingsPageView_DeviceSettingsNotCopied.Split(';');
            Array.Sort(notCopiedSettings);
            notCopiedSettings.ForEach(x => this.DeviceSettingsNotCopied.Add(x));
        }

        public override void OnLoaded()
        {
            this.FillDeviceSettingsCopied();
            this.FillDeviceSettingsNotCopied();
        }

    }
}
