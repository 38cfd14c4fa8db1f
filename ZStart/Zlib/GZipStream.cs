using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZStart.Zlib
{
    /// <summary>
    /// GZip compression of request data, handed on to System.IO.Compression.
    /// </summary>
    public static class GZipStream
    {
        /// <summary>
        /// The UTF-8 bytes of the text, gzip-compressed.
        /// </summary>
        public static byte[] CompressString(string text)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(output, CompressionLevel.Optimal))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    zip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }
    }
}
