// Stand-in for the DevExpress.Mvvm library: ViewModelSource and the POCO view model extensions.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Implemented by every class ViewModelSource generates.
    /// </summary>
    public interface IPOCOViewModel
    {
        void RaisePropertyChanged(string propertyName);
    }

    /// <summary>
    /// Creates view models as instances of a generated subclass (see POCOTypeBuilder): virtual
    /// properties raise PropertyChanged and public methods get XCommand properties.
    /// </summary>
    public static class ViewModelSource
    {
        public static T Create<T>() where T : class
        {
            return (T)Construct(POCOTypeBuilder.GetPOCOType(typeof(T)), Type.EmptyTypes, new object[0]);
        }

        /// <summary>
        /// Calls the generated class's counterpart of the constructor the expression names (which may
        /// be protected) with the expression's arguments.
        /// </summary>
        public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class
        {
            var newExpression = constructorExpression.Body as NewExpression;
            if (newExpression == null)
            {
                throw new ArgumentException("The expression must be a constructor call, as in () => new T(...).", nameof(constructorExpression));
            }

            var parameterTypes = newExpression.Constructor.GetParameters().Select(p => p.ParameterType).ToArray();
            var arguments = newExpression.Arguments.Select(Evaluate).ToArray();
            return (T)Construct(POCOTypeBuilder.GetPOCOType(newExpression.Constructor.DeclaringType), parameterTypes, arguments);
        }

        internal static object Construct(Type pocoType, Type[] parameterTypes, object[] arguments)
        {
            var constructor = pocoType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, parameterTypes, null);
            if (constructor == null)
            {
                throw new MissingMethodException(pocoType.BaseType.FullName, ".ctor");
            }

            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static object Evaluate(Expression expression)
        {
            if (expression is ConstantExpression constant)
            {
                return constant.Value;
            }

            if (expression is MemberExpression member && member.Member is FieldInfo field && member.Expression is ConstantExpression closure)
            {
                return field.GetValue(closure.Value);
            }

            return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile()();
        }
    }

    public static class ViewModelSource<T> where T : class
    {
        public static T Create<T1, T2>(T1 arg1, T2 arg2)
        {
            return Construct(new[] { typeof(T1), typeof(T2) }, arg1, arg2);
        }

        public static T Create<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            return Construct(new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }, arg1, arg2, arg3, arg4);
        }

        private static T Construct(Type[] parameterTypes, params object[] arguments)
        {
            return (T)ViewModelSource.Construct(POCOTypeBuilder.GetPOCOType(typeof(T)), parameterTypes, arguments);
        }
    }

    public static class POCOViewModelExtensions
    {
        /// <summary>
        /// A view model that does not implement ISupportServices gives null here, unlike the
        /// library, which throws for such an object instead of returning null.
        /// </summary>
        public static TService GetService<TService>(this object viewModel) where TService : class
        {
            return (viewModel as ISupportServices)?.ServiceContainer.GetService<TService>();
        }

        public static TService GetService<TService>(this object viewModel, string key) where TService : class
        {
            return (viewModel as ISupportServices)?.ServiceContainer.GetService<TService>(key);
        }

        public static IAsyncCommand GetAsyncCommand<T>(this T viewModel, Expression<Func<T, Task>> methodExpression)
        {
            return FindCommand(viewModel, methodExpression) as IAsyncCommand
                ?? throw new InvalidOperationException("The view model has no async command for this method; create it through ViewModelSource.");
        }

        public static void RaisePropertyChanged<T, TProperty>(this T viewModel, Expression<Func<T, TProperty>> propertyExpression)
        {
            ((IPOCOViewModel)viewModel).RaisePropertyChanged(BindableBase.GetPropertyName(propertyExpression));
        }

        public static void RaiseCanExecuteChanged<T>(this T viewModel, Expression<Action<T>> methodExpression)
        {
            (FindCommand(viewModel, methodExpression) as IDelegateCommand)?.RaiseCanExecuteChanged();
        }

        internal static string GetCommandName(MethodInfo method)
        {
            var name = method.Name.EndsWith("Async", StringComparison.Ordinal) ? method.Name.Substring(0, method.Name.Length - 5) : method.Name;
            return name + "Command";
        }

        /// <summary>
        /// The XCommand property value for the method the expression calls; null if there is none.
        /// </summary>
        internal static object FindCommand(object viewModel, LambdaExpression methodExpression)
        {
            var call = methodExpression.Body as MethodCallExpression;
            if (call == null)
            {
                throw new ArgumentException("The expression must be a method call, as in x => x.Method().", nameof(methodExpression));
            }

            var name = GetCommandName(call.Method);
            var property = viewModel.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
            return property?.GetValue(viewModel);
        }
    }
}
