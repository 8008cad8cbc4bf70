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
    /// [Command] marks a method that ViewModelSource makes a command for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    public interface IMetadataProvider<T>
    {
        void BuildMetadata(MetadataBuilder<T> builder);
    }

    public class MetadataBuilder<T>
    {
    }
}
