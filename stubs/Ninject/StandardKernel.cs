// Stand-in for the Ninject kernel: the binding and resolving calls the program makes, with
// constructor injection and implicit self-binding of concrete classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ninject
{
    /// <summary>
    /// Bind records a factory for each named service type in one dictionary, and To, ToSelf and
    /// ToMethod choose what that factory builds. InSingletonScope makes the factory keep its first
    /// result. Get resolves from that dictionary, or builds an unbound concrete class directly.
    /// </summary>
    public interface IContext
    {
    }

    public interface IBindingInSyntax
    {
        void InSingletonScope();
    }

    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax To<TImplementation>() where TImplementation : T;

        IBindingInSyntax ToSelf();

        IBindingInSyntax ToMethod(Func<IContext, T> method);
    }

    public interface IBindingToSyntax<T1, T2>
    {
        IBindingInSyntax To<TImplementation>() where TImplementation : T1, T2;
    }

    public interface IKernel
    {
        IBindingToSyntax<T> Bind<T>();

        IBindingToSyntax<T1, T2> Bind<T1, T2>();

        T Get<T>();
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();

        public IBindingToSyntax<T> Bind<T>() => new BindingSyntax<T>(this, new[] { typeof(T) });

        public IBindingToSyntax<T1, T2> Bind<T1, T2>() => new BindingSyntax<T1, T2>(this, new[] { typeof(T1), typeof(T2) });

        public T Get<T>() => (T)Get(typeof(T));

        /// <summary>
        /// The newest binding of a type wins. An unbound concrete class is built each time from
        /// its constructor with the most parameters that can all be resolved.
        /// </summary>
        private object Get(Type service)
        {
            Binding binding;
            lock (bindings)
            {
                bindings.TryGetValue(service, out binding);
            }

            if (binding != null)
            {
                return binding.Resolve();
            }

            if (service.IsAbstract || service.IsInterface || service.IsValueType || service.ContainsGenericParameters)
            {
                // Ninject throws its ActivationException for an unresolvable type; this stub
                // throws InvalidOperationException instead.
                throw new InvalidOperationException("No binding for " + service.FullName + ".");
            }

            return Create(service);
        }

        private object Create(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType)))
                {
                    return constructor.Invoke(parameters.Select(p => Get(p.ParameterType)).ToArray());
                }
            }

            throw new InvalidOperationException("No constructor of " + type.FullName + " can be resolved.");
        }

        private bool CanResolve(Type type)
        {
            lock (bindings)
            {
                if (bindings.ContainsKey(type))
                {
                    return true;
                }
            }

            return !type.IsAbstract && !type.IsInterface && !type.IsValueType && !type.IsPrimitive
                && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private void Add(IEnumerable<Type> services, Binding binding)
        {
            lock (bindings)
            {
                foreach (var service in services)
                {
                    // A repeated Bind of a service replaces the earlier binding here. Ninject
                    // keeps both, and Get then throws ActivationException because more than one
                    // binding matches.
                    bindings[service] = binding;
                }
            }
        }

        private class Binding : IBindingInSyntax
        {
            private readonly Func<object> factory;
            private bool singleton;
            private object instance;

            public Binding(Func<object> factory)
            {
                this.factory = factory;
            }

            public void InSingletonScope()
            {
                singleton = true;
            }

            public object Resolve()
            {
                if (!singleton)
                {
                    return factory();
                }

                lock (this)
                {
                    return instance ??= factory();
                }
            }
        }

        private class BindingSyntax<T> : IBindingToSyntax<T>
        {
            protected readonly StandardKernel kernel;
            private readonly Type[] services;

            public BindingSyntax(StandardKernel kernel, Type[] services)
            {
                this.kernel = kernel;
                this.services = services;
            }

            public IBindingInSyntax To<TImplementation>() where TImplementation : T => Bind(() => kernel.Create(typeof(TImplementation)));

            public IBindingInSyntax ToSelf() => Bind(() => kernel.Create(typeof(T)));

            public IBindingInSyntax ToMethod(Func<IContext, T> method) => Bind(() => method(kernel));

            protected IBindingInSyntax Bind(Func<object> factory)
            {
                var binding = new Binding(factory);
                kernel.Add(services, binding);
                return binding;
            }
        }

        private class BindingSyntax<T1, T2> : BindingSyntax<T1>, IBindingToSyntax<T1, T2>
        {
            public BindingSyntax(StandardKernel kernel, Type[] services) : base(kernel, services)
            {
            }

            IBindingInSyntax IBindingToSyntax<T1, T2>.To<TImplementation>() => Bind(() => kernel.Create(typeof(TImplementation)));
        }
    }
}
