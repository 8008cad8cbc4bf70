// Stand-in for DevExpress WPF types, written from this program's callers: the ViewModelSource
// markup extension that gives a view its POCO view model.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Markup;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// {dxmvvm:ViewModelSource Type={x:Type X}} creates X through POCO.ViewModelSource.Create, so
    /// its constructor may be protected.
    /// </summary>
    public class ViewModelSourceExtension : MarkupExtension
    {
        private static readonly MethodInfo CreateMethod = typeof(POCO.ViewModelSource).GetMethods()
            .Single(x => x.Name == nameof(POCO.ViewModelSource.Create) && x.GetParameters().Length == 0);

        public Type Type { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                return CreateMethod.MakeGenericMethod(this.Type).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
