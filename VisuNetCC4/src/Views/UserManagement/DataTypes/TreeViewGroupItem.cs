/*
 * Tree node for a user group that shows the group's Name as TreeName. Setting ViewModel moves a
 * weak PropertyChanged subscription from the old referenced group to the new one. Name changes are
 * forwarded as TreeName changes, so the live sorting set up in TreeViewItem re-sorts the node.
 */
namespace VisuNetCC4.Views.UserManagement.DataTypes
{
  using System.ComponentModel;
  using System.Windows;

  using VisuNetCC4.DataTypes;

  public class TreeViewGroupItem : TreeViewItem
  {    
    public GroupsViewModel ViewModel
    {
      get { return (GroupsViewModel)base.ViewModel; }
      set
      {
        if (ViewModel != value)
        {
          // Detaching first keeps a replaced group from raising TreeName on this node, and the
          // weak manager does not keep the node alive.
          if (ViewModel != null)
          {
            WeakEventManager<Models.XmlUserGroup, System.ComponentModel.PropertyChangedEventArgs>.RemoveHandler(
              ViewModel.ReferencedGroup,
              nameof(Models.XmlUserGroup.PropertyChanged),
              ReferencedGroup_PropertyChanged);
          }

          base.ViewModel = value;

          if (ViewModel != null)
          {
            WeakEventManager<Models.XmlUserGroup, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(
              ViewModel.ReferencedGroup,
              nameof(Models.XmlUserGroup.PropertyChanged),
              ReferencedGroup_PropertyChanged);
          }

          RaisePropertyChanged();
        }
      }
    }    

    private void ReferencedGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Models.XmlUserGroup.Name))
      {
        RaisePropertyChanged(nameof(TreeName));
      }
    }

    public int Id
    {
      get
      {
        // Unlike TreeName, this has no null fallback; ViewModel and its group must be set.
        return ViewModel.ReferencedGroup.Id;
      }
    }    

    public override string TreeName
    {
      get
      {
        return ViewModel?.ReferencedGroup?.Name ?? string.Empty;
      }

      set
      {
        // Writes through to the group; the TreeName notification arrives through
        // ReferencedGroup_PropertyChanged when the group reports Name.
        if (ViewModel.ReferencedGroup.Name != value)
        {
          ViewModel.ReferencedGroup.Name = value;
        }
      }
    }
  }
}
