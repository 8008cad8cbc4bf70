/*
 * Edits a dynamic group's name and its online, offline and other visibility flags. The view model
 * is a DevExpress POCO type created through ViewModelSource, which adds change notification to its
 * virtual properties. Values are either copied from an existing group or start at defaults. They
 * are written back either as a new XmlDynamicGroup or onto an existing one.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;

#pragma warning disable SA1600 // Elements should be documented

namespace VisuNetCC4.Dialogs
{
    /// <summary>
    /// Interaction logic for DynamicGroupDialog.xaml
    /// </summary>
    public partial class DynamicGroupDialog : UserControl
    {
        public DynamicGroupDialog()
        {
            this.InitializeComponent();
        }
    }

    [POCOViewModel]
    public class DynamicGroupDialogViewModel
    {
        /// <summary>
        /// Constructors are protected, so instances come only from these factories. Instantiating
        /// directly would bypass the generated notifying subclass.
        /// </summary>
        public static DynamicGroupDialogViewModel Create()
        {
            return ViewModelSource.Create(() => new DynamicGroupDialogViewModel());
        }

        public static DynamicGroupDialogViewModel Create(XmlDynamicGroup dynamicGroup)
        {
            return ViewModelSource.Create(() => new DynamicGroupDialogViewModel(dynamicGroup));
        }

        protected DynamicGroupDialogViewModel()
        {
        }

        /// <summary>
        /// Takes a snapshot of the group's values. Edits in the dialog do not touch the source
        /// until UpdateXmlDynamicGroup is called, and a null group throws here.
        /// </summary>
        protected DynamicGroupDialogViewModel(XmlDynamicGroup dynamicGroup)
        {
            this.Name = dynamicGroup.Name;
            this.ShowOnline = dynamicGroup.ShowOnline;
            this.ShowOffline = dynamicGroup.ShowOffline;
            this.ShowOther = dynamicGroup.ShowOther;
        }

        protected readonly Dictionary<string, bool> isInvalid = new Dictionary<string, bool>();

        public virtual bool ContainsError { get; set; }

        public virtual string Name { get; set; }

        public virtual bool ShowOffline { get; set; }

        public virtual bool ShowOnline { get; set; }

        public virtual bool ShowOther { get; set; }

        /// <summary>
        /// Used when adding a group. It builds a fresh object from the current dialog values.
        /// </summary>
        public XmlDynamicGroup CreateXmlDynamicGroup()
        {
            return new XmlDynamicGroup
            {
                Name = this.Name,
                ShowOnline = this.ShowOnline,
                ShowOffline = this.ShowOffline,
                ShowOther = this.ShowOther
            };
        }

        /// <summary>
        /// Used when editing. It overwrites the four fields on the caller's group in place.
        /// </summary>
        public void UpdateXmlDynamicGroup(ref XmlDynamicGroup dynamicGroup)
        {
            dynamicGroup.Name = this.Name;
            dynamicGroup.ShowOnline = this.ShowOnline;
            dynamicGroup.ShowOffline = this.ShowOffline;
            dynamicGroup.ShowOther = this.ShowOther;
        }
    }
}
