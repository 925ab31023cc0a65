// Stand-in for Syncfusion Essential Studio (Syncfusion.Compression.Base): the zip archive reader,
// built on System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syncfusion.Compression.Zip
{
    /// <summary>One entry of a zip archive, its data read into memory.</summary>
    public class ZipArchiveItem
    {
        public ZipArchiveItem(string itemName, FileAttributes externalAttributes, long originalSize, Stream dataStream)
        {
            ItemName = itemName;
            ExternalAttributes = externalAttributes;
            OriginalSize = originalSize;
            DataStream = dataStream;
        }

        /// <summary>The entry's path inside the archive, with '/' separators.</summary>
        public string ItemName { get; }

        /// <summary>Directory for a folder entry, Archive for a file.</summary>
        public FileAttributes ExternalAttributes { get; }

        /// <summary>The size of the uncompressed data.</summary>
        public long OriginalSize { get; }

        /// <summary>The uncompressed data; null for a folder.</summary>
        public Stream DataStream { get; }

        /// <summary>Whether the item owns its data stream.</summary>
        public bool ControlStream => DataStream != null;
    }

    /// <summary>Reads the entries of a zip file.</summary>
    public class ZipArchive : IDisposable
    {
        private readonly List<ZipArchiveItem> items = new List<ZipArchiveItem>();

        public ZipArchiveItem[] Items => items.ToArray();

        /// <summary>Reads every entry of the zip file.</summary>
        public void Open(string fileName)
        {
            Close();
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(fileName))
            {
                foreach (System.IO.Compression.ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.EndsWith("/", StringComparison.Ordinal))
                    {
                        items.Add(new ZipArchiveItem(entry.FullName, FileAttributes.Directory, 0, null));
                        continue;
                    }
                    var data = new MemoryStream();
                    using (Stream source = entry.Open())
                        source.CopyTo(data);
                    data.Position = 0;
                    items.Add(new ZipArchiveItem(entry.FullName, FileAttributes.Archive, entry.Length, data));
                }
            }
        }

        /// <summary>Drops the entries read.</summary>
        public void Close()
        {
            foreach (ZipArchiveItem item in items.Where(i => i.DataStream != null))
                item.DataStream.Dispose();
            items.Clear();
        }

        public void Dispose() => Close();
    }
}
