/*
 * Chooses at startup which project, if any, the main window loads. A single command-line argument
 * wins. Otherwise the last opened project is loaded when auto-load is enabled and the stored path
 * names an existing file. In every other case nothing is loaded.
 */
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Views.Main;
using System.Windows;

namespace VisuNetCC4.Services
{
    public class InitialProjectLoader
    {
        private readonly ILastProjectService _lastProjectService;
        private MainWindowViewModel _mainWindowViewModel;
        
        public InitialProjectLoader(ILastProjectService lastProjectService)
        {
            _lastProjectService = lastProjectService;
        }

        public void LoadInitialProjectIfNecessary(MainWindowViewModel mainWindowViewModel, StartupEventArgs e)
        {
            _mainWindowViewModel = mainWindowViewModel;
            // Read even when the command-line path is used.
            var lastOpenedFile = _lastProjectService.GetLastProject();

            if (ShouldOpenFileFromParameter(e)) 
            {
                OpenFileFromParameter(e);
            } 
            else if (ShouldOpenLastOpenedFile(lastOpenedFile))
            {
                _mainWindowViewModel.LoadProjectByFileName(lastOpenedFile);
            }
        }

        private bool ShouldOpenFileFromParameter(StartupEventArgs e)
        {
            // Exactly one argument is required. With zero, or with two or more, such as two files
            // dropped on the executable, startup falls back to the last project.
            if (e.Args.Length == 1)
            {
                if (e.Args[0] != null)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ShouldOpenLastOpenedFile(string lastOpenedFile)
        {
            // Short-circuits, so File.Exists runs only when auto-load is on and the path is not
            // blank.
            return _lastProjectService.GetShouldAutoLoadLastProject()
                && !string.IsNullOrWhiteSpace(lastOpenedFile)
                && System.IO.File.Exists(lastOpenedFile);
        }

        private void OpenFileFromParameter(StartupEventArgs e)
        {
            _mainWindowViewModel.LoadProjectByFileName(e.Args[0]);
        }
    }
}
