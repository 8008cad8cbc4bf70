/*
 * Upload contract with one operation that takes a FileUploadMessage, with no session mode or
 * callback. PathTypeEnum numbers path kinds, with 0 as Invalid, the value an unset int takes.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace VisuNetServiceContracts
{
    public enum PathTypeEnum
    {
        Invalid = 0,
        Update = 1,
        Wallpaper = 2,
        Logo = 3
    }

    [ServiceContract(
        Namespace = "http://dordevel-quadalio.com/VisuNetCC4/Upload/2017/11",
        Name = "ILanroLin5UploadService")]
    public interface ILanroLin5UploadService
    {
        [OperationContract]
        Task UploadFileAsync(FileUploadMessage msg);
    }
}
