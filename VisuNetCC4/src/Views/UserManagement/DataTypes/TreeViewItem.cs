namespace VisuNetCC4.Views.UserManagement.DataTypes
{
  using System.ComponentModel;

  using VisuNetCC4.DataTypes;

  /// <summary>
  /// A TreeView item that supports sorting
  /// </summary>
  public abstract class TreeViewItem : TreeViewItemBase
  {
    private string treeName;

    /// <summary>
    /// Creates a new instance of the <see cref="TreeViewItem"/> class.
    /// </summary>
    public TreeViewItem()
    {
      // Child items are sorted ascending by TreeName.
      this.ItemsView.SortDescriptions.Add(new SortDescription(nameof(TreeName), ListSortDirection.Ascending));

      // Make sure the items get re-sorted when the display name changes
      this.ItemsView.LiveSortingProperties.Add(nameof(TreeName));
      // Live sorting re-sorts children when a TreeName changes, not only when items are added.
      this.ItemsView.IsLiveSorting = true;
    }

    /// <inheritdoc />
    public override string TreeName
    {
      get { return this.treeName; }
      set
      {
        // An equal value skips SetProperty, so no change notification is raised.
        if (value != treeName)
        {
          base.SetProperty(ref this.treeName, value, () => TreeName);
        }
      }
    }

    /// <inheritdoc />
    protected override void DisposeManagedResources()
    {
    }
  }
}
