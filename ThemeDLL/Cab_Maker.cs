/*
 * Wraps a cab archive opened by name. Files or a whole folder are packed into it, and entries are
 * extracted to an output folder only after a check that each one resolves inside that folder.
 * AddFolder and ExtractAll store their arguments in shared fields, then start a worker thread that
 * reads those fields. A second call made before the first worker reads them replaces its folder
 * and handler. GetContents and GetList build the same "Path\Name" entry names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.Deployment.Compression.Zip;
using System.Threading;

namespace ThemeDLL
{
    /// <summary>
    /// Same as Zip_Maker but for cab archives; the behaviour and the same caveats apply.
    /// </summary>
    class Cab_Maker
    {
        private CabInfo cab;
        private String dir;
        private EventHandler<ArchiveProgressEventArgs> progHandler;

        private Thread t;

        public Cab_Maker(String cabName)
        {
            cab = new CabInfo(cabName);
        }

        public void AddFile(List<String> newFiles, String Dir)
        {
            // Packs the listed files from Dir on the caller's thread, with no progress handler.
            cab.PackFiles(Dir, newFiles, null);

        }
        public void AddFolder(String Dir, ref EventHandler<ArchiveProgressEventArgs> progressHandler)
        {
            dir = Dir;
            // The field takes the delegate held at this moment, so later reassignment of the
            // caller's variable does not reach the worker.
            progHandler = progressHandler;
            t = new Thread(new ThreadStart(addFolder));
            // Returns once the thread starts; completion is visible only through the progress
            // handler.
            t.Start();
        }
        private void addFolder()
        {
            cab.Pack(dir, true, CompressionLevel.Max,progHandler);
            // Ends this worker thread through ThreadAbortException.
            Thread.CurrentThread.Abort();
        }
        public void ExtractFile(String outputFolder, string file)
        {
            if (!IsInsideFolder(outputFolder, file))
                throw new IOException("Archive entry lies outside the output folder: " + file);
            // The target joins outputFolder and the entry with a backslash, so "C:\out" and
            // "img\a.png" give "C:\out\img\a.png".
            cab.UnpackFile(file, outputFolder+@"\"+file);
                
        }
        private static bool IsInsideFolder(String folder, string file)
        {
            // Empty names and rooted names such as "C:\x" or "\x" fail before any path is
            // resolved.
            if (String.IsNullOrEmpty(file) || Path.IsPathRooted(file))
                return false;
            // The trailing separator stops sibling folders that share the name prefix from passing
            // the check.
            string baseFull = Path.GetFullPath(folder + @"\");
            string targetFull = Path.GetFullPath(folder + @"\" + file);
            // For folder "C:\out" and entry "..\x", targetFull is "C:\x", which lacks the
            // "C:\out\" prefix, so the check fails; case is ignored.
            return targetFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        public void ExtractAll(String outputFolder, ref EventHandler<ArchiveProgressEventArgs> progressHandler)
        {
            dir = outputFolder;
            progHandler = progressHandler;
            t = new Thread(new ThreadStart(extractAll));
            t.Start();
        }
        private void extractAll()
        {
            List<String> names = new List<string>();
            // Entries that would resolve outside dir are dropped without notice.
            foreach (String name in GetList())
            {
                if (IsInsideFolder(dir, name))
                    names.Add(name);
            }
            // Each kept entry goes to its own relative path under dir.
            cab.UnpackFiles(names, dir, null, progHandler);
            Thread.CurrentThread.Abort();
        }
        public String[] GetContents()
        {
            IList<CabFileInfo> fileInfos;
            List<String> file = new List<string>();
            fileInfos = cab.GetFiles();
            foreach (CabFileInfo f in fileInfos.ToArray())
            {
                // A root-level entry has an empty Path and is listed by name alone.
                if (f.Path != "")
                {
                    file.Add(f.Path + "\\" + f.Name);
                }
                else
                    file.Add(f.Name);
            }
            return file.ToArray();
        }
        /// <summary>
        /// Gives the same names as GetContents, as a List that extractAll filters.
        /// </summary>
        public List<String> GetList()
        {
            IList<CabFileInfo> fileInfos;
            List<String> file = new List<string>();
            fileInfos = cab.GetFiles();
            foreach (CabFileInfo f in fileInfos.ToArray())
            {
                if (f.Path != "")
                {
                    file.Add(f.Path + "\\" + f.Name);
                }
                else
                    file.Add(f.Name);
            }
            return file;
        }

    }
}
