// Stand-in for the DevExpress.Mvvm library: BindableBase, the change-notifying base class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    [Serializable]
    public abstract class BindableBase : INotifyPropertyChanged
    {
        private static readonly ConcurrentDictionary<Type, HashSet<string>> MethodNames = new ConcurrentDictionary<Type, HashSet<string>>();

        [NonSerialized]
        private Dictionary<string, object> propertyBag;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression)
        {
            return this.SetProperty(ref storage, value, GetPropertyName(expression));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.RaisePropertyChanged(propertyName);
            return true;
        }

        protected T GetProperty<T>(Expression<Func<T>> expression)
        {
            object value;
            if (this.propertyBag != null && this.propertyBag.TryGetValue(GetPropertyName(expression), out value))
            {
                return (T)value;
            }

            return default(T);
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            if (EqualityComparer<T>.Default.Equals(this.GetProperty(expression), value))
            {
                return false;
            }

            var name = GetPropertyName(expression);
            (this.propertyBag ?? (this.propertyBag = new Dictionary<string, object>()))[name] = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        /// <summary>
        /// Called without a name from a method or constructor rather than a property, it raises the
        /// change of all properties (an empty name).
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            var name = propertyName == null || MethodNames.GetOrAdd(this.GetType(), GetMethodNames).Contains(propertyName) ? string.Empty : propertyName;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            this.RaisePropertyChanged(GetPropertyName(expression));
        }

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            if (propertyNames == null || propertyNames.Length == 0)
            {
                this.RaisePropertyChanged(string.Empty);
                return;
            }

            foreach (var name in propertyNames)
            {
                this.RaisePropertyChanged(name);
            }
        }

        protected void RaisePropertiesChanged<T1, T2>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2)
        {
            this.RaisePropertiesChanged(GetPropertyName(expression1), GetPropertyName(expression2));
        }

        protected void RaisePropertiesChanged<T1, T2, T3, T4>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2, Expression<Func<T3>> expression3, Expression<Func<T4>> expression4)
        {
            this.RaisePropertiesChanged(GetPropertyName(expression1), GetPropertyName(expression2), GetPropertyName(expression3), GetPropertyName(expression4));
        }

        /// <summary>
        /// The names of the type's methods, its bases' included, that are not also property names.
        /// </summary>
        private static HashSet<string> GetMethodNames(Type type)
        {
            const BindingFlags declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var names = new HashSet<string> { ".ctor" };
            for (var t = type; t != null; t = t.BaseType)
            {
                names.UnionWith(t.GetMethods(declared).Select(m => m.Name));
            }

            for (var t = type; t != null; t = t.BaseType)
            {
                names.ExceptWith(t.GetProperties(declared).Select(p => p.Name));
            }

            return names;
        }

        internal static string GetPropertyName(LambdaExpression expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property, as in () => Property.", nameof(expression));
            }

            return member.Member.Name;
        }
    }
}
