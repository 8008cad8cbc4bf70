using System.ServiceModel;
using VisuNetServiceContracts;

namespace VisuNetLanroLin4ServiceClient.Interfaces
{
    /// <summary>
    /// Client channel of the device's read service. Name and namespace are the service's, so the
    /// client finds its endpoint in the device's metadata.
    /// </summary>
    [ServiceContract(
        Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Service/2016/04",
        Name = "ILanroLin4Service",
        CallbackContract = typeof(ILanroLin4ServiceCallback),
        SessionMode = SessionMode.Required)]
    public interface ILanroLin4ServiceClient : ILanroLin4Service, IClientChannel
    {
    }
}
