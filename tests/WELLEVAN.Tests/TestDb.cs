using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELLEVAN.Tests
{
    /// <summary>
    /// A fresh database made from the shipped schema in a temp folder, set as DataDirectory before the
    /// first use of DbProvider.Instance(), as the site's App_Data is.
    /// </summary>
    public static class TestDb
    {
        public static readonly string Folder;
        public static readonly string WebRoot;

        static TestDb()
        {
            WebRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../WELLEVAN"));
            Folder = Path.Combine(Path.GetTempPath(), "wellevan-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var p = Process.Start(new ProcessStartInfo("sh", "-c \"sqlite3 '" + Path.Combine(Folder, "blog.mdb") + "' < '" + Path.Combine(WebRoot, "App_Data/schema.sql") + "'\"") { UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException("schema.sql failed");
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
            // Read the configuration before anything touches HttpRuntime: on Mono that switches
            // the configuration system to the web one, which doesn't see this App.config.
            WELLEVAN.Data.DbProvider.Instance();
        }

        /// <summary>Touching this runs the static constructor.</summary>
        public static void Ready() { }
    }
}
