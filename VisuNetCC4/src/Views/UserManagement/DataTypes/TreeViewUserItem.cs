/*
 * Tree node for a user, built like the group node. TreeName reads and writes the referenced user's
 * UserName. A weak PropertyChanged subscription, moved whenever ViewModel changes, re-raises
 * TreeName when UserName changes.
 */
namespace VisuNetCC4.Views.UserManagement.DataTypes
{
  using System.ComponentModel;
  using System.Windows;

  using VisuNetCC4.DataTypes;

  public class TreeViewUserItem : TreeViewItem
  {    
    /// <summary>
    /// Hides the base ViewModel with a typed one; a base value of another type makes the getter
    /// throw InvalidCastException.
    /// </summary>
    public new UsersViewModel ViewModel
    {
      get { return (UsersViewModel)base.ViewModel; }
      set
      {
        if (ViewModel != value)
        {
          if (ViewModel != null)
          {
            WeakEventManager<Models.XmlUser, PropertyChangedEventArgs>.RemoveHandler(
              ViewModel.ReferencedUser,
              nameof(Models.XmlUser.PropertyChanged),
              ReferencedUser_PropertyChanged);
          }

          base.ViewModel = value;

          if (ViewModel != null)
          {
            WeakEventManager<Models.XmlUser, PropertyChangedEventArgs>.AddHandler(
              ViewModel.ReferencedUser,
              nameof(Models.XmlUser.PropertyChanged),
              ReferencedUser_PropertyChanged);
          }

          RaisePropertyChanged();
        }
      }
    }

    private void ReferencedUser_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Models.XmlUser.UserName))
      {
        RaisePropertyChanged(nameof(TreeName));
      }
    }

    public override string TreeName
    {
      get
      {
        return ViewModel?.ReferencedUser?.UserName ?? string.Empty;
      }

      set
      {
        if (ViewModel.ReferencedUser.UserName != value)
        {
          ViewModel.ReferencedUser.UserName = value;

          // Raised here directly, so bindings update even if the user object does not report
          // UserName; when it does, the handler raises TreeName a second time.
          RaisePropertyChanged(nameof(TreeName));
        }
      }
    }
  }
}
