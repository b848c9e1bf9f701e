/*
 * Creates a directory and any missing ancestors by recursing up to the first existing one and then
 * creating downward. A missing directory that has no parent is never created.
 */
using System.IO;

namespace Spitfire.Utilities
{
    public static class FileExtensions
    {
        public static void CreateDirectoriesIfRequired(this DirectoryInfo dir)
        {
            CreateDirectoriesInternal(dir);
        }

        private static void CreateDirectoriesInternal(DirectoryInfo dir)
        {
            if (dir.Exists)
                return;

            if (dir.Parent != null)
            {
                CreateDirectoriesInternal(dir.Parent);
                dir.Create();
            }
        }
    }
}
