using Ninject;

namespace VisuNetCC4.Infrastructure
{
    /// <summary>
    /// The one kernel of the process; IoCInitializer registers the services in it.
    /// </summary>
    public class IoC
    {
        public static IoC Instance { get; } = new IoC();

        public IKernel Kernel { get; } = new StandardKernel();

        public T Get<T>()
        {
            return Kernel.Get<T>();
        }
    }
}
