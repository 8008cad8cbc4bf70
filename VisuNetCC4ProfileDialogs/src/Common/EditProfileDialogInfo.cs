/*
 * Pairs a view type with a view model type and builds the view model through DevExpress
 * ViewModelSource. CreateViewModel turns the runtime ViewModelType into a call of the generic
 * Create by reflection, and Create passes ViewModelSource a lambda expression that calls the view
 * model's constructor taking a ProfileItem and an XmlRMDevice, with both arguments embedded as
 * constants.
 */
using System;
using System.Reflection;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;
using System.Linq;

namespace VisuNetCC4.ProfileDialogs.Common
{
    public class EditProfileDialogInfo
    {
        public Type ViewType { get; }

        public Type ViewModelType { get; }

        public EditProfileDialogInfo(Type viewType, Type viewModelType)
        {
            ViewType = viewType;
            ViewModelType = viewModelType;
        }

        public EditProfileBaseViewModel CreateViewModel(ProfileItem profile, XmlRMDevice device)
        {
            // The method is found by its name string, so renaming Create breaks this lookup at run
            // time; a ViewModelType not derived from EditProfileBaseViewModel fails the constraint
            // check in MakeGenericMethod.
            return (EditProfileBaseViewModel)GetType().GetMethod("Create", BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(ViewModelType)
                .Invoke(this, new object[] { profile, device });
        }

        private EditProfileBaseViewModel Create<TViewModel>(ProfileItem profile, XmlRMDevice device)
            where TViewModel : EditProfileBaseViewModel
        {
            return ViewModelSource.Create(GetConstructorExpression<TViewModel>(profile, device));
        }

        private Expression<Func<TViewModel>> GetConstructorExpression<TViewModel>(ProfileItem profile, XmlRMDevice device)
            where TViewModel : class
        {
            var constructor = GetConstructorThatTakesProfileItem<TViewModel>();
            var expressions = new Expression[] { Expression.Constant(profile), Expression.Constant(device) };
            return Expression.Lambda<Func<TViewModel>>(Expression.New(constructor, expressions));
        }

        private ConstructorInfo GetConstructorThatTakesProfileItem<TViewModel>()
        {
            // Single throws InvalidOperationException when the view model has no such public
            // constructor.
            return typeof(TViewModel)
                .GetConstructors()
                .Single(c => c.GetParameters().Length == 2
                            && c.GetParameters()[0].ParameterType == typeof(ProfileItem)
                            && c.GetParameters()[1].ParameterType == typeof(XmlRMDevice));
        }
    }
}
