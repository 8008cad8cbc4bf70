using System;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace VisuNetCC4.Controls
{
    /// <summary>
    /// A table view that asks CanSelectRow for every row about to be selected; a row whose
    /// handler sets CanSelect to false is not selected.
    /// </summary>
    public class TableViewEx : TableView
    {
        public event EventHandler<CanSelectRowEventArgs> CanSelectRow;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            foreach (var row in e.AddedItems.Cast<object>().ToList())
            {
                var args = new CanSelectRowEventArgs(this.Items.IndexOf(row), row);
                this.CanSelectRow?.Invoke(this, args);
                if (!args.CanSelect)
                {
                    if (this.SelectionMode == DataGridSelectionMode.Single)
                    {
                        this.SelectedItem = null;
                    }
                    else
                    {
                        this.SelectedItems.Remove(row);
                    }
                }
            }

            base.OnSelectionChanged(e);
        }
    }

    public class CanSelectRowEventArgs : EventArgs
    {
        public CanSelectRowEventArgs(int rowHandle, object row)
        {
            this.RowHandle = rowHandle;
            this.Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }

        /// <summary>
        /// True unless a handler refuses the row.
        /// </summary>
        public bool CanSelect { get; set; } = true;
    }
}
