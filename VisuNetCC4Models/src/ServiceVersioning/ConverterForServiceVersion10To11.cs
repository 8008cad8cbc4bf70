/*
 * Converts saved device data between service versions 1.0 and 1.1 by translating the touch screen
 * selection between the TouchTypeEnum field SelectedTouchScreen and the string field
 * SelectedTouchScreenView. Upgrade maps the enum to a view name. Downgrade maps the view name back
 * to the enum and then clears the string field.
 */
using VisuNetServiceContracts;

namespace VisuNetCC4.Models.ServiceVersioning
{
    public class ConverterForServiceVersion10To11 : ConverterForServiceVersionBase
    {
        public override System.Version ConvertsFromVersion
        {
            get { return new System.Version("1.0"); }
        }

        public override System.Version ConvertsToVersion
        {
            get { return new System.Version("1.1"); }
        }

        protected override void Upgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            this.Patch_TouchTypeEnum_to_SelectedTouchScreenView(rmInfo.ShellInformationData);
        }

        protected override void Downgrade(ref XmlRMDeviceOfflineData rmInfo)
        {
            // Matching is exact and case-sensitive, so any other view name, including "None" or
            // null, falls back to TouchTypeEnum.None.
            switch (rmInfo.ShellInformationData.GlobalSettings.SelectedTouchScreenView)
            {
                case "ELOTouchSettings":
                    rmInfo.ShellInformationData.GlobalSettings.SelectedTouchScreen = TouchTypeEnum.ELO;
                    break;
                case "TSHARCTouchSettings":
                    rmInfo.ShellInformationData.GlobalSettings.SelectedTouchScreen = TouchTypeEnum.TSHARC;
                    break;
                default:
                    rmInfo.ShellInformationData.GlobalSettings.SelectedTouchScreen = TouchTypeEnum.None;
                    break;
            }

            // Nulling the view field leaves only the enum to describe the selection in 1.0 data.
            rmInfo.ShellInformationData.GlobalSettings.SelectedTouchScreenView = null;
        }

        private void Patch_TouchTypeEnum_to_SelectedTouchScreenView(LanroLinInformation shellInformation)
        {
            // ELO and TSHARC get their settings view names, and every other enum value becomes the
            // literal "None", which Downgrade turns back into TouchTypeEnum.None.
            switch (shellInformation.GlobalSettings.SelectedTouchScreen)
            {
                case TouchTypeEnum.ELO:
                    shellInformation.GlobalSettings.SelectedTouchScreenView = "ELOTouchSettings";
                    break;
                case TouchTypeEnum.TSHARC:
                    shellInformation.GlobalSettings.SelectedTouchScreenView = "TSHARCTouchSettings";
                    break;
                default:
                    shellInformation.GlobalSettings.SelectedTouchScreenView = "None";
                    break;
            }
        }
    }
}
