/*
 * Code-behind of the CloneDisplay v51 editor view; InitializeComponent builds its controls from
 * XAML.
 */
using System.Windows.Controls;

namespace VisuNetCC4.ProfileDialogs.CloneDisplay.v51
{
    public partial class EditCloneDisplayProfileView51 : UserControl
    {
        public EditCloneDisplayProfileView51()
        {
            InitializeComponent();
        }
    }
}
