/*
 * Outcome kinds stored in UploadResultItem.Result; Success is value 0 and therefore the default.
 */
namespace VisuNetCC4.Infrastructure.DataTypes
{
    public enum UploadResult
    {
        Success,
        SecureTunnelSettingsError,
        RmError,
        Debug
    }
}
