/*
 * Edit model for one XmlUser in user management. Properties read and write the referenced user
 * directly and raise change notifications. PrivilegeService decides whether fields are editable
 * and whether the user can be deleted. INotifyDataErrorInfo validation checks that the user name
 * is not blank and that the user and single sign-on names do not clash with the other users in the
 * supplied list. The ChangePassword command opens a dialog and then stores or clears the password
 * on the user.
 */
namespace VisuNetCC4.Views.UserManagement
{
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;

  using DevExpress.Mvvm;
  using DevExpress.Mvvm.DataAnnotations;
  using DevExpress.Mvvm.POCO;

  using VisuNetCC4.Dialogs;
  using VisuNetCC4.Extensions;
  using VisuNetCC4.Models;
  using VisuNetCC4.Properties;
  using VisuNetCC4.Services;

  [POCOViewModel]
  public class UsersViewModel
    : NavigationViewModelBase, INotifyDataErrorInfo
  {
    private readonly IEnumerable<XmlUser> _users;
    private readonly XmlUser _referencedUser;
    private readonly PrivilegeService _privilegeService;

    public static UsersViewModel Create(PrivilegeService privilegeService, IEnumerable<XmlUser> users, XmlUser referencedUser)
    {
      return ViewModelSource<UsersViewModel>.Create(privilegeService, users, referencedUser, false);
    }

    public static UsersViewModel CreateForDesignTime(XmlUser referencedUser)
    {
      return ViewModelSource.Create(() => new UsersViewModel(null, null, referencedUser, designTime: true));
    }

    protected UsersViewModel(PrivilegeService privilegeService, IEnumerable<XmlUser> users, XmlUser referencedUser, bool designTime)
      : base()
    {
      _referencedUser = referencedUser;

      // At design time only the referenced user is kept; _users and _privilegeService stay null.
      if (designTime)
      {
        return;
      }
      
      _users = users;
      _privilegeService = privilegeService;
    }

    /// <summary>
    /// Gets a reference on the class XmlUser.
    /// </summary>
    public XmlUser ReferencedUser
    {
      get { return _referencedUser; }
    }

    /// <summary>
    /// Gets or sets the current user name.
    /// </summary>
    public string UserName
    {
      get { return _referencedUser.UserName; }
      set 
      {
        if (value != UserName)
        {
          _referencedUser.UserName = value;
          RaisePropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the current user name use for singple-on logon.
    /// </summary>
    public string SingleSignOnName
    {
      get { return _referencedUser.SingleSignOnName; }
      set
      {
        if (value != SingleSignOnName)
        {
          _referencedUser.SingleSignOnName = value;
          RaisePropertyChanged();
        }
      }
    }    

    /// <summary>
    /// Gets a value indicating if the user is an Admin.
    /// </summary>
    public bool IsAdminUser
    {
      get { return _referencedUser.IsAdminUser; }
    }

    /// <summary>
    /// Gets or sets the current user group id.
    /// </summary>
    public int UserGroupId
    {
      get { return _referencedUser.UserGroupId; }
      set 
      {
        if (value != UserGroupId)
        {
          _referencedUser.UserGroupId = value;
          RaisePropertyChanged();
        }
      }
    }

    /// <summary>
    /// Editing needs the CAN_EDIT_USERS privilege; FieldsAreReadOnly is its inverse for bindings.
    /// </summary>
    public bool CanEdit
    {
      get { return _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS); }
    }

    public bool FieldsAreReadOnly
    {
      get { return !CanEdit; }
    }

    public bool CanDelete
    {
      get
      {
        // Besides CAN_EDIT_USERS, deletion requires that the user is neither the one logged in nor an
        // admin.
        return _privilegeService.HasPrivilege(Privilege.CAN_EDIT_USERS) && ReferencedUser.Id != _privilegeService.CurrentUser.Id && !ReferencedUser.IsAdminUser;
      }
    }

    public object ParentVM
    {
      // Exposes the POCO parent view model as a bindable property, and OnParentViewModelChanged
      // raises its change.
      get { return ((ISupportParentViewModel)this).ParentViewModel; }
    }

    public UserType UserType
    {
      get { return _referencedUser.UserType; }
      set
      {
        if (value != UserType)
        {
          _referencedUser.UserType = value;
          // IsLocalUser and IsActiveDirectoryUser are derived from UserType, so their bindings are
          // notified too.
          RaisePropertiesChanged("UserType", "IsLocalUser", "IsActiveDirectoryUser");

          if (value == UserType.LocalUser)
          {
            // A local user keeps no single sign-on name; setting it through the property raises
            // SingleSignOnName when it was not already empty.
            SingleSignOnName = string.Empty;
          }
        }
      }
    }

    public bool IsLocalUser
    {
      get { return UserType == UserType.LocalUser; }
    }

    public bool IsActiveDirectoryUser
    {
      get { return UserType == UserType.ActiveDirectoryUser; }
    }

    [Command]
    public void ChangePassword()
    {
      IDialogService dialogService = GetService<IDialogService>();
      ChangePasswordDialogViewModel vm = new ChangePasswordDialogViewModel();
      // OK is enabled only while the dialog reports matching, valid passwords. Its execute action
      // is empty, and the result is handled after ShowDialog returns.
      UICommand okCommand = new UICommand
                            {
                              Caption = Strings.DialogButton_Okay,
                              IsDefault = false,
                              Command = new DelegateCommand<CancelEventArgs>(x => { }, x => vm.PasswordsMatch && vm.PasswordValid),
                              IsCancel = false,
                            };

      // Cancel, not OK, is both the default and the cancel button.
      UICommand cancelCommand = new UICommand
                                {
                                  Caption = Strings.DialogButton_Cancel,
                                  IsDefault = true,
                                  IsCancel = true
                                };

      UICommand result = dialogService.ShowDialog(
                                                  new[] { okCommand, cancelCommand },
                                                  "Change password of " + ReferencedUser.UserName,
                                                  nameof(ChangePasswordDialog),
                                                  vm);

      // Only the OK command instance counts as confirmation.
      if (result == okCommand)
      {
        // An empty password clears the stored one instead of setting an empty password.
        if (string.IsNullOrEmpty(vm.Password))
        {
          ReferencedUser.ClearPassword();
        }
        else
        {
          ReferencedUser.SetPassword(vm.Password);
        }

        RaisePropertyChanged("Password");
      }
    }

    /// <summary>
    /// Can-method that POCO generation pairs by name with the ChangePassword command; it disables
    /// the command when there is no user or no edit privilege.
    /// </summary>
    public bool CanChangePassword()
    {
      return ReferencedUser != null && CanEdit;
    }

    /// <summary>
    /// Is called when the 'ParentViewModel' property has changed its value.
    /// </summary>
    protected override void OnParentViewModelChanged(object parentViewModel)
    {
      base.OnParentViewModelChanged(parentViewModel);
      RaisePropertyChanged("ParentVM");
    }

    #region INotifyDataErrorInfo Members

    /// <summary>
    /// Handlers are neither stored nor invoked, so this view model never signals an error change by
    /// itself.
    /// </summary>
    public event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
      add { }
      remove { }
    }

    public bool HasErrors
    {
      get
      {
        // Recomputed from the current names on each read.
        return IsUserNameBlank() || IsUserNameDuplicated() || IsSsoNonEmptyAndDuplicated();
      }
    }

    public IEnumerable GetErrors(string propertyName)
    {
      // Errors are reported per property. For example, a blank UserName that another user also has
      // blank yields both messages, while SingleSignOnName can only yield the uniqueness one.
      if (propertyName == "UserName")
      {
        if (IsUserNameBlank())
        {
          yield return "User name must not be empty.";
        }

        if (IsUserNameDuplicated())
        {
          yield return "User name must be unique.";
        }
      }

      if (propertyName == "SingleSignOnName" && IsSsoNonEmptyAndDuplicated())
      {
        yield return "Single sign on name must be unique.";
      }
    }

    #endregion

    /// <summary>
    /// Excludes the referenced user by Id, so a user never clashes with itself even when it is in
    /// _users.
    /// </summary>
    private IEnumerable<XmlUser> OtherUsers()
    {
      return _users.Where(u => u.Id != _referencedUser.Id);
    }    

    private bool IsUserNameBlank()
    {
      return string.IsNullOrWhiteSpace(UserName);
    }

    private bool IsUserNameDuplicated()
    {
      // String == compares ordinally and case-sensitively, so "op" and "Op" count as different
      // names.
      return OtherUsers().Any(u => u.UserName == UserName);
    }

    private bool IsSsoNonEmptyAndDuplicated()
    {
      // Any number of users may have a blank single sign-on name; only a non-blank one must be
      // unique, compared exactly as in IsUserNameDuplicated.
      if (string.IsNullOrWhiteSpace(SingleSignOnName))
      {
        return false;
      }

      return OtherUsers().Any(u => u.SingleSignOnName == SingleSignOnName);
    }
  }
}
