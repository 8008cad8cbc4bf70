using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.Models
{
	/// <summary>
	/// These numbers are written to the project file as integers; keep them stable.
	/// </summary>
	public enum UserType
	{
		[Localize("UserTypeUser")]
		User = 0,

		[Localize("UserTypeAdmin")]
		Admin = 1,

		[Localize("UserTypeSystem")]
		System = 2
	}

	class UserTypeConverter : EnumLocalizerTypeConverterBase<UserType>
	{
		protected override System.Resources.ResourceManager ResourceManager { get { return Properties.Enums.ResourceManager; } }
	}
}
