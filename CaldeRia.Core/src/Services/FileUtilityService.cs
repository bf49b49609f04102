using System.IO;

namespace CaldeRia.Core.Services
{
    public static class FileUtilityService
    {
        /// <summary>
        /// Joins the parts into one path with the platform's separator; a '\' or '/' inside a part
        /// becomes that separator too.
        /// </summary>
        public static string Combine(params string[] parts)
        {
            char separator = Path.DirectorySeparatorChar;
            string result = string.Empty;
            foreach (string part in parts)
            {
                string path = part.Replace('\\', separator).Replace('/', separator);
                result = (result.Length == 0) ? path : result.TrimEnd(separator) + separator + path.TrimStart(separator);
            }
            return result;
        }

        public static bool TestFileExists(string path)
        {
            return File.Exists(path);
        }
    }
}
