using VisuNetCC4.Properties;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// The device's own wallpaper or logo: no file, so the empty file name the device reads as
    /// "no custom image".
    /// </summary>
    public class ImageItemDefault : IImageItem
    {
        public string DisplayedName => Strings.ImageItemDefault_DisplayedName;

        public string FileName => string.Empty;

        public string FullPath => string.Empty;
    }
}
