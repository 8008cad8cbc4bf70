/*
 * Code-behind for the device tree. Right-clicking a node selects it and opens the context menu for
 * its kind. Left release and arrow keys update the view model's selection, and the Delete key and
 * Ctrl+V run view model commands. A device is dragged in four steps that share the fields below: a
 * left press records the candidate, moving more than 6 pixels starts the drag, dropping on a group
 * or root item reassigns the device, and EndDragAndDrop clears the state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VisuNetCC4.DataTypes;
using VisuNetCC4.Extensions;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Services;
using VisuNetCC4.Views.RMDevices.DataTypes;

namespace VisuNetCC4.Views.RMDevices
{
    /// <summary>
    /// Interaction logic for RMDevicesNavView.xaml
    /// </summary>
    public partial class RMDevicesNavView : UserControl
    {
        /// <summary>
        /// Press position relative to this control; null means no drag candidate has been recorded.
        /// </summary>
        private Point? _clickPos;

        private TreeViewRMItem _rmToDrag;

        /// <summary>
        /// Element under the cursor at the press; it serves as both the drag source and the dragged
        /// data.
        /// </summary>
        private DependencyObject _dragSource;

        private bool _draggingInProgress;

        private RmDevicesViewModel ViewModel
        {
            get { return DataContext as RmDevicesViewModel; }
        }

        private PrivilegeService PrivilegeService
        {
            // Resolved from the IoC container on every access rather than cached.
            get { return IoC.Instance.Get<PrivilegeService>(); }
        }

        private bool CanDragAndDrop
        {
            // Without CAN_MANAGE_DEVICES no drag is ever set up, so devices cannot be moved between
            // groups.
            get { return PrivilegeService.HasPrivilege(Privilege.CAN_MANAGE_DEVICES); } 
        }

        /// <summary>
        /// Keys that have gone down and not yet come up, used to detect the Ctrl+V combination; the
        /// set ignores auto-repeat duplicates.
        /// </summary>
        private HashSet<Key> _pressedKeys = new HashSet<Key>();

        public RMDevicesNavView()
        {
            InitializeComponent();
            // Press and release use Preview (tunnelling) events, so they are seen before the tree
            // items handle the mouse; move and drop are attached to the whole control.
            treeView.PreviewMouseLeftButtonDown += OnLeftButtonDown;
            MouseMove += OnMouseMove;
            treeView.PreviewMouseLeftButtonUp += OnLeftButtonUp;
            Drop += OnDrop;
            treeView.KeyDown += OnKeyDown;
            treeView.KeyUp += OnKeyUp;
            treeView.MouseUp += TreeView_MouseUp;
        }

        private void TreeView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                // find node and selected it
                var item = (e.OriginalSource as DependencyObject)?.FindParent<TreeViewItem>()?.DataContext;
                if (item == null)
                {
                    return;
                }
                // Selection moves to the right-clicked node before its menu opens.
                ViewModel.SelectedTreeItemChanged(item as TreeViewItemBase);
                // show context menu
                if (item.GetType() == typeof(TreeViewRootItem) &&
                   (item as TreeViewRootItem).TreeName == RmDevicesViewModel.RemoteMonitors)
                {
                    // context menu device group
                    ContextMenuGroup.ShowPopup((UIElement)e.OriginalSource);
                }
                else if (item.GetType() == typeof(TreeViewGroup))
                {
                    // context menu device group
                    ContextMenuGroup.ShowPopup((UIElement)e.OriginalSource);
                }
                else if (item.GetType() == typeof(TreeViewRootItem) &&
                         (item as TreeViewRootItem).TreeName == RmDevicesViewModel.DynamicGroups)
                {
                    // context menu device group dynamic
                    ContextMenuDynamicGroup.ShowPopup((UIElement)e.OriginalSource);
                }
                else if (item.GetType() == typeof(TreeViewDynamicGroup))
                {
                    // context menu device group dynamic
                    ContextMenuDynamicGroup.ShowPopup((UIElement)e.OriginalSource);
                }
                else if (item.GetType() == typeof(TreeViewRMItem))
                {
                    // context menu device
                    ContextMenuDevice.ShowPopup((UIElement)e.OriginalSource);
                }
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            var targetItem = (e.OriginalSource as DependencyObject)?.FindParent<TreeViewItem>()?.DataContext;
            var targetGroup = targetItem as TreeViewGroup;
            // Dropping a device on a group moves it to that group's id.
            if (targetGroup != null && _rmToDrag?.ReferencedDevice != null)
            {
                ViewModel.ReassignRm(_rmToDrag.ReferencedDevice, targetGroup.ReferencedGroup.Id);
            }

            // Dropping on any root item, including the DynamicGroups root, moves the device to
            // group id 0.
            if (targetItem is TreeViewRootItem && _rmToDrag?.ReferencedDevice != null)
            {
                ViewModel.ReassignRm(_rmToDrag.ReferencedDevice, 0);
            }

            // The drag state is cleared whether or not anything was reassigned.
            EndDragAndDrop();
        }

        private void OnLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // State is reset on every press, so a candidate from an earlier click never carries
            // over.
            EndDragAndDrop();

            if (!CanDragAndDrop)
                return;

            var treeItem = (e.OriginalSource as DependencyObject).FindParent<TreeViewItem>();
            if (treeItem?.DataContext is TreeViewRMItem)
            {
                _rmToDrag = treeItem.DataContext as TreeViewRMItem;
                _dragSource = e.OriginalSource as DependencyObject;
                // Measured against this control, the same reference OnMouseMove uses for the
                // distance check.
                _clickPos = e.GetPosition(this);
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (ShouldStartDragAndDrop(e.GetPosition(this)))
            {
                StartDragAndDrop();
            }
        }

        private void OnLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // While the flag is set, the release only clears the drag state and leaves the
            // selection unchanged.
            if (_draggingInProgress)
            {
                EndDragAndDrop();
            }
            else
            {
                var selectedItem = (e.OriginalSource as DependencyObject)?.FindParent<TreeViewItem>()?.DataContext as TreeViewItemBase;
                if (selectedItem != null)
                {
                    ViewModel.SelectedTreeItemChanged(selectedItem);
                }
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // add pressed key to list for clicked key combinations (ctrl + v)
            _pressedKeys.Add(e.Key);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {

            // Arrow navigation raises the event on the focused TreeViewItem, whose bound item
            // becomes the new selection.
            if(e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Left)
            {
                // check if a remote monitor was selected and set treeview items
                var selectedItem = (e.OriginalSource as System.Windows.Controls.TreeViewItem)?.DataContext as TreeViewItemBase;
                if (selectedItem != null)
                {
                    ViewModel.SelectedTreeItemChanged(selectedItem);
                }
            }
            else if(e.Key == Key.Delete)
            {
                // element removal with delete key
                var selectedItem = (e.OriginalSource as System.Windows.Controls.TreeViewItem)?.DataContext as TreeViewItemBase;
                if (selectedItem != null)
                {
                    // Delete acts only on device nodes, and the command runs with a null
                    // parameter.
                    if(selectedItem.GetType() == typeof(TreeViewRMItem))
                    {
                        if (ViewModel.DeleteDeviceCommand != null)
                        {
                            ViewModel.DeleteDeviceCommand.Execute(null);
                        }
                    }
                }
            }

            // paste with ctrl + v, add new device with clipboard data
            if (_pressedKeys.Contains(Key.V))
            {
                // Either Ctrl key counts. Example: Ctrl down, V down, V up leaves {LeftCtrl, V} in
                // the set at this check, so the paste runs; releasing Ctrl first while V is held
                // also matches.
                if (_pressedKeys.Contains(Key.LeftCtrl) || _pressedKeys.Contains(Key.RightCtrl))
                {
                    // check if a remote monitor was selected
                    var selectedItem = (e.OriginalSource as System.Windows.Controls.TreeViewItem)?.DataContext as TreeViewItemBase;
                    if (selectedItem != null)
                    {
                        if (selectedItem.GetType() == typeof(TreeViewRMItem))
                        {
                            // Unlike delete, the paste checks CanExecute first.
                            if (ViewModel.PasteProfileCommand != null && ViewModel.PasteProfileCommand.CanExecute(null))
                            {
                                ViewModel.PasteProfileCommand.Execute(null);
                            }
                        }
                    }
                }
            }

            // The released key is removed only after the checks, so it still counts toward the
            // combination on this KeyUp.
            _pressedKeys.Remove(e.Key);
        }

        private bool ShouldStartDragAndDrop(Point currentPos)
        {
            if (_draggingInProgress || _rmToDrag == null || !_clickPos.HasValue) return false;
            // Euclidean distance from the press point. Example: press at (10,10), move to (14,15):
            // sqrt(16+25) ≈ 6.4 > 6, so a drag starts; a move to (14,14) gives sqrt(32) ≈ 5.66, so
            // nothing happens.
            return Math.Sqrt(Math.Pow(_clickPos.Value.X - currentPos.X, 2) + Math.Pow(_clickPos.Value.Y - currentPos.Y, 2)) > 6;
        }

        private void StartDragAndDrop()
        {
            // DoDragDrop runs the whole drag and returns only after it finishes, so OnDrop has
            // already cleared the state when the flag is raised on the next line. The flag then
            // stays set until the next press or release resets it.
            DragDrop.DoDragDrop(_dragSource, _dragSource, DragDropEffects.Move);
            _draggingInProgress = true;
        }

        private void EndDragAndDrop()
        {
            _rmToDrag = null;
            _dragSource = null;
            _clickPos = null;
            _draggingInProgress = false;
        }
    }
}
