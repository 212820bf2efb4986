using System.IO;

namespace TormeRa.Common.Utils
{
    public static class StreamUtils
    {
        /// <summary>The bytes from the stream's current position to its end.</summary>
        public static byte[] ReadToEnd(this Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
