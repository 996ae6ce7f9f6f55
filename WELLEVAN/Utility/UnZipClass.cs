/*
 * Extracts zip archives to disk with SharpZipLib, streaming each entry in 2048-byte chunks. Both
 * extract methods first check each entry's resolved path with IsInsideFolder and skip any entry
 * that lands outside the target folder. UnZip takes the archive path and a target prefix in an
 * array and builds entry paths by plain concatenation. UnZipFile looks the archive up relative to
 * the target directory and joins paths with Path.Combine. Entries whose names end in a separator
 * produce folders only.
 */
using System;
using System.IO;

namespace WELLEVAN.Utility
{
    public class UnZipClass
    {
        public UnZipClass()
        {

        }
        private string _savePath;
        public string SavePath
        {
            get { return _savePath; }
            set { _savePath = value; }
        }
        /// <summary>
        /// args1:zip压缩包名;args2:解压目录
        /// </summary>
        /// <param name="args"></param>
        public void UnZip(string[] args)
        {
            var s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(@args[0]));
            try
            {
                ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // The folder is the part of args[1] before its last separator, so C:\out\
                    // yields C:\out while C:\out yields C:\.
                    string directoryName = Path.GetDirectoryName(@args[1]);
                    // Because this is concatenation, args[1] must end with a separator; otherwise
                    // the entry name is glued onto the last folder name.
                    string filePath = @args[1] + theEntry.Name;
                    if (!IsInsideFolder(directoryName, filePath))
                        continue;
                    //解压的文件夹最后有个\-----》cmp-release-v1.2\
                    string fileName = Path.GetFileName(theEntry.Name);
                    Directory.CreateDirectory(directoryName);
                    // A name ending in a separator has no file part, so the entry is a directory
                    // and only its folder is made.
                    if (fileName == string.Empty)
                    {
                        if (!Directory.Exists(filePath))
                            Directory.CreateDirectory(filePath);
                    }
                    else
                    {
                        // The file's own folder is created first, so a subfolder without an earlier
                        // directory entry still extracts. An existing file is overwritten.
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        FileStream streamWriter = File.Create(filePath);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns only the current entry's bytes and returns 0 at the
                            // entry's end, which closes out this file.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                s.Close();
            }
        }


        /// <summary>
        /// 解压缩ZIP
        /// </summary>
        /// <param name="file">要解压的文件</param>
        /// <param name="dir">存放解压文件的目录</param>
        /// <returns>返回是否成功</returns>
        public static bool UnZipFile(string file, string dir)
        {
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);//如果指定目录不存在，则创建之
                // Path.Combine means a relative archive name is looked up inside dir, while an
                // absolute one is used as given.
                String pathToZip = Path.Combine(dir, file);
                var s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(pathToZip));
                ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // The check uses the same joined path that is written below, so an entry such
                    // as ../x is skipped.
                    if (!IsInsideFolder(dir, Path.Combine(dir, theEntry.Name)))
                        continue;

                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    // Folders named in the entry are created beneath dir before its file is
                    // written.
                    if (directoryName != string.Empty) Directory.CreateDirectory(Path.Combine(dir, directoryName));
                    if (fileName != string.Empty)
                    {
                        FileStream streamWriter = File.Create(Path.Combine(dir, theEntry.Name));
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
                // The result is always true, because any failure propagates as an exception.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            string sep = Path.DirectorySeparatorChar.ToString();
            // An empty folder stands for the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string full = Path.GetFullPath(path);
            // Trailing separators on both sides stop a sibling prefix from matching: root C:\out\
            // does not prefix C:\outside\a\, while the folder itself still counts as inside.
            if (!root.EndsWith(sep)) root += sep;
            if (!full.EndsWith(sep)) full += sep;
            // The comparison ignores case.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
