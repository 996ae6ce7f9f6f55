/*
 * Backs up and restores the database file by plain file copies, compacting through the Jet
 * provider first so the file holds everything. RecoverAccess also clears ContentCache after
 * overwriting the live file, so cached content built from the replaced data is dropped.
 */
using System;
using System.IO;

namespace WELLEVAN.Data
{
    /// <summary>
    /// App_Data\blog.mdb 的备份、恢复与压缩（经 Jet 替代引擎）。
    /// 复制文件前先压缩，使数据库的全部内容都在这一个文件中。
    /// </summary>
    public static class SqlBackObject
    {
        public static void Backup(string fullName, string dataBackName)
        {
            CompactAccess(fullName);
            File.Copy(fullName, dataBackName, true);
        }

        public static void CompactAccess(string fullName)
        {
            // 未释放的 IDataReader 会让连接一直开着，压缩时的检查点便无法把日志（-wal）全部写回数据库文件，
            // 所以先回收这些连接
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Jet.JetProviderFactory.Compact(fullName);
        }

        /// <summary>
        /// 用备份文件 path 覆盖数据库 fullName，并清除按旧数据建立的缓存
        /// </summary>
        public static void RecoverAccess(string path, string fullName)
        {
            CompactAccess(fullName);
            File.Copy(path, fullName, true);
            ContentCache.Instantiate().Clear();
        }
    }
}
