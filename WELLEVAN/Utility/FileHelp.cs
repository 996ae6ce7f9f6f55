/*
 * Wraps System.IO calls so that missing directories or files give empty arrays or no-ops instead
 * of exceptions.
 */
using System.IO;

namespace WELLEVAN.Utility
{
    public static class FileHelp
    {
        /// <summary>
        /// 目录中的文件，目录不存在时为空
        /// </summary>
        public static FileInfo[] GetFiles(string directory)
        {
            // Only existence is checked; errors raised while listing an existing directory still
            // propagate.
            if (!Directory.Exists(directory))
                return new FileInfo[0];
            return new DirectoryInfo(directory).GetFiles();
        }

        /// <summary>
        /// 目录中的子目录，目录不存在时为空
        /// </summary>
        public static DirectoryInfo[] GetDirectory(string directory)
        {
            if (!Directory.Exists(directory))
                return new DirectoryInfo[0];
            return new DirectoryInfo(directory).GetDirectories();
        }

        /// <summary>
        /// Deletes the file when it exists and does nothing otherwise.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// 删除目录及其中的全部内容
        /// </summary>
        public static void DeleteDir(string path)
        {
            // Passing true deletes nested files and subdirectories as well.
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
