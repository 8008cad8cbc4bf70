// Stand-in for DevExpress WPF types, written from this program's callers: how the UI services
// make a view for a view model.
using System;
using System.Reflection;
using System.Windows;

namespace DevExpress.Mvvm.UI
{
    internal static class ViewHelper
    {
        /// <summary>
        /// The view named documentType, with viewModel as its DataContext; without a view model the
        /// view keeps its own. The view model gets the parent view model and the parameter when
        /// they are given. Besides the default locations, the view is looked for in the assemblies
        /// of the view model and of the parent view model.
        /// </summary>
        public static FrameworkElement CreateView(string documentType, object viewModel, object parameter, object parentViewModel, out object effectiveViewModel)
        {
            var view = ViewLocator.Default.ResolveView(documentType)
                ?? new ViewLocator(new[] { GetDeclaredAssembly(viewModel), GetDeclaredAssembly(parentViewModel) }).ResolveView(documentType);
            var element = view as FrameworkElement ?? throw new InvalidOperationException($"No view named '{documentType}' was found.");
            if (viewModel != null)
            {
                element.DataContext = viewModel;
            }

            effectiveViewModel = element.DataContext;
            if (parentViewModel != null && effectiveViewModel is ISupportParentViewModel child)
            {
                child.ParentViewModel = parentViewModel;
            }

            if (parameter != null && effectiveViewModel is ISupportParameter withParameter)
            {
                withParameter.Parameter = parameter;
            }

            return element;
        }

        /// <summary>
        /// The assembly of the view model's class; for a class ViewModelSource generated, that of
        /// the class it derives from.
        /// </summary>
        private static Assembly GetDeclaredAssembly(object viewModel)
        {
            var type = viewModel?.GetType();
            while (type != null && type.Assembly.IsDynamic)
            {
                type = type.BaseType;
            }

            return type?.Assembly;
        }
    }
}
