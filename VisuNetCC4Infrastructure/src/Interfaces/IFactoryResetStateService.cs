namespace VisuNetCC4.Infrastructure.Interfaces
{
    /// <summary>
    /// Tells whether a device is being factory reset, so that its silence is not taken as offline.
    /// </summary>
    public interface IFactoryResetStateService
    {
        bool IsInsideFactoryResetState(string hostName);
    }
}
