/*
 * Code-behind for the tasks navigation view; it only loads its XAML.
 */
namespace VisuNetCC4.Views.Tasks
{
  using System.Windows.Controls;

  public partial class TasksNavView
    : UserControl
  {
    public TasksNavView()
    {
      InitializeComponent();
    }
  }
}
