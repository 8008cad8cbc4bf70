using System.Windows.Controls;

namespace VisuNetCC4.Wizards.General.Pages
{
    /// <summary>
    /// Interaction logic for TaskRunnerPageView.xaml
    /// </summary>
    public partial class TaskRunnerPageView : UserControl
    {
        public TaskRunnerPageView()
        {
            InitializeComponent();
        }
    }
}
