/*
 * Defines the two user kinds. The attached converter looks up each value's display text in the
 * shared Enums resources.
 */
using System.ComponentModel;
using VisuNetCC4.Shared.Localization;

namespace VisuNetCC4.Models
{
	[TypeConverter(typeof(UserTypeConverter))]
	public enum UserType
	{
		/// <summary>
		/// XmlUser stores this value as its integer and reads a missing attribute as 0, which is
		/// this member.
		/// </summary>
		LocalUser = 0,
		ActiveDirectoryUser,
	}

	class UserTypeConverter : EnumLocalizerTypeConverterBase<UserType>
	{
		protected override System.Resources.ResourceManager ResourceManager { get { return Properties.Enums.ResourceManager; } }
	}
}
