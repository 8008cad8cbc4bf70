/*
 * Device set view model whose filter accepts every RM device, so none is left out.
 */
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
	public class AllDevicesManagementViewModel : DeviceSetManagementViewModelBase
	{
		protected override bool ShouldIncludeRmDevice(RMDeviceManagementItem rm)
		{
			return true;
		}
	}
}
