using System.ServiceModel;
using VisuNetServiceContracts;

namespace VisuNetLanroLin4ServiceClient.Interfaces
{
    /// <summary>
    /// Duplex client channel of the device's maintenance service.
    /// </summary>
    [ServiceContract(
        Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Maintenance/2016/04",
        Name = "ILanroLin4MaintenanceService",
        CallbackContract = typeof(ILanroLin4MaintenanceServiceCallback),
        SessionMode = SessionMode.Required)]
    public interface ILanroLin4MaintenanceServiceClient : ILanroLin4MaintenanceService, IClientChannel
    {
    }
}
