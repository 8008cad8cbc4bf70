// Stand-in for the DevExpress.Mvvm library: the service container a view model's services live in.
using System.Collections.Generic;

namespace DevExpress.Mvvm
{
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface IServiceContainer
    {
        void RegisterService(object service);

        void RegisterService(string key, object service);

        void UnregisterService(object service);

        T GetService<T>() where T : class;

        T GetService<T>(string key) where T : class;
    }

    /// <summary>
    /// Holds the services the views register for one view model. A service not found here is looked
    /// up in the parent view model's container.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly object owner;
        private readonly List<KeyValuePair<string, object>> services = new List<KeyValuePair<string, object>>();

        public ServiceContainer(object owner)
        {
            this.owner = owner;
        }

        public void RegisterService(object service)
        {
            this.RegisterService(null, service);
        }

        public void RegisterService(string key, object service)
        {
            this.UnregisterService(service);
            this.services.Add(new KeyValuePair<string, object>(string.IsNullOrEmpty(key) ? null : key, service));
        }

        public void UnregisterService(object service)
        {
            this.services.RemoveAll(x => ReferenceEquals(x.Value, service));
        }

        public T GetService<T>() where T : class
        {
            return this.GetService<T>(null);
        }

        /// <summary>
        /// Without a key, a service registered without a key is preferred; the latest registered wins.
        /// </summary>
        public T GetService<T>(string key) where T : class
        {
            var found = this.Find<T>(string.IsNullOrEmpty(key) ? null : key, true);
            if (found == null && string.IsNullOrEmpty(key))
            {
                found = this.Find<T>(null, false);
            }

            if (found != null)
            {
                return found;
            }

            var parent = (this.owner as ISupportParentViewModel)?.ParentViewModel as ISupportServices;
            return parent != null && parent != this.owner ? parent.ServiceContainer.GetService<T>(key) : null;
        }

        private T Find<T>(string key, bool matchKey) where T : class
        {
            for (int i = this.services.Count - 1; i >= 0; i--)
            {
                if ((!matchKey || this.services[i].Key == key) && this.services[i].Value is T service)
                {
                    return service;
                }
            }

            return null;
        }
    }
}
