using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Static helpers that write and read a MaterialMeshValue in binary, from a file path or a
    /// stream.
    /// </summary>
    public static class MeshSerializer
    {
        public static void Serialize(this MaterialMeshValue m, in string path)
        {
            // FileMode.Create truncates an existing file, so a shorter mesh never leaves old bytes
            // behind.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                Serialize(m, stream);
            }
        }
        public static async Task<MaterialMeshValue> Deserialize(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return await Deserialize(stream);
            }
        }
        public static void Serialize(this MaterialMeshValue m, Stream stream)
        {
            // leaveOpen is true, so the caller's stream stays open after writing. Deserialize
            // below does not do this, and its reader disposes the stream.
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                m.WriteBinary(writer);
            }
        }
        public static async Task<MaterialMeshValue> Deserialize(Stream stream)
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                try
                {
                    // Some files can be quite big and we need to reserve some fraction of the main thread to upload them to gpu
                    await TaskYielder.Yield(false);

                    return await MaterialMeshValue.Read(reader);
                }
                catch (Exception)
                {
                    // Any failure while reading, such as a truncated or corrupt file, yields null
                    // instead of throwing. Callers must check for null.
                    return null;
                }
            }
        }
    }

    public static class BinaryMeshWriterExtension
    {
        public static void Write(this BinaryWriter writer, in Material m)
        {
            writer.Write(m.DiffuseColor);
        }

        /// <summary>
        /// The colour is four bytes in R, G, B, A order. ReadColor reads the same order, so the two
        /// methods must change together.
        /// </summary>
        public static void Write(this BinaryWriter writer, in Color c)
        {
            writer.Write(c.R);
            writer.Write(c.G);
            writer.Write(c.B);
            writer.Write(c.A);
        }
    }
    public static class BinaryMeshReaderExtension
    {
        public static Material ReadMaterial(this BinaryReader reader)
        {
            Color diffuseColor = reader.ReadColor();
            return new Material(diffuseColor);
        }

        public static Color ReadColor(this BinaryReader reader)
        {
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            return new Color(r, g, b, a);
        }
    }

    public struct UnityVertexData
    {
        public readonly float X;
        public readonly float Y;
        public readonly float Z;
        public readonly sbyte N1;
        public readonly sbyte N2;
        public readonly sbyte N3;
        public readonly sbyte N4;
        /// <summary>
        /// Packs one triangle corner: the position in Unity axes, three signed normal bytes from
        /// the pitch/yaw table indices, and a corner bit.
        /// </summary>
        public UnityVertexData(System.Numerics.Vector3 v, Vector2<byte> pitchYaw, int vertexIndex)
        {
            // DirectX to Unity left-handed
            X = -v.X;
            // Axis swap with sign flips. For example, (1, 2, 3) becomes (-1, 3, -2).
            Y = v.Z;
            Z = -v.Y;

            // Unity doesn't like byte normals for some reason, so we take the sbyte equivalent for slightly lower precision.
            const float normalScale = 127f;
            // We cache the first in a separate variable for extra performance - this values is only dependent on the pitch.
            float cosPitch = NormalUtils.Cos[pitchYaw.Y] * normalScale;
            // N1/N2/N3 represent the normal of the face in a right-handed coordinate system.
            N1 = (sbyte)(-cosPitch * NormalUtils.Sin[pitchYaw.X]);
            // The float-to-sbyte casts truncate toward zero. For example, 126.9 is stored as 126.
            N2 = (sbyte)(cosPitch * NormalUtils.Cos[pitchYaw.X]);
            N3 = (sbyte)(NormalUtils.Sin[pitchYaw.Y] * normalScale);

            // And the fourth byte describes the vertexIndex = The index in the triangle. The shader uses this information to create a flat face value
            int vertexIndexValue = ((vertexIndex == 0) ? (1 << 0) : 0) | (vertexIndex == 1 ? (1 << 1) : 0) | (vertexIndex == 2 ? (1 << 2) : 0);
            N4 = (sbyte)vertexIndexValue;
        }
    }
}
