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
		Online,

		[Localize("ConnectionStatusReConnecting")]
		ReConnecting,

		[Localize("ConnectionStatusDisconnected")]
		Offline,

		[Localize("ConnectionStatusError")]
		Faulty,
		Unknown,

		/// <summary>
		/// The device refused the password; it waits for the right one.
		/// </summary>
		IncorrectPassword,

		/// <summary>
		/// The device does not answer because it is being factory reset.
		/// </summary>
		FactoryReset,

		/// <summary>
		/// The device refused the connection's security, e.g. because the clocks differ too much.
		/// </summary>
		ConnectionRefused
	}

	public class ConnectionStatusConverter : EnumLocalizerTypeConverterBase<ConnectionStatus>
	{
		protected override System.Resources.ResourceManager ResourceManager { get { return Properties.Enums.ResourceManager; } }
	}
}
