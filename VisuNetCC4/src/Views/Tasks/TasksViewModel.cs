/*
 * Tasks view model with no members of its own. Its behavior comes from NavigationViewModelBase,
 * and the protected constructor leaves creation to DevExpress POCO generation.
 */
namespace VisuNetCC4.Views.Tasks
{
  using DevExpress.Mvvm;
  using DevExpress.Mvvm.DataAnnotations;
  using DevExpress.Mvvm.POCO;

  using VisuNetCC4.Controls;
  using VisuNetCC4.Extensions;
  using VisuNetCC4.Infrastructure;
  using VisuNetCC4.Models;
  using VisuNetCC4.Services;

  [POCOViewModel]
  public class TasksViewModel
    : NavigationViewModelBase
  {
    protected TasksViewModel()
    {
    }
  }
}
