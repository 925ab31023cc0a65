/*
 * Round-trips text through gzip: Zip encodes a string as UTF-8 and compresses it into a byte
 * array, and Unzip decompresses such an array and decodes it as UTF-8. Both pass data between
 * in-memory streams through the shared CopyTo loop.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Caltalix.Ucprobe.Licensing.Shared.Compress
{
    public static class GZip
    {
        /// <summary>
        /// https://www.codeproject.com/Articles/4446/HttpCompress-and-ViewState-Compression
        /// </summary>
        static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Read returns 0 only at end of stream, so the loop copies chunks of up to 4096 bytes
            // until the source is drained.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public static byte[] Zip(string str)
        {
            using (var msi = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            using (var mso = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray so that it writes its last block
                // and footer; reading mso inside this block would give truncated output.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    CopyTo(msi, gs);
                }

                return mso.ToArray();
            }
        }

        public static string Unzip(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                return Encoding.UTF8.GetString(mso.ToArray());
            }
        }
    }
}
