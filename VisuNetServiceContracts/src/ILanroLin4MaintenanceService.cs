/*
 * Duplex, session-required contract for maintenance work. WCF refuses an operation marked
 * IsInitiating = false unless an earlier initiating call opened the session. A client therefore
 * starts with EnterMaintenanceModeAsync, ForceMaintenanceModeAsync, MaintenanceModeKeepAliveAsync,
 * or an operation that leaves IsInitiating at its default. LeaveMaintenanceModeAsync ends the
 * session. The callback contract lets the service push status messages over the same session.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

using LanroLin.FactoryReset.Shared.Models.AutoRunScript;
using VisuNetServiceContracts.DataContracts;

namespace VisuNetServiceContracts
{
    [ServiceContract(Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Maintenance/2016/04", Name = "ILanroLin4MaintenanceService", CallbackContract = typeof(ILanroLin4MaintenanceServiceCallback), SessionMode = SessionMode.Required)]
    public interface ILanroLin4MaintenanceService
    {
        /// <summary>
        /// An AuthenticationException can come back as a declared fault. The default for force
        /// exists only in C#; it is not part of the WCF contract.
        /// </summary>
        [FaultContract(typeof(AuthenticationException))]
        [OperationContract(IsInitiating = true)]
        Task<EnterMaintenanceModeResponse> EnterMaintenanceModeAsync(Int32 timeout, bool force = false);

        [OperationContract(IsInitiating = true)]
        Task ForceMaintenanceModeAsync();

        [OperationContract(IsInitiating = true)]
        Task MaintenanceModeKeepAliveAsync();

        /// <summary>
        /// Terminating: WCF closes the session once this call completes. Further calls need a new
        /// channel and must start with an initiating operation.
        /// </summary>
        [OperationContract(IsInitiating = true, IsTerminating = true)]
        Task LeaveMaintenanceModeAsync();

        /// <summary>
        /// Obsolete only warns at compile time; the operation stays in the contract and on the
        /// wire.
        /// </summary>
        [Obsolete("Obsolete since Version 2.0")]
        [OperationContract(IsInitiating = false)]
        Task<bool> IsUpdateShareAvailableAsync();

        [Obsolete("Obsolete since Version 2.0")]
        [OperationContract(IsInitiating = false)]
        Task<bool> SetUpdateShareEnableAsync(bool enable);

        [OperationContract(IsInitiating = false)]
        Task<bool> PerformUpdateAsync(string filename);

        [OperationContract(IsInitiating = false)]
        Task<bool> RemoveOldFirmwareFilesAsync();

        [OperationContract(IsInitiating = false)]
        Task<string> ExecuteCmdAsync(string cmd);

        [Obsolete("Obsolete since Version 1.2")]
        [OperationContract(IsInitiating = false)]
        Task<bool> SetAutoConnectInformationAsync(AutoConnectInformation[] autoConnectSettings);

        [OperationContract(IsInitiating = false)]
        Task<bool> SetLanroLinInformationAsync(LanroLinInformation information, RequiredRestartMode restartMode = RequiredRestartMode.NoRestartRequired);

        [OperationContract(IsInitiating = false)]
        Task<bool> CloseWindowAsync(WindowInformation title);

        [OperationContract(IsInitiating = false)]
        Task<bool> CloseAllWindowsAsync();

        /// <summary>
        /// With no IsInitiating setting the value is true, so this operation and the others without
        /// the setting may open a session on their own.
        /// </summary>
        [OperationContract()]
        Task<bool> RestartLanroLinAsync();

        [OperationContract()]
        Task<bool> RestartDeviceAsync();

        [OperationContract()]
        Task<bool> ShutdownDeviceAsync();

        [OperationContract(IsInitiating = false)]
        Task<bool> SetPasswordAsync(UserEnum user, String newPassword);

        [OperationContract(IsInitiating = false)]
        Task<bool> ImportCertificateAsync(byte[] certBytes, string storeName, string password = "", System.Security.Cryptography.X509Certificates.StoreLocation storeLocation = System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);

        [OperationContract()]
        Task<bool> SetWriteFilterAndRestartDeviceAsync(bool enableWriteFilter);

        [OperationContract()]
        Task<bool> ExecuteFactoryResetAutoRunScriptAsync(AutoRunScript autoRunScript, string networkSharePlainPassword);

        [OperationContract(IsInitiating = false)]
        Task DeleteFileAsync(string filename, int path);
    }

    [ServiceContract]
    public interface ILanroLin4MaintenanceServiceCallback
    {
        /// <summary>
        /// One-way: the service does not wait for a reply, and an exception in the client's handler
        /// is not returned to it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnUpdateStatusChanged(String message, bool enableClose = false, bool isError = false);

        /// <summary>
        /// This member has no OperationContract, so nothing of it crosses the channel; it serves
        /// only the client's implementation.
        /// </summary>
        event EventHandler<UpdateStatusChangedEventArgs> UpdateStatusChanged;

    }
}
