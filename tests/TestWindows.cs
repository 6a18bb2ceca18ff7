using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThemeConverter.Tests
{
    /// <summary>
    /// A Windows-like environment of the test's own: USERPROFILE with its Themes folder, and
    /// SystemRoot (with WinDir and systemroot) holding a copy of the stand-in Windows folder.
    /// Paths are in Windows form, rooted at a fresh temp folder.
    /// </summary>
    public sealed class TestWindows : IDisposable
    {
        public readonly string Root = Path.GetTempPath() + "tc-" + Guid.NewGuid().ToString("N");
        public string Themes { get { return Root + @"\user\AppData\Local\Microsoft\Windows\Themes"; } }

        public TestWindows()
        {
            Directory.CreateDirectory(Themes);
            CopyTree(InRepository(Path.Combine("stubs", "Windows")), Root + @"\Windows");
            Environment.SetEnvironmentVariable("USERPROFILE", Root + @"\user");
            foreach (string name in new[] { "SystemRoot", "systemroot", "WinDir" })
                Environment.SetEnvironmentVariable(name, Root + @"\Windows");
        }

        /// <summary>The path of a file or folder of the repository, found above the test's output.</summary>
        public static string InRepository(string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, relativePath)) && !Directory.Exists(Path.Combine(folder, relativePath)))
                folder = Path.GetDirectoryName(folder);
            return Path.Combine(folder, relativePath);
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, to + @"\" + Path.GetFileName(file));
            foreach (string dir in Directory.GetDirectories(from))
                CopyTree(dir, to + @"\" + Path.GetFileName(dir));
        }

        /// <summary>Writes a file under Root; "{R}" in the text stands for Root.</summary>
        public string Write(string relativePath, string text)
        {
            string path = Root + @"\" + relativePath;
            Directory.CreateDirectory(path.Remove(path.LastIndexOf('\\')));
            File.WriteAllText(path, text.Replace("{R}", Root));
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
