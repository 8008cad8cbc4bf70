using System.ComponentModel;

namespace VisuNetCC4.Models
{
    [TypeConverter(typeof(UserTypeConverter))]
    public enum UserType
    {
        /// <summary>
        /// ActiveDirectoryUser implicitly takes the value 1; inserting a member between them shifts
        /// stored values.
        /// </summary>
        LocalUser = 0,
        ActiveDirectoryUser,
    }
}
