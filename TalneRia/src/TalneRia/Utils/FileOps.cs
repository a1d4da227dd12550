/*
 * Small file-name helpers built on System.IO.Path.
 */
using System.Linq.Expressions;

namespace TalneRia.Utils
{
    public static class FileOps
    {
        public class FileInfo
        {
            public string Fullpath;
            public string Filename;
            public byte[] Data;

            /// <summary>
            /// Set Fullpath first; Filename is derived from it only when this is called.
            /// </summary>
            public void Init()
            {
                Filename = System.IO.Path.GetFileName(Fullpath);
            }
        }

        /// <summary>
        /// For "C:\docs\photo.jpg" this gives "photo", or "photo.jpg" with ext_incl.
        /// </summary>
        public static string GetFileNameFromPath(string path, bool ext_incl = false)
        {
            if (ext_incl)
            {
                return System.IO.Path.GetFileName(path);
            }

            return System.IO.Path.GetFileNameWithoutExtension(path);
        }
    }
}
