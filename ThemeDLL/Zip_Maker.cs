/*
 * Wraps one zip archive from the Microsoft.Deployment.Compression library to pack a folder or a
 * file list and to list or unpack entries. AddFolder and ExtractAll store the folder and progress
 * handler in fields and return at once, running the work on a new thread that reads those fields,
 * so the handler is called on that thread. Extraction checks each entry name against the output
 * folder: ExtractFile refuses names that would land outside it and ExtractAll skips them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.Deployment.Compression.Zip;

namespace ThemeDLL
{
    class Zip_Maker
    {
        private ZipInfo zip;
        private String dir;
        private EventHandler<ArchiveProgressEventArgs> progHandler;

        /// <summary>
        /// Holds only the most recently started worker.
        /// </summary>
        private Thread t;

        public Zip_Maker(String zipName)
        {
            zip = new ZipInfo(zipName);
        }

        public void AddFile(List<String> newFiles,String Dir)
        {
            // Entry names in newFiles are relative to Dir; the null keeps the same names inside
            // the archive.
            zip.PackFiles(Dir, newFiles, null);

        }
        public void AddFolder(String Dir, ref EventHandler<ArchiveProgressEventArgs> progressHandler)
        {
            dir = Dir;
            progHandler = progressHandler;
            t = new Thread(new ThreadStart(addFolder));
            t.Start();
        }
        private void addFolder()
        {
            // true includes subdirectories; progHandler receives the progress events.
            zip.Pack(dir, true, CompressionLevel.Max, progHandler);
            Thread.CurrentThread.Abort();
        }
        public void ExtractFile(String outputFolder, string file)
        {
            // Throws before anything is written for a rejected name.
            if (!IsInsideFolder(outputFolder, file))
                throw new IOException("Archive entry lies outside the output folder: " + file);
            zip.UnpackFile(file, outputFolder + @"\" + file);
        }
        private static bool IsInsideFolder(String folder, string file)
        {
            // Rooted or empty names are rejected outright.
            if (String.IsNullOrEmpty(file) || Path.IsPathRooted(file))
                return false;
            // The trailing separator stops a sibling such as "C:\\outer" passing for "C:\\out";
            // "..\\x.txt" under "C:\\out" resolves to "C:\\x.txt" and fails.
            string baseFull = Path.GetFullPath(folder + @"\");
            string targetFull = Path.GetFullPath(folder + @"\" + file);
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
            foreach (String name in GetList())
            {
                // Unsafe names are dropped silently rather than stopping the whole extraction.
                if (IsInsideFolder(dir, name))
                    names.Add(name);
            }
            zip.UnpackFiles(names, dir, null, progHandler);
            Thread.CurrentThread.Abort();
        }
        public String[] GetContents()
        {
            IList<ZipFileInfo> fileInfos;
            List<String> file = new List<string>();
            fileInfos = zip.GetFiles();
            foreach (ZipFileInfo f in fileInfos.ToArray())
            {
                if (f.Path != "")
                {
                    // Entries inside folders become "path\\name"; root entries keep the bare name.
                    file.Add(f.Path + "\\" + f.Name);
                }
                else
                    file.Add(f.Name);
            }
            return file.ToArray();
        }
        public List<String> GetList()
        {
            IList<ZipFileInfo> fileInfos;
            List<String> file = new List<string>();
            fileInfos = zip.GetFiles();
            foreach (ZipFileInfo f in fileInfos.ToArray())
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
