namespace VisuNetCC4.Infrastructure.DataTypes
{
    public enum UploadResult
    {
        Ok,
        SecureTunnelSettingsError,
        RmError,
        Debug,

        /// <summary>
        /// The name the upload steps test for Ok.
        /// </summary>
        Success = Ok
    }
}
