/*
 * Selects whether the device list is shown as a table or as tiles.
 */
namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    public enum RmDevicesViewMode
    {
        TableMode,
        TileMode,
    }
}
