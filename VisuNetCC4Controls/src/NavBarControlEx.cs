using System;
using System.Windows;
using System.Windows.Controls;

namespace VisuNetCC4.Controls
{
    /// <summary>
    /// The navigation bar of the main window. It starts expanded and reports each expand (true)
    /// and collapse (false) through IsExpandedChanged.
    /// </summary>
    public class NavBarControlEx : Expander
    {
        public NavBarControlEx()
        {
            this.ExpandDirection = ExpandDirection.Right;
            this.IsExpanded = true;
        }

        public event EventHandler<bool> IsExpandedChanged;

        protected override void OnExpanded()
        {
            base.OnExpanded();
            this.IsExpandedChanged?.Invoke(this, true);
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();
            this.IsExpandedChanged?.Invoke(this, false);
        }
    }
}
