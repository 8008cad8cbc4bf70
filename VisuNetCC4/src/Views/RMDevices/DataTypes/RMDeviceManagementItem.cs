/*
 * Wraps a project device for a device list, adding a selection flag and passing the device's
 * Status changes on as OnlineStatus changes. This passing on works only between a call to
 * SubscribeToReferencedDevicePropertyChanged and the matching unsubscribe. While subscribed, the
 * device's event holds a reference to this item.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device in a device list (table or tiles): its selection and its connection status.
    /// </summary>
    [Serializable]
    public class RMDeviceManagementItem : BindableBase
    {
        private bool isSelected;

        public RMDeviceManagementItem(XmlRMDevice referencedDevice)
        {
            ReferencedDevice = referencedDevice;
        }

        public XmlRMDevice ReferencedDevice { get; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value, () => IsSelected); }
        }

        public ConnectionStatus OnlineStatus => ReferencedDevice.Status;

        public void SubscribeToReferencedDevicePropertyChanged()
        {
            ReferencedDevice.PropertyChanged += ReferencedDevice_PropertyChanged;
        }

        public void UnsubscribeToReferencedDevicePropertyChanged()
        {
            ReferencedDevice.PropertyChanged -= ReferencedDevice_PropertyChanged;
        }

        private void ReferencedDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other device properties do not refresh the list entry.
            if (e.PropertyName == nameof(XmlRMDevice.Status))
            {
                RaisePropertyChanged(nameof(OnlineStatus));
            }
        }
    }
}
