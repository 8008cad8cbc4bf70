/*
 * Code-behind for the tasks view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace VisuNetCC4.Views.Tasks
{
  public partial class TasksView
    : UserControl
  {
    public TasksView()
    {
      InitializeComponent();
    }
  }
}
