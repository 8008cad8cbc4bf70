using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// Members have implicit values, Connecting = 0 up to Unknown = 5, so an uninitialized field of
	/// this type reads as Connecting.
	/// </summary>
	public enum ConnectionStatus
	{
		[Localize("ConnectionStatusConnecting")]
		Connecting,

		[Localize("ConnectionStatusConnected")]
		Connected,

		[Localize("ConnectionStatusReConnecting")]
		ReConnecting,

		[Localize("ConnectionStatusDisconnected")]
		DisConnected,

		[Localize("ConnectionStatusError")]
		Error,
		Unknown
	}

	public class ConnectionStatusConverter : EnumLocalizerTypeConverterBase<ConnectionStatus>
	{
		protected override System.Resources.ResourceManager ResourceManager { get { return Properties.Enums.ResourceManager; } }
	}
}
