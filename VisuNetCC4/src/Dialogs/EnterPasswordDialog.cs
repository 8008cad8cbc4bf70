/*
 * Collects a password for a host. It is a DevExpress POCO view model, created only through Create
 * so that its virtual properties raise change notification.
 */
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for EnterPasswordDialog.xaml
    /// </summary>
    public partial class EnterPasswordDialog : UserControl
    {
        public EnterPasswordDialog()
        {
            this.InitializeComponent();
        }
    }

    [POCOViewModel]
    public class EnterPasswordViewModel : ViewModelBase
    {
        public static EnterPasswordViewModel Create()
        {
            return ViewModelSource.Create(() => new EnterPasswordViewModel());
        }

        protected EnterPasswordViewModel()
        {
            // The designer gets a sample password so the field is not empty at design time. At
            // runtime it starts unset.
            if (IsInDesignMode)
            {
                this.Password = "foo";
            }
        }

        public virtual string Host { get; set; }

        public virtual string Password { get; set; }
    }
}
