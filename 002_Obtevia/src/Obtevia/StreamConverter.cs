/*
 * Extension methods converting between streams and byte arrays.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class StreamConverter
    {
        public static async Task<byte[]> ToByteArray(this Stream stream)
        {
            // Copies from the stream's current position to its end and leaves the source stream
            // open.
            MemoryStream memoryStream = new MemoryStream();
            await stream.CopyToAsync(memoryStream);
            return memoryStream.ToArray();
        }

        public static Stream ToStream(this byte[] bytes)
        {
            return new MemoryStream(bytes);
        }
    }
}
