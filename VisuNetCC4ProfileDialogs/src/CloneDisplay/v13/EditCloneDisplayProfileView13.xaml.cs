/*
 * Code-behind of the CloneDisplay 1.3 editor view; InitializeComponent builds its controls from
 * XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v13
{
    public partial class EditCloneDisplayProfileView13 : UserControl
    {
        public EditCloneDisplayProfileView13()
        {
            InitializeComponent();
        }
    }
}
