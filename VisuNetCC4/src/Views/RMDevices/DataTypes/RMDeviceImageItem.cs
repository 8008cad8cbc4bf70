using System.Collections.ObjectModel;
using LanroLin.FactoryReset.Shared.Models;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device in the image wizards' lists: the image file it gets or is captured to, the images
    /// found compatible with it, the image information of the device and of the image, and the
    /// result of checking them.
    /// </summary>
    public class RMDeviceImageItem : RMDeviceManagementItem
    {
        private string imagePath;
        private ImageInfoFileModel deviceInfoFileModel;
        private ImageInfoFileModel imageInfoFileModel;
        private bool validationError;
        private string validationMessage;

        public RMDeviceImageItem(XmlRMDevice referencedDevice)
            : base(referencedDevice)
        {
        }

        public string ImagePath
        {
            get { return imagePath; }
            set { SetProperty(ref imagePath, value, () => ImagePath); }
        }

        public ObservableCollection<string> CompatibleImages { get; } = new ObservableCollection<string>();

        public ImageInfoFileModel DeviceInfoFileModel
        {
            get { return deviceInfoFileModel; }
            set { SetProperty(ref deviceInfoFileModel, value, () => DeviceInfoFileModel); }
        }

        public ImageInfoFileModel ImageInfoFileModel
        {
            get { return imageInfoFileModel; }
            set { SetProperty(ref imageInfoFileModel, value, () => ImageInfoFileModel); }
        }

        public bool ValidationError
        {
            get { return validationError; }
            set { SetProperty(ref validationError, value, () => ValidationError); }
        }

        public string ValidationMessage
        {
            get { return validationMessage; }
            set { SetProperty(ref validationMessage, value, () => ValidationMessage); }
        }

        /// <summary>
        /// The serial number of the device's settings, as the scripts' (AutoRunScriptWrapper).
        /// </summary>
        public string SerialNumber => ReferencedDevice.OfflineData?.ShellInformationData?.SerialNumber;
    }
}
