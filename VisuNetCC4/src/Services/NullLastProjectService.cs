/*
 * Implements ILastProjectService without persisting anything. No last project is reported (null),
 * the last user name is empty, and SetLastProject, SetLastUser and Clear do nothing. Only the
 * auto-load flag is kept, in memory, for the lifetime of the instance.
 */
namespace VisuNetCC4.Services
{
    using VisuNetCC4.Infrastructure.Interfaces;

    public class NullLastProjectService : ILastProjectService
    {
        /// <summary>
        /// Defaults to false until SetShouldAutoLoadLastProject is called.
        /// </summary>
        private bool shouldAutoLoadLastProject;
        public string GetLastProject()
        {
            return null;
        }

        public bool GetShouldAutoLoadLastProject()
        {
            return shouldAutoLoadLastProject;
        }

        public void SetLastProject(string path)
        {
        }

        public void SetShouldAutoLoadLastProject(bool value)
        {
            shouldAutoLoadLastProject = value;
        }

        public void Clear()
        {
        }

        public string GetLastUserName() => string.Empty;

        public void SetLastUser(string userName)
        {
        }
    }
}
