namespace VisuNetCC4.Commands
{
    using System.IO;
    using System.Linq;
    using VisuNetCC4.Services;

    /// <summary>
    /// Opens a project file; when one of its users has a password, the user logs in first.
    /// </summary>
    public class LoadProjectCommand
    {
        private readonly ProjectLoader _projectLoader;
        private readonly ProjectService _projectService;
        private readonly ChangeUserCommand _changeUserCommand;

        public LoadProjectCommand(ProjectLoader projectLoader, ProjectService projectService, ChangeUserCommand changeUserCommand)
        {
            _projectLoader = projectLoader;
            _projectService = projectService;
            _changeUserCommand = changeUserCommand;
        }

        public void LoadProject(FileInfo file)
        {
            var project = _projectLoader.LoadProjectFromFile(file);
            if (project == null)
            {
                throw new InvalidDataException($"'{file.FullName}' is not a readable project file.");
            }

            // Without any password the project opens for its administrator, as a new project does.
            var user = project.Users.Any(u => u.HasPassword)
                ? _changeUserCommand.ShowLoginDialog(project.Users, file.FullName)
                : project.Users.Single(u => u.IsAdminUser);
            if (user != null)
            {
                _projectService.LoadProject(project, user, file.FullName);
            }
        }
    }
}
