/*
 * Reads the binary layout that BinaryWriterExtension writes: a Vector3 as three singles, and a
 * Vector3Bounds as six doubles in the order min X, Y, Z, then max X, Y, Z.
 */
using System.IO;
using System.Numerics;

namespace Obtevia.SystemNumericsExtensions
{
    public static class BinaryReaderExtension
    {
        public static Vector3 ReadVector3(this BinaryReader reader) =>
            new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

        public static Vector3Bounds ReadVector3Bounds(this BinaryReader reader) =>
            new Vector3Bounds(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
    }
}
