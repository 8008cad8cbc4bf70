// Stand-in for DevExpress WPF types, written from this program's callers: the ribbon, its pages
// and groups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml.Linq;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>
    /// Shows its page categories one after the other; the application menu opens in a popup below
    /// it while the menu's IsOpen is true.
    /// </summary>
    public class RibbonControl : ItemsControl
    {
        private readonly Popup applicationMenuPopup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };
        private BackstageViewControl applicationMenu;

        public RibbonControl()
        {
            this.applicationMenuPopup.PlacementTarget = this;
            this.AddLogicalChild(this.applicationMenuPopup);
        }

        public BackstageViewControl ApplicationMenu
        {
            get => this.applicationMenu;
            set
            {
                this.applicationMenu = value;
                this.applicationMenuPopup.Child = value;
                BindingOperations.SetBinding(this.applicationMenuPopup, Popup.IsOpenProperty, new Binding(nameof(BackstageViewControl.IsOpen)) { Source = value, Mode = BindingMode.TwoWay });
            }
        }

        /// <summary>
        /// Writes the visibility of the ribbon's named elements as XML.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            var layout = new XElement("RibbonLayout", this.GetNamedElements().Select(x => new XElement("Item", new XAttribute("Name", x.Name), new XAttribute("Visibility", x.Visibility))));
            layout.Save(stream);
        }

        /// <summary>
        /// Reads what SaveLayout wrote; names the ribbon no longer has are skipped.
        /// </summary>
        public void RestoreLayout(Stream stream)
        {
            var layout = XElement.Load(stream);
            var elements = this.GetNamedElements().ToList();
            foreach (var item in layout.Elements("Item"))
            {
                var element = elements.FirstOrDefault(x => x.Name == (string)item.Attribute("Name"));
                if (element != null)
                {
                    element.Visibility = (Visibility)Enum.Parse(typeof(Visibility), (string)item.Attribute("Visibility"));
                }
            }
        }

        private IEnumerable<FrameworkElement> GetNamedElements()
        {
            return GetDescendants(this).OfType<FrameworkElement>().Where(x => !string.IsNullOrEmpty(x.Name));
        }

        private static IEnumerable<DependencyObject> GetDescendants(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                yield return child;
                foreach (var descendant in GetDescendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }

    public class RibbonDefaultPageCategory : ItemsControl
    {
    }

    /// <summary>
    /// Its groups are toolbars in a tray.
    /// </summary>
    public class RibbonPage : ToolBarTray
    {
        public string Caption { get; set; }
    }

    public class RibbonPageGroup : ToolBar
    {
        public object Caption
        {
            get => this.Header;
            set => this.Header = value;
        }
    }
}
