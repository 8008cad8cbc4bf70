// Stand-in for the DevExpress.Mvvm library: the POCO view model attributes and the metadata types.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// Marks a class that is meant to be created through ViewModelSource. It changes nothing itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class POCOViewModelAttribute : Attribute
    {
    }

    /// <summary>
    /// [Command] marks a method that ViewModelSource makes a command for; [Command(false)] keeps a
    /// public method from becoming one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute()
            : this(true)
        {
        }

        public CommandAttribute(bool isCommand)
        {
            this.IsCommand = isCommand;
        }

        public bool IsCommand { get; }
    }

    public interface IMetadataProvider<T>
    {
        void BuildMetadata(MetadataBuilder<T> builder);
    }

    public class MetadataBuilder<T>
    {
    }
}
