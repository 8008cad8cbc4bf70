/*
 * An image entry exposing a display name, its file name and full path.
 */
namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public interface IImageItem
    {
        string DisplayedName { get; }

        string FileName { get; }

        string FullPath { get; }
    }
}
