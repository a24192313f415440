/*
 * Writes a Vector3 as three singles and a Vector3Bounds as six doubles, in the order
 * BinaryReaderExtension reads them back; changing either order breaks the round trip.
 */
using System.IO;
using System.Numerics;

namespace Obtevia.SystemNumericsExtensions
{
    public static class BinaryWriterExtension
    {
        public static void Write(this BinaryWriter writer, Vector3 v)
        {
            writer.Write(v.X);
            writer.Write(v.Y);
            writer.Write(v.Z);
        }

        public static void Write(this BinaryWriter writer, Vector3Bounds b)
        {
            writer.Write(b.MinX);
            writer.Write(b.MinY);
            writer.Write(b.MinZ);
            writer.Write(b.MaxX);
            writer.Write(b.MaxY);
            writer.Write(b.MaxZ);
        }
    }
}
