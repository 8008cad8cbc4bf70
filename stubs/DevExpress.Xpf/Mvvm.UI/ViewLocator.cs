// Stand-in for DevExpress WPF types, written from this program's callers: the view locator the
// UI services find views by name with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Finds a view class by its simple name (or full name) in the given assemblies and creates it
    /// through its parameterless constructor.
    /// </summary>
    public class ViewLocator
    {
        private readonly Assembly[] assemblies;

        public ViewLocator(IEnumerable<Assembly> assemblies)
        {
            this.assemblies = assemblies.Where(x => x != null).Distinct().ToArray();
        }

        /// <summary>
        /// Until the program sets another, the entry assembly is searched; the services also
        /// search the assembly of the view model they show.
        /// </summary>
        public static ViewLocator Default { get; set; } = new ViewLocator(new[] { Assembly.GetEntryAssembly() });

        /// <summary>
        /// The new view, or null if no class has the name.
        /// </summary>
        public object ResolveView(string name)
        {
            var type = this.assemblies.SelectMany(GetTypes)
                .FirstOrDefault(x => !x.IsAbstract && (x.Name == name || x.FullName == name) && x.GetConstructor(Type.EmptyTypes) != null);
            return type == null ? null : Activator.CreateInstance(type);
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(x => x != null);
            }
        }
    }
}
