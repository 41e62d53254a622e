using System.IO;

namespace PririTo
{
    public static class PathUtils
    {
        /// <summary>
        /// Creates the folder a file path points into, so the file can be written there.
        /// </summary>
        public static void CheckPath(string p)
        {
            string dir = Path.GetDirectoryName(p);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
        }
    }
}
