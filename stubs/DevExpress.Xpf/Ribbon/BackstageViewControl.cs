// Stand-in for DevExpress WPF types, written from this program's callers: the backstage view of
// the ribbon's application menu.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>
    /// Lists its items on the left and shows the ControlPane of the selected tab beside them. A
    /// click on a button item closes it.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class BackstageViewControl : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(BackstageViewControl));

        private readonly StackPanel itemsPanel = new StackPanel { MinWidth = 120 };
        private readonly ContentControl pane = new ContentControl { Margin = new Thickness(10, 0, 0, 0) };
        private BackstageTabItem selectedTab;

        public BackstageViewControl()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(this.itemsPanel, Dock.Left);
            panel.Children.Add(this.itemsPanel);
            panel.Children.Add(this.pane);
            this.Content = panel;
            this.Items.CollectionChanged += this.OnItemsChanged;
        }

        public ObservableCollection<FrameworkElement> Items { get; } = new ObservableCollection<FrameworkElement>();

        public bool IsOpen
        {
            get => (bool)this.GetValue(IsOpenProperty);
            set => this.SetValue(IsOpenProperty, value);
        }

        public BackstageTabItem SelectedTab
        {
            get => this.selectedTab;
            set
            {
                this.selectedTab = value;
                this.pane.Content = value?.ControlPane;
                if (value != null)
                {
                    value.IsChecked = true;
                }
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (FrameworkElement item in e.OldItems ?? new FrameworkElement[0])
            {
                this.itemsPanel.Children.Remove(item);
            }

            foreach (FrameworkElement item in e.NewItems ?? new FrameworkElement[0])
            {
                this.itemsPanel.Children.Add(item);
                if (item is BackstageTabItem tab)
                {
                    tab.Checked += (s, args) => this.SelectedTab = tab;
                }
                else if (item is BackstageButtonItem button)
                {
                    button.Click += (s, args) => this.IsOpen = false;
                }
            }
        }
    }

    public class BackstageButtonItem : Button
    {
    }

    /// <summary>
    /// Content is the caption in the item list; ControlPane is what the backstage shows while the
    /// tab is selected.
    /// </summary>
    public class BackstageTabItem : RadioButton
    {
        public object ControlPane { get; set; }
    }
}
