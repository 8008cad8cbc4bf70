using System.ComponentModel;
using VisuNetCC4.Resources;
using VisuNetCC4.Resources.LanroLin5.VNCClient;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13.Enum
{

    /// <summary>
    /// VncEncryptionPluginTypeEnum.
    /// How to encrypt the session.
    /// NOT IMPLEMENTED YET!!!
    /// Valid Types: None, AES256-SHA1, ZipAESAES256-SHA1.
    /// </summary>
    [TypeConverter(typeof(VncEncryptionPluginTypeEnumConverter))]
    public enum VncEncryptionPluginTypeEnum
    {
        ///<summary>
        ///AES-128
        ///</summary>
        AES128,

        ///<summary>
        ///AES-256
        ///</summary>
        AES256,

        ///<summary>
        ///None
        ///</summary>
        None,

        ///<summary>
        ///Zip + AES128
        ///</summary>
        ZipAES128,

        ///<summary>
        ///Zip + AES256
        ///</summary>
        ZipAES256,

    }

    /// <summary>
    /// Localizes the display names under the "EncryptionPluginType" prefix. AES128 is value 0, so a
    /// zero value means AES128 rather than None.
    /// </summary>
    internal class VncEncryptionPluginTypeEnumConverter : EnumLocalizerTypeConverterBase<VncEncryptionPluginTypeEnum>
    {
        protected override System.Resources.ResourceManager ResourceManager
        {
            get { return VisuNetCC4.Resources.LanroLin5.VNCClient.Enums.ResourceManager; }
        }

        protected override string Prefix
        {
            get { return "EncryptionPluginType"; }
        }

    }

}
