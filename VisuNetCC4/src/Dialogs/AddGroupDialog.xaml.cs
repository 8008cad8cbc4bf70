/*
 * Dialog control plus a POCO view model that holds the folder name entered for a new group.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;

namespace VisuNetCC4.Dialogs
{
    public partial class AddGroupDialog : UserControl
    {
        public AddGroupDialog()
        {
            InitializeComponent();
        }
    }

    [POCOViewModel()]
    public class AddGroupDeviceModel : ViewModelBase
    {
        /// <summary>
        /// Use this factory, because the constructor is protected and ViewModelSource.Create
        /// supplies the POCO subclass.
        /// </summary>
        public static AddGroupDeviceModel Create()
        {
            return ViewModelSource.Create<AddGroupDeviceModel>();
        }

        protected AddGroupDeviceModel()
        {

        }

        /// <summary>
        /// Virtual so the generated POCO subclass can raise property-change notifications for
        /// bindings.
        /// </summary>
        public virtual string Foldername { get; set; }
   }
}
