// Stand-in for Windows' cabinet engine (cabinet.dll, FCI/FDI), which the real DTF Cab assembly
// calls. It reads and writes the cabinet format itself: one or more folders, stored or MSZIP
// (each data block is "CK" and a deflate stream of at most 32 KiB of output that may refer back
// to the output before it), with the files' folder paths, sizes, dates and attributes. LZX,
// Quantum and cabinet chains end in an ArchiveException. It raises the progress events that the
// real engines raise.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Microsoft.Deployment.Compression.Cab
{
    internal class CabEngine : CompressionEngine
    {
        private const int BlockSize = 32768;
        private const uint Signature = 0x4643534D; // "MSCF"
        private const int FlagPrevious = 1, FlagNext = 2, FlagReserve = 4;
        private const int TypeNone = 0, TypeMSZip = 1;
        private const int AttributeNameIsUtf8 = 0x80;

        private class Folder
        {
            public long DataOffset;
            public int BlockCount;
            public int Type;
            public int DataReserve;
        }

        private class Entry
        {
            public string Name;
            public long Length;
            public long Offset;
            public int Folder;
            public DateTime LastWriteTime;
            public FileAttributes Attributes;
        }

        public override bool IsArchive(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            long start = stream.Position;
            var signature = new byte[4];
            int read = stream.Read(signature, 0, 4);
            stream.Position = start;
            return read == 4 && BitConverter.ToUInt32(signature, 0) == Signature;
        }

        public override IList<ArchiveFileInfo> GetFileInfo(IUnpackStreamContext streamContext, Predicate<string> fileFilter)
        {
            var files = new List<ArchiveFileInfo>();
            Stream archive = OpenArchive(streamContext);
            try
            {
                List<Folder> folders;
                foreach (Entry entry in ReadDirectory(archive, out folders))
                    if (fileFilter == null || fileFilter(entry.Name))
                        files.Add(new CabFileInfo(entry.Name, entry.Attributes, entry.LastWriteTime, entry.Length));
            }
            finally
            {
                streamContext.CloseArchiveReadStream(0, String.Empty, archive);
            }
            return files;
        }

        public override void Unpack(IUnpackStreamContext streamContext, Predicate<string> fileFilter)
        {
            Stream archive = OpenArchive(streamContext);
            try
            {
                List<Folder> folders;
                var wanted = ReadDirectory(archive, out folders).FindAll(e => fileFilter == null || fileFilter(e.Name));
                long totalBytes = 0, doneBytes = 0;
                foreach (Entry entry in wanted)
                    totalBytes += entry.Length;
                int number = 0;
                Report(ArchiveProgressType.StartArchive, null, 0, wanted.Count, 0, 0, archive.Length, 0, totalBytes);

                for (int f = 0; f < folders.Count; f++)
                {
                    var inFolder = wanted.FindAll(e => e.Folder == f);
                    inFolder.Sort((a, b) => a.Offset.CompareTo(b.Offset));
                    if (inFolder.Count == 0)
                        continue;
                    var reader = new FolderReader(archive, folders[f]);
                    foreach (Entry entry in inFolder)
                    {
                        Report(ArchiveProgressType.StartFile, entry.Name, number, wanted.Count, 0, entry.Length, archive.Length, doneBytes, totalBytes);
                        reader.Seek(entry.Offset);
                        Stream output = streamContext.OpenFileWriteStream(entry.Name, entry.Length, entry.LastWriteTime);
                        reader.CopyTo(output, entry.Length);
                        if (output != null)
                            streamContext.CloseFileWriteStream(entry.Name, output, entry.Attributes, entry.LastWriteTime);
                        doneBytes += entry.Length;
                        Report(ArchiveProgressType.FinishFile, entry.Name, number, wanted.Count, entry.Length, entry.Length, archive.Length, doneBytes, totalBytes);
                        number++;
                    }
                }
                Report(ArchiveProgressType.FinishArchive, null, Math.Max(0, wanted.Count - 1), wanted.Count, 0, 0, archive.Length, doneBytes, totalBytes);
            }
            finally
            {
                streamContext.CloseArchiveReadStream(0, String.Empty, archive);
            }
        }

        public override void Pack(IPackStreamContext streamContext, IEnumerable<string> files, long maxArchiveSize)
        {
            // One cabinet with one folder; maxArchiveSize (chaining) is not used.
            var names = new List<string>(files);
            var entries = new List<Entry>();
            var content = new MemoryStream();
            string archiveName = streamContext.GetArchiveName(0);
            Report(ArchiveProgressType.StartArchive, null, 0, names.Count, 0, 0, 0, 0, 0);

            for (int i = 0; i < names.Count; i++)
            {
                FileAttributes attributes;
                DateTime lastWriteTime;
                Stream input = streamContext.OpenFileReadStream(names[i], out attributes, out lastWriteTime);
                if (input == null)
                    continue;
                Report(ArchiveProgressType.StartFile, names[i], i, names.Count, 0, input.Length, 0, content.Length, 0);
                long offset = content.Length;
                input.CopyTo(content);
                streamContext.CloseFileReadStream(names[i], input);
                entries.Add(new Entry
                {
                    Name = names[i].Replace('/', '\\'),
                    Offset = offset,
                    Length = content.Length - offset,
                    LastWriteTime = lastWriteTime,
                    Attributes = attributes
                });
                Report(ArchiveProgressType.FinishFile, names[i], i, names.Count, content.Length - offset, content.Length - offset, 0, content.Length, 0);
            }

            int type = CompressionLevel == CompressionLevel.None ? TypeNone : TypeMSZip;
            var blocks = new List<byte[]>();
            byte[] all = content.ToArray();
            for (int at = 0; at < all.Length; at += BlockSize)
                blocks.Add(Slice(all, at, Math.Min(BlockSize, all.Length - at)));

            Stream archive = streamContext.OpenArchiveWriteStream(0, archiveName, true, this);
            if (archive == null)
                throw new FileNotFoundException("Cannot create the cabinet.", archiveName);
            try
            {
                WriteCabinet(archive, entries, blocks, type);
            }
            finally
            {
                streamContext.CloseArchiveWriteStream(0, archiveName, archive);
            }
            Report(ArchiveProgressType.FinishArchive, null, Math.Max(0, names.Count - 1), names.Count, 0, 0, 0, all.Length, all.Length);
        }

        /// <summary>
        /// Every event this stub raises has an empty archive name, archive number 0 of 1 total
        /// archives, and zero current-archive bytes before FinishArchive. The real DTF engines fill
        /// these from the cabinet being read or written.
        /// </summary>
        private void Report(ArchiveProgressType type, string fileName, int fileNumber, int totalFiles, long fileBytes, long fileTotal, long archiveTotal, long bytes, long totalBytes)
        {
            OnProgress(new ArchiveProgressEventArgs(type, fileName, fileNumber, totalFiles, fileBytes, fileTotal,
                String.Empty, 0, 1, type == ArchiveProgressType.FinishArchive ? archiveTotal : 0, archiveTotal, bytes, totalBytes));
        }

        private Stream OpenArchive(IUnpackStreamContext streamContext)
        {
            Stream archive = streamContext.OpenArchiveReadStream(0, String.Empty, this);
            if (archive == null)
                throw new FileNotFoundException("Cannot open the cabinet.");
            return archive;
        }

        private static List<Entry> ReadDirectory(Stream archive, out List<Folder> folders)
        {
            long start = archive.Position;
            var reader = new BinaryReader(archive);
            if (reader.ReadUInt32() != Signature)
                throw new ArchiveException("The file is not a cabinet.");
            reader.ReadBytes(12);
            long filesOffset = reader.ReadUInt32();
            reader.ReadBytes(6);
            int folderCount = reader.ReadUInt16(), fileCount = reader.ReadUInt16(), flags = reader.ReadUInt16();
            reader.ReadBytes(4);
            if ((flags & (FlagPrevious | FlagNext)) != 0)
                throw new ArchiveException("Cabinet chains are not supported.");
            int folderReserve = 0, dataReserve = 0;
            if ((flags & FlagReserve) != 0)
            {
                int headerReserve = reader.ReadUInt16();
                folderReserve = reader.ReadByte();
                dataReserve = reader.ReadByte();
                reader.ReadBytes(headerReserve);
            }

            folders = new List<Folder>();
            for (int i = 0; i < folderCount; i++)
            {
                folders.Add(new Folder { DataOffset = start + reader.ReadUInt32(), BlockCount = reader.ReadUInt16(), Type = reader.ReadUInt16() & 0x0F, DataReserve = dataReserve });
                reader.ReadBytes(folderReserve);
            }

            var entries = new List<Entry>();
            archive.Position = start + filesOffset;
            for (int i = 0; i < fileCount; i++)
            {
                var entry = new Entry { Length = reader.ReadUInt32(), Offset = reader.ReadUInt32(), Folder = reader.ReadUInt16() };
                short date = reader.ReadInt16(), time = reader.ReadInt16();
                int attributes = reader.ReadUInt16();
                var name = new List<byte>();
                for (byte b = reader.ReadByte(); b != 0; b = reader.ReadByte())
                    name.Add(b);
                entry.Name = ((attributes & AttributeNameIsUtf8) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(28591)).GetString(name.ToArray());
                DosDateAndTimeToDateTime(date, time, out entry.LastWriteTime);
                entry.Attributes = (FileAttributes)(attributes & 0x27);
                if (entry.Attributes == 0)
                    entry.Attributes = FileAttributes.Normal;
                if (entry.Folder >= folderCount)
                    throw new ArchiveException("The cabinet's file " + entry.Name + " is continued in another cabinet.");
                entries.Add(entry);
            }
            return entries;
        }

        private static void WriteCabinet(Stream archive, List<Entry> entries, List<byte[]> blocks, int type)
        {
            var data = new MemoryStream();
            var dataWriter = new BinaryWriter(data);
            foreach (byte[] block in blocks)
            {
                byte[] packed = type == TypeMSZip ? Deflate(block) : block;
                var lengths = new byte[4];
                BitConverter.GetBytes((ushort)packed.Length).CopyTo(lengths, 0);
                BitConverter.GetBytes((ushort)block.Length).CopyTo(lengths, 2);
                dataWriter.Write(Checksum(lengths, Checksum(packed, 0)));
                dataWriter.Write(lengths);
                dataWriter.Write(packed);
            }

            var names = new List<byte[]>();
            int filesLength = 0;
            foreach (Entry entry in entries)
            {
                names.Add(Encoding.UTF8.GetBytes(entry.Name));
                filesLength += 16 + names[names.Count - 1].Length + 1;
            }
            const int headerLength = 36, folderLength = 8;
            var writer = new BinaryWriter(archive);
            writer.Write(Signature);
            writer.Write((uint)0);
            writer.Write((uint)(headerLength + folderLength + filesLength + data.Length));
            writer.Write((uint)0);
            writer.Write((uint)(headerLength + folderLength));
            writer.Write((uint)0);
            writer.Write((byte)3);
            writer.Write((byte)1);
            writer.Write((ushort)1);
            writer.Write((ushort)entries.Count);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)0);

            writer.Write((uint)(headerLength + folderLength + filesLength));
            writer.Write((ushort)blocks.Count);
            writer.Write((ushort)type);

            for (int i = 0; i < entries.Count; i++)
            {
                short date, time;
                DateTimeToDosDateAndTime(entries[i].LastWriteTime, out date, out time);
                int attributes = (int)entries[i].Attributes & 0x27;
                if (Array.Exists(names[i], b => b >= 0x80))
                    attributes |= AttributeNameIsUtf8;
                writer.Write((uint)entries[i].Length);
                writer.Write((uint)entries[i].Offset);
                writer.Write((ushort)0);
                writer.Write(date);
                writer.Write(time);
                writer.Write((ushort)attributes);
                writer.Write(names[i]);
                writer.Write((byte)0);
            }
            writer.Write(data.ToArray());
            writer.Flush();
        }

        /// <summary>The cabinet format's data block checksum: XOR of little-endian 32-bit words.</summary>
        private static uint Checksum(byte[] bytes, uint seed)
        {
            int at = 0;
            for (; at + 4 <= bytes.Length; at += 4)
                seed ^= BitConverter.ToUInt32(bytes, at);
            uint tail = 0;
            for (; at < bytes.Length; at++)
                tail = (tail << 8) | bytes[at];
            return seed ^ tail;
        }

        private static byte[] Slice(byte[] bytes, int start, int length)
        {
            var slice = new byte[length];
            Array.Copy(bytes, start, slice, 0, length);
            return slice;
        }

        private static byte[] Deflate(byte[] block)
        {
            var packed = new MemoryStream();
            packed.WriteByte((byte)'C');
            packed.WriteByte((byte)'K');
            using (var deflater = new DeflateStream(packed, CompressionMode.Compress, true))
                deflater.Write(block, 0, block.Length);
            return packed.ToArray();
        }

        /// <summary>Reads one folder's uncompressed bytes, block by block.</summary>
        private class FolderReader
        {
            private readonly Stream archive;
            private readonly Folder folder;
            private long nextBlock;
            private int blocksRead;
            private byte[] block = new byte[0];
            private int blockAt;
            private long position;
            // the last 32 KiB of output, which an MSZIP block may refer back to
            private byte[] history = new byte[0];

            public FolderReader(Stream archive, Folder folder)
            {
                if (folder.Type != TypeNone && folder.Type != TypeMSZip)
                    throw new ArchiveException("Cabinet compression type " + folder.Type + " (LZX or Quantum) is not supported.");
                this.archive = archive;
                this.folder = folder;
                nextBlock = folder.DataOffset;
            }

            public void Seek(long offset)
            {
                if (offset < position)
                    throw new ArchiveException("The cabinet's file offsets are out of order.");
                CopyTo(null, offset - position);
            }

            /// <summary>Copies the next bytes to output, or skips them when output is null.</summary>
            public void CopyTo(Stream output, long length)
            {
                while (length > 0)
                {
                    if (blockAt == block.Length)
                        ReadBlock();
                    int n = (int)Math.Min(length, block.Length - blockAt);
                    if (output != null)
                        output.Write(block, blockAt, n);
                    blockAt += n;
                    position += n;
                    length -= n;
                }
            }

            private void ReadBlock()
            {
                if (blocksRead == folder.BlockCount)
                    throw new ArchiveException("The cabinet's data ends early.");
                archive.Position = nextBlock;
                var reader = new BinaryReader(archive);
                reader.ReadUInt32();
                int packedLength = reader.ReadUInt16(), length = reader.ReadUInt16();
                reader.ReadBytes(folder.DataReserve);
                byte[] packed = reader.ReadBytes(packedLength);
                nextBlock = archive.Position;
                blocksRead++;
                if (packed.Length != packedLength || length == 0)
                    throw new ArchiveException("The cabinet's data is damaged.");

                block = folder.Type == TypeNone ? packed : Inflate(packed, length);
                blockAt = 0;
                var kept = new byte[Math.Min(BlockSize, history.Length + block.Length)];
                int fromHistory = kept.Length - Math.Min(kept.Length, block.Length);
                Array.Copy(history, history.Length - fromHistory, kept, 0, fromHistory);
                Array.Copy(block, block.Length - (kept.Length - fromHistory), kept, fromHistory, kept.Length - fromHistory);
                history = kept;
            }

            private byte[] Inflate(byte[] packed, int length)
            {
                if (packed.Length < 2 || packed[0] != 'C' || packed[1] != 'K')
                    throw new ArchiveException("The cabinet's MSZIP block is damaged.");
                // The history goes first, as a stored deflate block, so that this block's back
                // references reach it; it is then dropped from the output.
                var input = new MemoryStream();
                if (history.Length > 0)
                {
                    input.WriteByte(0);
                    input.Write(BitConverter.GetBytes((ushort)history.Length), 0, 2);
                    input.Write(BitConverter.GetBytes((ushort)~history.Length), 0, 2);
                    input.Write(history, 0, history.Length);
                }
                input.Write(packed, 2, packed.Length - 2);
                input.Position = 0;
                var output = new byte[history.Length + length];
                int total = 0, n;
                using (var inflater = new DeflateStream(input, CompressionMode.Decompress))
                    while (total < output.Length && (n = inflater.Read(output, total, output.Length - total)) > 0)
                        total += n;
                if (total != output.Length)
                    throw new ArchiveException("The cabinet's MSZIP block is damaged.");
                return Slice(output, history.Length, length);
            }
        }
    }
}
