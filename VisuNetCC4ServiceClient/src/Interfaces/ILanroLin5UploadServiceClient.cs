using System.ServiceModel;
using VisuNetServiceContracts;

namespace VisuNetLanroLin4ServiceClient.Interfaces
{
    /// <summary>
    /// Client channel of the device's upload service.
    /// </summary>
    [ServiceContract(
        Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Upload/2017/11",
        Name = "ILanroLin5UploadService")]
    public interface ILanroLin5UploadServiceClient : ILanroLin5UploadService, IClientChannel
    {
    }
}
