using System;
using System.Diagnostics;
using System.IO;
using CaldeRia.Core.ObjectEntity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaldeRia.Tests
{
    /// <summary>
    /// A fresh copy of the seeded database in a temporary folder, for the tests that call the
    /// portal's code in process.
    /// </summary>
    public sealed class Database
    {
        public static readonly string RepositoryRoot = FindRepositoryRoot();

        public static readonly string WebRoot = Path.Combine(RepositoryRoot, "CaldeRia.WebApplication", "src");

        public Database()
        {
            string folder = Path.Combine(Path.GetTempPath(), "calderia-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Create(Path.Combine(folder, "calderia.db"));
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // The ORM reads its connection string now, before System.Web replaces the configuration.
            RoleObject.List();
        }

        /// <summary>
        /// Runs the shipped schema and seed through sqlite3, as the start script does.
        /// </summary>
        public static void Create(string file)
        {
            string appData = Path.Combine(WebRoot, "App_Data");
            foreach (string script in new[] { "schema.sql", "seed.sql" })
            {
                ProcessStartInfo info = new ProcessStartInfo("sqlite3", "\"" + file + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardInput = true;
                using (Process process = Process.Start(info))
                {
                    process.StandardInput.Write(File.ReadAllText(Path.Combine(appData, script)));
                    process.StandardInput.Close();
                    process.WaitForExit();
                    Assert.Equal(0, process.ExitCode);
                }
            }
        }

        private static string FindRepositoryRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CaldeRia.slnx")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<Database>
    {
    }
}
