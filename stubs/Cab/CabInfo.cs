// Stand-in for DTF's Microsoft.Deployment.Compression.Cab (its own work is done by Windows'
// cabinet.dll): the real ArchiveInfo and ArchiveFileInfo of Microsoft.Deployment.Compression do
// the packing and unpacking, through the engine in CabEngine.cs.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Deployment.Compression.Cab
{
    /// <summary>A cabinet file.</summary>
    public class CabInfo : ArchiveInfo
    {
        public CabInfo(string path)
            : base(path)
        {
        }

        /// <summary>The files the cabinet holds.</summary>
        public new IList<CabFileInfo> GetFiles()
        {
            var files = new List<CabFileInfo>();
            foreach (ArchiveFileInfo file in base.GetFiles())
                files.Add((CabFileInfo)file);
            return files;
        }

        protected override CompressionEngine CreateCompressionEngine()
        {
            return new CabEngine();
        }
    }

    /// <summary>A file in a cabinet.</summary>
    public class CabFileInfo : ArchiveFileInfo
    {
        internal CabFileInfo(string filePath, FileAttributes attributes, System.DateTime lastWriteTime, long length)
            : base(filePath, 0, attributes, lastWriteTime, length)
        {
        }
    }
}
