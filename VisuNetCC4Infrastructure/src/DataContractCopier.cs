using LanroLin.FactoryReset.Shared.Extensions;

namespace VisuNetCC4.Infrastructure
{
    public static class DataContractCopier
    {
        /// <summary>
        /// Copies an object through a DataContractSerializer round trip.
        /// </summary>
        public static T GetDeepCopy<T>(T source) => CopyExtensions.GetDeepCopy(source);
    }
}
