// Stand-in for DevExpress WPF types, written from this program's callers: the grid and its table
// view.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Shows its View, a TableView unless another is set. A row handle is the index of a row in the
    /// view.
    /// </summary>
    public class GridControl : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).ShowItems()));

        /// <summary>
        /// The list that the rows selected in the view are copied into.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            nameof(SelectedItems), typeof(IList), typeof(GridControl));

        private TableView view;

        public GridControl()
        {
            this.View = new TableView();
        }

        public TableView View
        {
            get => this.view;
            set
            {
                if (this.view != null)
                {
                    this.view.Grid = null;
                    this.view.SelectionChanged -= this.View_SelectionChanged;
                }

                this.view = value;
                this.Content = value;
                if (value != null)
                {
                    value.Grid = this;
                    value.SelectionChanged += this.View_SelectionChanged;
                    this.ShowItems();
                }
            }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)this.GetValue(ItemsSourceProperty);
            set => this.SetValue(ItemsSourceProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)this.GetValue(SelectedItemsProperty);
            set => this.SetValue(SelectedItemsProperty, value);
        }

        private void ShowItems()
        {
            if (this.view != null && this.ItemsSource != null)
            {
                this.view.ItemsSource = this.ItemsSource;
            }
        }

        /// <summary>
        /// Copying runs only from the view's selection into the bound list; unlike DevExpress,
        /// which keeps both in step, adding to or clearing the list does not select rows in this
        /// stub.
        /// </summary>
        private void View_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedItems == null || e.OriginalSource != this.view)
            {
                return;
            }

            this.SelectedItems.Clear();
            foreach (var item in this.view.SelectedItems)
            {
                this.SelectedItems.Add(item);
            }
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            // Here a row handle is only an index into the view's items, so a negative handle is
            // never valid; in DevExpress, group rows have negative handles that count as valid.
            return this.view != null && rowHandle >= 0 && rowHandle < this.view.Items.Count;
        }

        /// <summary>
        /// Writes the width, order and visibility of the view's columns as XML, each column known by
        /// its header.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var columns = this.view?.Columns.Select(x => new XElement(
                "Column",
                new XAttribute("Header", x.Header?.ToString() ?? string.Empty),
                new XAttribute("Width", x.ActualWidth),
                new XAttribute("DisplayIndex", x.DisplayIndex),
                new XAttribute("Visibility", x.Visibility)));
            new XElement("GridLayout", columns).Save(stream);
        }

        /// <summary>
        /// Reads what SaveLayoutToStream wrote; columns the view no longer has are skipped.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var layout = XElement.Load(stream);
            if (this.view == null)
            {
                return;
            }

            foreach (var item in layout.Elements("Column"))
            {
                var column = this.view.Columns.FirstOrDefault(x => (x.Header?.ToString() ?? string.Empty) == (string)item.Attribute("Header"));
                if (column == null)
                {
                    continue;
                }

                column.Width = new DataGridLength((double)item.Attribute("Width"));
                column.Visibility = (Visibility)Enum.Parse(typeof(Visibility), (string)item.Attribute("Visibility"));
                var displayIndex = (int)item.Attribute("DisplayIndex");
                if (displayIndex >= 0 && displayIndex < this.view.Columns.Count)
                {
                    column.DisplayIndex = displayIndex;
                }
            }
        }
    }

    public class TableView : DataGrid
    {
        public GridControl Grid { get; internal set; }
    }
}
