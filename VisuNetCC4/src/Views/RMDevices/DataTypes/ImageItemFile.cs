using System.IO;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// An image file, given by its path (or, for a file already on the device, by its name), shown
    /// by its file name.
    /// </summary>
    public class ImageItemFile : IImageItem
    {
        public ImageItemFile(string path)
        {
            FullPath = path;
            FileName = Path.GetFileName(path);
        }

        public string DisplayedName => FileName;

        public string FileName { get; }

        public string FullPath { get; }
    }
}
