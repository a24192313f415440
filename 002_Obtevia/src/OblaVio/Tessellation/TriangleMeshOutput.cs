/*
 * Stores a triangle mesh as point and normal lists plus a flat index list read three entries per
 * triangle, with per-corner edge flags and a per-triangle two-sided flag. It moves the mesh
 * between memory, a binary file, a text string and an OBJ file. The constructors check that the
 * two-sided flags match the triangle count, and Merge appends another mesh by shifting that mesh's
 * indices. Every binary path runs through WriteBinary and ReadTriangleMeshOutputBinary, which must
 * keep the same field order.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OblaVio.Tessellation
{
    public partial class TriangleMeshOutput
    {
        /// <summary>
        /// One flag per triangle. The constructor requires its length to equal TriangleCount and
        /// fills it with false when null is passed.
        /// </summary>
        public readonly BitArray TwoSidedTriangle;

        // 0 1 2 0 1 2 ...
        public readonly List<int> VertexIndices;

        /// <summary>
        /// One flag per index entry: entry 3t+k belongs to the side from corner k to corner k+1
        /// (wrapping to 0) of triangle t, which is how Draw reads it.
        /// </summary>
        public readonly BitArray ActualEdges;

        public readonly List<IwVector3d> Points;
        public readonly List<IwVector3d> Normals;
        /// <summary>
        /// Written first in every binary stream; the reader refuses streams carrying a higher
        /// number than this.
        /// </summary>
        private static readonly int _triangleMeshOutputVersion = 1;

        /// <summary>
        /// The passed lists are kept, not copied. With normalIndices, Normals is rebuilt so its
        /// k-th entry is normals[normalIndices[k]]; without it, normals is used as given.
        /// </summary>
        public TriangleMeshOutput(BitArray twoSidedTriangle, List<int> vertexIndices, List<int> normalIndices, BitArray actualEdges, List<IwVector3d> points, List<IwVector3d> normals)
        {
            VertexIndices = vertexIndices;
            ActualEdges = actualEdges;
            Points = points;
            if (normalIndices == null)
            {
                Normals = normals;
            }
            else
            {
                Normals = new List<IwVector3d>(vertexIndices.Count);
                foreach (var i in normalIndices)
                {
                    Normals.Add(normals[i]);
                }
            }

            // Checked only after VertexIndices is assigned, because TriangleCount is derived from
            // it; for example, 9 indices need exactly 3 flags.
            if (twoSidedTriangle != null && twoSidedTriangle.Count != TriangleCount)
            {
                throw new Exception("Mismatch between triangle count and two sided flags count!");
            }

            if (twoSidedTriangle != null)
            {
                TwoSidedTriangle = twoSidedTriangle;
            }
            else
            {
                TwoSidedTriangle = new BitArray(TriangleCount);
                TwoSidedTriangle.SetAll(false);
            }
        }

        /// <summary>
        /// Gives the new mesh its own lists and bit arrays, so adding to or changing one mesh's
        /// containers leaves the other's unchanged.
        /// </summary>
        public TriangleMeshOutput(TriangleMeshOutput other)
        {
            TwoSidedTriangle = new BitArray(other.TwoSidedTriangle);
            VertexIndices = new List<int>(other.VertexIndices);
            ActualEdges = new BitArray(other.ActualEdges);
            Points = new List<IwVector3d>(other.Points);
            Normals = new List<IwVector3d>(other.Normals);
        }

        /// <summary>
        /// Integer division drops a trailing partial triangle, so 7 indices give 2; a null index
        /// list gives 0.
        /// </summary>
        public int TriangleCount => (VertexIndices?.Count ?? 0) / 3;

        /// <summary>
        /// A two-sided triangle counts once per side, so 4 triangles with one two-sided flag give
        /// 5.
        /// </summary>
        public int OrientedTriangleCount
        {
            get
            {
                int count = TriangleCount;
                count += TwoSidedTriangle?.Cast<bool>().Count(t => t) ?? 0;
                return count;
            }
        }

        /// <summary>
        /// Arguments are evaluated left to right, so the three post-increments read consecutive
        /// entries and each pass consumes one triangle. The loop expects the index count to be a
        /// multiple of three.
        /// </summary>
        public IEnumerable<Triangle> EnumerateTriangles()
        {
            var vertexId = 0;
            while (vertexId < VertexIndices.Count)
            {
                yield return new Triangle(
                    Points[VertexIndices[vertexId++]],
                    Points[VertexIndices[vertexId++]],
                    Points[VertexIndices[vertexId++]]
                );
            }
        }

        /// <summary>
        /// The other mesh's points are appended after this mesh's, so its indices shift by this
        /// point count: with 10 points here, the other mesh's index 0 becomes 10. Flags and normals
        /// are concatenated in the same order, and normalIndices is null so the normals pass
        /// through unchanged.
        /// </summary>
        public TriangleMeshOutput Merge(TriangleMeshOutput other)
        {
            var vertexIndices = new List<int>(VertexIndices);
            foreach (var index in other.VertexIndices)
            {
                vertexIndices.Add(index + Points.Count);
            }

            return new TriangleMeshOutput(TwoSidedTriangle.Concat(other.TwoSidedTriangle), vertexIndices, null,
                ActualEdges.Concat(other.ActualEdges), Points.Concat(other.Points).ToList(),
                Normals.Concat(other.Normals).ToList());
        }

        /// <summary>
        /// Grows a box over every stored point, including points no triangle references.
        /// </summary>
        public IwExtent3d GetExtents()
        {
            var builder = new IwExtent3dBuilder();
            foreach (var point in Points)
            {
                builder.AddPoint(point);
            }

            return builder.ToExtent(0d).Value;
        }

        // for debugging
        public void Draw()
        {
            // Colours each side by its flag, red when set and blue otherwise, walking corner 1→2,
            // 2→3, 3→1 to match the flag order.
            void DrawTriangle(IwVector3d point1, IwVector3d point2, IwVector3d point3, bool isEdge1, bool isEdge2, bool isEdge3)
            {
                void SetColor(bool isEdge)
                {
                    if (isEdge)
                    {
                        Gfx.Red();
                    }
                    else
                    {
                        Gfx.Blue();
                    }
                }

                SetColor(isEdge1);
                Gfx.DrawLine(point1, point2);
                SetColor(isEdge2);
                Gfx.DrawLine(point2, point3);
                SetColor(isEdge3);
                Gfx.DrawLine(point3, point1);
            }

            // Triangle t uses index entries and edge flags 3t, 3t+1 and 3t+2.
            var triangleCount = TriangleCount;
            for (var t = 0; t < triangleCount; t++)
            {
                DrawTriangle(
                    Points[VertexIndices[3 * t]],
                    Points[VertexIndices[3 * t + 1]],
                    Points[VertexIndices[3 * t + 2]],
                    ActualEdges[3 * t],
                    ActualEdges[3 * t + 1],
                    ActualEdges[3 * t + 2]
                );
            }
        }

        public void WriteToFile(string filePath)
        {
            // Writes a one-element list, so the file has the multi-mesh layout and reads back as a
            // list of one mesh.
            WriteToFile(new[] { this }.ToList(), filePath);
        }

        public static void WriteToFile(List<TriangleMeshOutput> meshes, string filePath)
        {
            // Replaces any extension, so mesh.dat is written as mesh.MeshOutput; FileMode.Create
            // overwrites an existing file.
            filePath = Path.ChangeExtension(filePath, "MeshOutput");
            using var fileStream = new FileStream(filePath, FileMode.Create);
            using var writer = new BinaryWriter(fileStream);

            WriteBinary(meshes, writer);
            writer.Close();
        }

        public void WriteToObjFile(string filePath)
        {
            // Only positions and faces are written; normals, edge flags and two-sided flags are
            // left out.
            filePath = Path.ChangeExtension(filePath, "obj");
            using var writer = File.CreateText(filePath);
            foreach (var v in Points)
            {
                // Invariant formatting keeps '.' as the decimal separator whatever the current
                // culture.
                writer.WriteLine(FormattableString.Invariant($"v {v.x} {v.y} {v.z}"));
            }

            var faces = VertexIndices;
            if (faces.Count % 3 != 0)
            {
                throw new Exception("Invalid mesh");
            }

            var i = 0;
            while (i < faces.Count)
            {
                // OBJ face indices start at 1, so each 0-based index is raised by one.
                writer.WriteLine($"f {faces[i++] + 1} {faces[i++] + 1} {faces[i++] + 1}");
            }
        }

        /// <summary>
        /// Reads the layout written by WriteBinary; unlike WriteToFile, the path is used as given
        /// without changing its extension.
        /// </summary>
        public static List<TriangleMeshOutput> ReadTriangleMeshFromFile(string filePath)
        {
            using var fileStream = new FileStream(filePath, FileMode.Open);
            using var reader = new BinaryReader(fileStream);
            var meshes = ReadTriangleMeshOutputBinary(reader);
            reader.Close();
            return meshes;
        }

        public string WriteTriangleMeshToString()
        {
            using var memStream = new MemoryStream();
            using var writer = new BinaryWriter(memStream);

            WriteBinary(new[] { this }.ToList(), writer);

            // The whole stream goes through ConvertToBase64String; ReadTriangleMeshFromString
            // reverses it with ConvertFromBase64String.
            return memStream.ConvertToBase64String();
        }

        public static List<TriangleMeshOutput> ReadTriangleMeshFromString(string binaryData)
        {
            using var memStream = binaryData.ConvertFromBase64String();
            using var reader = new BinaryReader(memStream);

            var meshes = ReadTriangleMeshOutputBinary(reader);
            reader.Close();
            return meshes;
        }

        /// <summary>
        /// Layout: int version, int mesh count, then per mesh five blocks, each led by an int
        /// count. The blocks hold int indices, one byte per edge flag, three doubles per point,
        /// three doubles per normal, and one byte per two-sided flag. The reader depends on this
        /// exact order.
        /// </summary>
        public static void WriteBinary(List<TriangleMeshOutput> meshes, BinaryWriter writer)
        {
            writer.Write(_triangleMeshOutputVersion);
            writer.Write(meshes.Count);
            foreach (var mesh in meshes)
            {
                // write indices
                writer.Write(mesh.VertexIndices.Count);
                foreach (var index in mesh.VertexIndices)
                {
                    writer.Write(index);
                }

                // write edges
                writer.Write(mesh.ActualEdges.Count);
                foreach (bool b in mesh.ActualEdges)
                {
                    writer.Write(b);
                }

                // write points
                writer.Write(mesh.Points.Count);
                foreach (var p in mesh.Points)
                {
                    writer.Write(p.x);
                    writer.Write(p.y);
                    writer.Write(p.z);
                }

                // write normals
                writer.Write(mesh.Normals.Count);
                foreach (var p in mesh.Normals)
                {
                    writer.Write(p.x);
                    writer.Write(p.y);
                    writer.Write(p.z);
                }

                writer.Write(mesh.TwoSidedTriangle.Count);
                foreach (bool b in mesh.TwoSidedTriangle)
                {
                    writer.Write(b);
                }
            }
        }

        public static List<TriangleMeshOutput> ReadTriangleMeshOutputBinary(BinaryReader reader)
        {
            var version = reader.ReadInt32();
            // Equal or older version numbers are accepted; only a higher one is refused.
            if (version > _triangleMeshOutputVersion)
                throw new Exception("Version is not supported");
            var result = new List<TriangleMeshOutput>();
            // meshes
            var meshCount = ReadCount(reader, 5 * sizeof(int));
            // Every mesh holds at least its five count fields, so 20 bytes is the smallest mesh. A
            // count claiming 1000 meshes therefore needs at least 20000 remaining bytes.
            for (var meshInd = 0; meshInd < meshCount; meshInd++)
            {
                // read indices
                var nb = ReadCount(reader, sizeof(int));
                var vertexIndices = new List<int>(nb);
                for (var i = 0; i < nb; i++)
                {
                    vertexIndices.Add(reader.ReadInt32());
                }

                // read edges
                nb = ReadCount(reader, sizeof(bool));
                var edges = new BitArray(nb);
                for (var i = 0; i < nb; i++)
                {
                    edges[i] = reader.ReadBoolean();
                }

                // read points
                nb = ReadCount(reader, 3 * sizeof(double));
                var points = new List<IwVector3d>(nb);
                for (var i = 0; i < nb; i++)
                {
                    points.Add(new IwVector3d(
                        reader.ReadDouble(),
                        reader.ReadDouble(),
                        reader.ReadDouble()));
                }

                // Checked once the points are read, so the valid range 0..points.Count-1 is known;
                // an index outside it would make EnumerateTriangles and Draw fail.
                if (vertexIndices.Any(index => index < 0 || index >= points.Count))
                {
                    throw new Exception("Vertex index out of range");
                }

                // read normals
                nb = ReadCount(reader, 3 * sizeof(double));
                var normals = new List<IwVector3d>(nb);
                for (var i = 0; i < nb; i++)
                {
                    normals.Add(new IwVector3d(
                        reader.ReadDouble(),
                        reader.ReadDouble(),
                        reader.ReadDouble()));
                }

                // The constructor below throws when this count differs from the index count
                // divided by three; for example, 12 indices require 4 flags.
                nb = ReadCount(reader, sizeof(bool));
                var twoSidedTriangles = new BitArray(nb);
                for (var i = 0; i < nb; i++)
                {
                    twoSidedTriangles[i] = reader.ReadBoolean();
                }

                // build mesh
                var mesh = new TriangleMeshOutput(twoSidedTriangles, vertexIndices, null, edges, points, normals);
                result.Add(mesh);
            }

            return result;
        }

        /// <summary>
        /// elementSize is the fewest bytes one element can take. A count that cannot fit in the
        /// remaining bytes is rejected before any list is sized from it. The product is taken as
        /// long so it cannot overflow int: 2^30 points at 24 bytes is about 25.8 GB. Streams that
        /// cannot seek skip the length check.
        /// </summary>
        private static int ReadCount(BinaryReader reader, int elementSize)
        {
            var count = reader.ReadInt32();
            if (count < 0)
            {
                throw new Exception("Invalid element count");
            }

            var stream = reader.BaseStream;
            if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new Exception("Element count exceeds available data");
            }

            return count;
        }
    }
}
