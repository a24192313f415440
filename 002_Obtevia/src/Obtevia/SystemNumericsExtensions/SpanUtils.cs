using System;

namespace Obtevia.SystemNumericsExtensions
{
    public static class SpanUtils
    {
        /// <summary>
        /// The first length elements of the buffer, for methods that fill a caller's buffer and
        /// return the filled part. Throws when the buffer is shorter.
        /// </summary>
        public static Span<T> MakeSpanOfLength<T>(this Span<T> buffer, int length)
        {
            if (length < 0 || buffer.Length < length)
                throw new ArgumentException($"The buffer holds {buffer.Length} elements, {length} are needed.", nameof(buffer));
            return buffer.Slice(0, length);
        }
    }
}
