// Stand-in for DevExpress WPF types, written from this program's callers: the bar (ribbon) items.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
    }

    public class BarButtonItem : Button
    {
        public event ItemClickEventHandler ItemClick;

        protected override void OnClick()
        {
            base.OnClick();
            this.ItemClick?.Invoke(this, new ItemClickEventArgs());
        }
    }

    /// <summary>
    /// CheckedChanged is raised after IsChecked changed, whether by a click or by code.
    /// </summary>
    public class BarCheckItem : ToggleButton
    {
        public event ItemClickEventHandler CheckedChanged;

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            this.CheckedChanged?.Invoke(this, new ItemClickEventArgs());
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            this.CheckedChanged?.Invoke(this, new ItemClickEventArgs());
        }
    }

    /// <summary>
    /// A context menu declared among a view's elements: it takes no room there, and ShowPopup
    /// opens its items at the given element with the view's DataContext.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class PopupMenu : FrameworkElement
    {
        private readonly ContextMenu menu = new ContextMenu();

        public PopupMenu()
        {
            this.Visibility = Visibility.Collapsed;
        }

        public ItemCollection Items => this.menu.Items;

        public void ShowPopup(UIElement control)
        {
            this.menu.DataContext = this.DataContext;
            this.menu.PlacementTarget = control;
            this.menu.IsOpen = true;
        }
    }
}
