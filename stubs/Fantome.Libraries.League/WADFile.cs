// Stand-in for the WAD reader of Fantome.Libraries.League, which no registry here serves: reads a
// WAD 3.x file with the members that SoundInstaller calls. Zstd is handed on to ZstdSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using ZstdSharp;

namespace Fantome.Libraries.League.IO.WAD
{
    public class WADFile : IDisposable
    {
        private readonly BinaryReader reader;

        public WADFile(string path)
        {
            reader = new BinaryReader(File.OpenRead(path));
            string magic = Encoding.ASCII.GetString(reader.ReadBytes(2));
            byte major = reader.ReadByte();
            reader.ReadByte(); // minor version
            if (magic != "RW" || major != 3)
            {
                reader.Dispose();
                throw new InvalidDataException(path + " is no WAD 3.x file.");
            }
            reader.ReadBytes(256 + 8); // signature, checksum
            uint count = reader.ReadUInt32();
            for (uint i = 0; i < count; i++)
            {
                Entries.Add(new WADEntry(reader));
            }
        }

        public List<WADEntry> Entries { get; } = new List<WADEntry>();

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    public class WADEntry
    {
        private readonly BinaryReader reader;
        private readonly uint dataOffset;
        private readonly uint compressedSize;
        private readonly byte type;

        internal WADEntry(BinaryReader reader)
        {
            this.reader = reader;
            XXHash = reader.ReadUInt64();
            dataOffset = reader.ReadUInt32();
            compressedSize = reader.ReadUInt32();
            reader.ReadUInt32(); // size
            type = reader.ReadByte();
            reader.ReadBytes(1 + 2 + 8); // duplicate flag, padding, checksum
        }

        public ulong XXHash { get; }

        /// <summary>The entry's bytes as stored, or decompressed (type 1 gzip, 3 zstd).</summary>
        public byte[] GetContent(bool decompress)
        {
            reader.BaseStream.Seek(dataOffset, SeekOrigin.Begin);
            byte[] data = reader.ReadBytes((int)compressedSize);
            if (decompress && type == 1)
            {
                using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (var content = new MemoryStream())
                {
                    gzip.CopyTo(content);
                    return content.ToArray();
                }
            }
            if (decompress && type == 3)
            {
                using (var zstd = new Decompressor())
                {
                    return zstd.Unwrap(data).ToArray();
                }
            }
            return data;
        }
    }
}
