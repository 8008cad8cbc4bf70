namespace VisuNetCC4.Infrastructure.Interfaces
{
    /// <summary>
    /// Remembers the last project and user between starts.
    /// </summary>
    public interface ILastProjectService
    {
        bool GetShouldAutoLoadLastProject();

        void SetShouldAutoLoadLastProject(bool value);

        string GetLastProject();

        void SetLastProject(string path);

        string GetLastUserName();

        void SetLastUser(string userName);

        void Clear();
    }
}
