/*
 * Pairs an upload outcome with a message; both properties can be set freely.
 */
namespace VisuNetCC4.Infrastructure.DataTypes
{
    public class UploadResultItem
    {
        public UploadResult Result { get; set; }

        public string Message { get; set; }
    }
}
