/*
 * Duplex, session-required read contract. Every operation leaves IsInitiating at its default of
 * true and none is terminating, so any call can open the session, and the session ends only when
 * the channel closes. Most operations return terminal state, such as information, online data,
 * windows, screenshots, certificates, profile states and file lists. A few take action: opening or
 * closing a profile, showing a notification, and starting or stopping cleanup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using VisuNetServiceContracts.DataTypes;

namespace VisuNetServiceContracts
{
    [ServiceContract(
        Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Service/2016/04",
        Name = "ILanroLin4Service",
        CallbackContract = typeof(ILanroLin4ServiceCallback),
        SessionMode = SessionMode.Required)]
    public interface ILanroLin4Service
    {
        [OperationContract()]
        Task<Int32> IsAliveAsync();

        [OperationContract()]
        Task<LanroLinInformation> GetLanroLinInformationAsync();

        [OperationContract()]
        Task<DeviceOnlineData> GetDeviceOnlineDataAsync();

        [OperationContract()]
        Task<String> GetServiceVersionAsync();

        [OperationContract()]
        Task<ServiceInformation[]> GetServiceInterfacesAsync();

        [OperationContract()]
        Task<String> GetServiceHostUriAsync();

        [OperationContract()]
        Task<WindowInformation[]> GetOpenWindowsAsync();

        [OperationContract()]
        Task<string> GetImageHistoryAsync();

        [OperationContract()]
        Task<byte[]> GetScreenshotAsync(int display, int resolutionX, int resolutionY);

        /// <summary>
        /// Obsolete only warns callers at compile time; the operation stays in the contract.
        /// </summary>
        [Obsolete("Obsolete since Version 1.2")]
        [OperationContract()]
        Task<AutoConnectInformation[]> GetAutoConnectInformationAsync();

        /// <summary>
        /// The LocalMachine default applies only to callers compiled against this interface; WCF
        /// metadata does not carry it.
        /// </summary>
        [OperationContract()]
        Task<List<string>> GetCertificateStoreNamesAsync(System.Security.Cryptography.X509Certificates.StoreLocation storeLocation = StoreLocation.LocalMachine);

        [OperationContract()]
        Task<List<string>> GetCertificatesInStoreAsync(string storeName, System.Security.Cryptography.X509Certificates.StoreLocation storeLocation = StoreLocation.LocalMachine);

        /// <summary>
        /// WCF drops a trailing Async from a Task method's operation name. This method and the
        /// others without the suffix keep their names on the wire as written.
        /// </summary>
        [OperationContract()]
        Task<List<ProfileStateDataContract>> GetProfileStates();

        [OperationContract()]
        Task OpenProfile(string uuid);

        [OperationContract()]
        Task CloseProfile(string uuid);

        /// <summary>
        /// Each argument is a nullable bool, so a caller can send null for any of the three inputs.
        /// </summary>
        [OperationContract()]
        Task<bool> SetLocalInputStateAsync(Nullable<bool> mouseEnabled, Nullable<bool> keyboardEnabled, Nullable<bool> touchscreenEnabled);

        [OperationContract()]
        Task ShowNotificationAsync(string title, string text);

        [OperationContract()]
        Task OpenTaskSwitcherAsync();

        [OperationContract()]
        Task<string> GetImageTxtContentAsync();

        [OperationContract()]
        Task<string> GetFactoryResetLogAsync();

        [OperationContract()]
        Task<string> StartCleanup();

        [OperationContract()]
        Task<string> StopCleanup();

        [OperationContract()]
        Task<CleanupStatusReport> GetCleanupStatus();

        [OperationContract()]
        Task<List<String>> DirFileAsync(int path);

        [OperationContract()]
        Task<byte[]> GetImageThumbnailAsync(string fileName, int path, int resolutionX, int resolutionY);
    }

    /// <summary>
    /// Callback contract of the read service; it has no operations, so the client opens a plain
    /// duplex channel with an empty callback instance.
    /// </summary>
    [ServiceContract]
    public interface ILanroLin4ServiceCallback
    {
    }
}
