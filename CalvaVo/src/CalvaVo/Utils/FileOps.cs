using System;
using System.IO;

namespace CalvaVo.Utils
{
    public static class FileOps
    {
        public static void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            //Now Create all of the directories (subfolders)
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
            }

            //Copy all the files & Replaces any files with the same name (overwrites)
            foreach (string newPath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                try
                {
                    File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
                }
                catch (Exception exc)
                {
                    // a file that can't be replaced stops the update, which must not look complete
                    throw new IOException("Copy failed: " + newPath, exc);
                }
            }
        }
    }
}
