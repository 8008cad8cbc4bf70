using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using DevExpress.Mvvm;

namespace VisuNetCC4.DataTypes
{
    /// <summary>
    /// A node of a navigation tree. Setting Parent moves the node into the parent's Items.
    /// </summary>
    public abstract class TreeViewItemBase : BindableBase, IDisposable
    {
        private TreeViewItemBase parent;
        private object viewModel;
        private bool isExpanded;
        // Held as ICollectionView, so the class loads where only WindowsBase is present.
        private ICollectionView itemsView;
        private INotifyPropertyChanged named;

        public ObservableCollection<TreeViewItemBase> Items { get; } = new ObservableCollection<TreeViewItemBase>();

        /// <summary>
        /// The children as the tree shows them; made when first read.
        /// </summary>
        public ListCollectionView ItemsView => (ListCollectionView)(itemsView ?? (itemsView = new ListCollectionView(Items)));

        public abstract string TreeName { get; set; }

        public virtual object ViewModel
        {
            get { return viewModel; }
            set { SetProperty(ref viewModel, value, () => ViewModel); }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value, () => IsExpanded); }
        }

        public TreeViewItemBase Parent
        {
            get { return parent; }
            set
            {
                parent?.Items.Remove(this);
                parent = value;
                parent?.Items.Add(this);
                RaisePropertyChanged(() => Parent);
            }
        }

        public void Dispose()
        {
            if (named != null)
            {
                named.PropertyChanged -= Named_PropertyChanged;
            }

            DisposeManagedResources();
        }

        /// <summary>
        /// TreeName follows the Name of the item the node shows, until the node is disposed.
        /// </summary>
        protected void FollowName(INotifyPropertyChanged item)
        {
            named = item;
            item.PropertyChanged += Named_PropertyChanged;
        }

        protected virtual void DisposeManagedResources()
        {
        }

        private void Named_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                RaisePropertyChanged(nameof(TreeName));
            }
        }
    }
}
