/*
 * Turns binary-serializable objects into byte arrays, and writes or reads System.Guid values and
 * guid lists in a fixed binary layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Obtevia.Utils;

namespace Obtevia
{
    public static class SerializationUtils
    {
        public static byte[] ToByteArray(this IBinarySerializable serializable)
        {
            using var stream = new MemoryStream();
            // leaveOpen keeps the stream usable after the writer is disposed. Disposing the writer
            // first flushes it, so ToArray sees every byte.
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true))
                serializable.Serialize(writer);
            return stream.ToArray();
        }

        public static async Task<byte[]> ToByteArrayAsync(this IAsyncBinarySerializable serializable)
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true))
                await serializable.SerializeAsync(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes the 16 bytes of Guid.ToByteArray. ReadSystemGuid reads exactly 16 back, so the
        /// pair round-trips.
        /// </summary>
        public static void WriteSystemGuid(this Guid guid, BinaryWriter writer) => writer.Write(guid.ToByteArray());

        public static Guid ReadSystemGuid(this BinaryReader reader) => new Guid(reader.ReadBytes(16));

        /// <summary>
        /// The count, then each guid.
        /// </summary>
        public static void WriteGuidList(this ICollection<Guid> guids, BinaryWriter writer)
        {
            // An Int32 count comes before the guids, so the reader knows how many 16-byte entries
            // follow. For example, 3 guids take 4 + 48 = 52 bytes.
            writer.Write(guids.Count);
            foreach (var guid in guids)
                guid.WriteSystemGuid(writer);
        }

        public static List<Guid> ReadSystemGuidList(this BinaryReader reader)
        {
            var count = reader.ReadInt32();
            var guids = new List<Guid>(count);
            for (int i = 0; i < count; i++)
                guids.Add(reader.ReadSystemGuid());
            return guids;
        }
    }
}
