/*
 * Attached property whose value names a property on the PasswordBox's DataContext; each password
 * change is written to that property by reflection.
 */
using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Views
{
    /// <summary>
    /// PasswordBox.Password cannot be bound: this writes each change to the named property of the
    /// box's DataContext.
    /// </summary>
    public static class PasswordBoxBinding
    {
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.RegisterAttached(
            "PropertyName", typeof(string), typeof(PasswordBoxBinding), new PropertyMetadata(null, OnPropertyNameChanged));

        public static string GetPropertyName(DependencyObject element) => (string)element.GetValue(PropertyNameProperty);

        public static void SetPropertyName(DependencyObject element, string value) => element.SetValue(PropertyNameProperty, value);

        /// <summary>
        /// The handler reads the property name at the time of each change. With no DataContext, or
        /// no public property of that name, nothing is written.
        /// </summary>
        private static void OnPropertyNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PasswordBox)d).PasswordChanged += (sender, args) =>
            {
                var box = (PasswordBox)sender;
                box.DataContext?.GetType().GetProperty(GetPropertyName(box))?.SetValue(box.DataContext, box.Password);
            };
        }
    }
}
