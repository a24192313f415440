/*
 * Stores a triangle mesh split by material: one shared natural-number position array holds every
 * vertex, and each material owns a TriangleMesh of index triangles into it. Instances are built
 * from per-material position triangles by Create, read from a binary stream by Read, or produced
 * by Half, which runs each mesh's index triangles through ShiftOneAndFilter and rebuilds the mesh
 * through Create. Queries for bounds, counts, edges, visible surface vertices, ray hits and
 * selection containment pass the shared positions to the per-material meshes. Half borrows its
 * temporary dictionary and lists from ObjectPooling and returns them once it is done. The edge and
 * triangle structs at the end carry float positions, byte-encoded yaw/pitch normals and
 * edge/occlusion flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using System.IO;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.MeshModel;

public partial class MaterialMeshValue : MaterialMesh
{
    /// <summary>
    /// Scans all positions for their minimum and maximum on every access; nothing is cached.
    /// </summary>
    public override Vector3Bounds Bounds => new(_positions.MinAsVector3Double(), _positions.MaxAsVector3Double());

    /// <summary>
    /// Runs the same min/max scan as Bounds, so here the "rough" bounds are exact.
    /// </summary>
    public override Vector3Bounds FastRoughBounds => new(_positions.MinAsVector3Double(), _positions.MaxAsVector3Double());

    public override float Scale => 1;

    /// <summary>
    /// The sum over all materials is computed on first access and then reused.
    /// </summary>
    public override int TriangleCount => _triangleCount.Value;

    public override int TriangleCountForMaterial(Material material)
    {
        // An unknown material yields 0 instead of throwing, unlike the indexer lookups further
        // down.
        return _meshesPerMaterial.TryGetValue(material, out TriangleMesh? mesh) ? mesh.TriangleCount : 0;
    }

    /// <summary>
    /// Counts the shared position array, so a vertex used by several materials is counted once.
    /// </summary>
    public override int VertexCount => _positions.Count;

    public override IEnumerable<Material> Materials => _meshesPerMaterial.Keys;

    public override CoordinateType GetCoordinateType()
    {
        // Maps the storage width of the position array; any width other than Byte and UShort
        // reports Uint.
        return _positions.Type switch
        {
            NatNumVector3Array.NatNumType.Byte => CoordinateType.Byte,
            NatNumVector3Array.NatNumType.UShort => CoordinateType.UShort,
            _ => CoordinateType.Uint,
        };
    }

    /// <summary>
    /// Reads in the order WriteBinary writes: the position array, an Int32 material count, then
    /// that many material/mesh pairs. A material that appears twice in the stream keeps the later
    /// mesh.
    /// </summary>
    public static async Task<MaterialMeshValue> Read(BinaryReader reader)
    {
        NatNumVector3Array positions = NatNumVector3Array.Read(reader);
        Dictionary<Material, TriangleMesh> meshesPerMaterial = new();
        int count = reader.ReadInt32();
        await TaskYielder.Yield();
        for (int i = 0; i < count; i++)
        {
            Material material = BinaryMeshReaderExtension.ReadMaterial(reader);
            await TaskYielder.Yield();
            // Each mesh is read against the positions already loaded, so the positions must come
            // first in the stream.
            meshesPerMaterial[material] = await TriangleMesh.Read(reader, positions);
            await TaskYielder.Yield();
        }
        return new MaterialMeshValue(positions, meshesPerMaterial);
    }

    /// <summary>
    /// The vertex list and vertex index map are passed to every TriangleMesh.Create call, so all
    /// materials index into one shared vertex list. Returns null when no material produced a mesh,
    /// for example on an empty input dictionary.
    /// </summary>
    internal static MaterialMeshValue? Create(Dictionary<Material, List<PositionTriangle>> vectorTrianglesPerMaterial)
    {
        List<Vector3<uint>> vertices = new();
        Dictionary<Vector3<uint>, int> vertexIndex = new();
        Dictionary<Material, TriangleMesh> meshesPerMaterial = new();

        foreach (KeyValuePair<Material, List<PositionTriangle>> kvp in vectorTrianglesPerMaterial)
        {
            // A material whose TriangleMesh.Create returns null is dropped from the result.
            if (TriangleMesh.Create(vertices, vertexIndex, kvp.Value) is { } mesh)
            {
                meshesPerMaterial[kvp.Key] = mesh;
            }
        }
        // The position array is built only after the loop, so it includes vertices added while
        // processing every material.
        return meshesPerMaterial.Count == 0 ? null : new MaterialMeshValue(NatNumVector3Array.Create(vertices), meshesPerMaterial);
    }

    private readonly Dictionary<Material, TriangleMesh> _meshesPerMaterial;
    private readonly Lazy<int> _triangleCount;
    private readonly NatNumVector3Array _positions;

    private MaterialMeshValue(in NatNumVector3Array positions, in Dictionary<Material, TriangleMesh> meshesPerMaterial)
    {
        _positions = positions;
        _meshesPerMaterial = meshesPerMaterial;
        // The count is summed lazily and only once; this relies on the dictionary not changing
        // after construction.
        _triangleCount = new(() => _meshesPerMaterial.Values.Select(m => m.TriangleCount).Sum());
    }

    /// <summary>
    /// Writes the positions, the material count, then each material followed by its mesh.
    /// </summary>
    public void WriteBinary(in BinaryWriter writer)
    {
        _positions.BinaryWrite(writer);
        writer.Write(_meshesPerMaterial.Count);
        // Sorting by material key makes the output independent of dictionary enumeration order;
        // Read does not depend on this order.
        foreach (KeyValuePair<Material, TriangleMesh> kvp in _meshesPerMaterial.OrderBy((kvp) => kvp.Key))
        {
            writer.Write(kvp.Key);
            kvp.Value.BinaryWrite(writer, _positions.Count);
        }
    }

    /// <summary>
    /// Builds a new instance rather than changing this one. Every pooled object taken here goes
    /// back to the pool before the method returns.
    /// </summary>
    public MaterialMeshValue Half()
    {
        ObjectPooling.Get(out Dictionary<Material, List<PositionTriangle>> result);
        foreach (var kvp in _meshesPerMaterial)
        {
            var material = kvp.Key;
            TriangleMesh mesh = kvp.Value;
            // The borrowed list is pre-sized to the source mesh's triangle count, so filling it
            // does not make the list reallocate.
            ObjectPooling.Get(mesh.IndexTriangles.Count, out List<PositionTriangle> triangles);
            _positions.ShiftOneAndFilter(mesh.IndexTriangles, triangles);
            result[material] = triangles;
        }
        MaterialMeshValue meshMaterialModel = Create(result)!;
        // The pooled objects are returned only after Create has used them, because returning them
        // clears every list and the dictionary.
        ObjectPooling.ReturnRecursive(result);
        return meshMaterialModel;
    }

    public override IEnumerable<RealNumVertexMaterialTriangle> RealNumVertexMaterialTriangles(
        Material material,
        bool inverseWindingOrder,
        bool includeEdges,
        bool includeOccludedTriangles)
    {
        // The indexer throws KeyNotFoundException for a material this mesh does not contain.
        return _meshesPerMaterial[material].RealNumVertexMaterialTriangles(
            _positions,
            inverseWindingOrder,
            material,
            includeEdges,
            includeOccludedTriangles);
    }

    public override IEnumerable<(Vector3, Vector2<byte>)> EnumerateVisibleSurfaceVertices(
        Material material,
        bool inverseWindingOrder)
    {
        return _meshesPerMaterial[material].EnumerateVisibleSurfaceVertices(_positions, inverseWindingOrder);
    }

    public override async Task AppendVisibleSurfaceVertices(
        Material material,
        bool inverseWindingOrder,
        PureValueArray<UnityVertexData> array)
    {
        await _meshesPerMaterial[material].AppendVisibleSurfaceVertices(_positions, inverseWindingOrder, array);
    }


    public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(bool includeOccludedTriangleEdges)
    {
        // Gathers edges from all materials. Because every material indexes the same position
        // array, an edge shared between materials has the same indices, and Distinct keeps one
        // copy of edges that compare equal.
        return _meshesPerMaterial.Values
            .SelectMany(m => m.EdgeIndices(includeOccludedTriangleEdges))
            .Distinct()
            .Select(
                (EdgeIndices e) =>
                {
                    Vector3 position1 = _positions.ToVector3(e.I1);
                    Vector3 position2 = _positions.ToVector3(e.I2);
                    return new RealNumVertexEdge(position1, position2);
                });
    }

    public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(Material material, bool includeOccludedTriangleEdges)
    {
        // Unlike the all-materials overload, this one does not remove duplicate edges.
        return _meshesPerMaterial[material].EdgeIndices(includeOccludedTriangleEdges)
            .Select(
                (EdgeIndices e) =>
                {
                    Vector3 position1 = _positions.ToVector3(e.I1);
                    Vector3 position2 = _positions.ToVector3(e.I2);
                    return new RealNumVertexEdge(position1, position2);
                });
    }

    public override void AppendRealNumVertexEdges(Material material, bool includeOccludedTriangleEdges, PureValueArray<RealNumVertexEdge> array)
    {
        _meshesPerMaterial[material].AppendRealNumVertexEdges(_positions, includeOccludedTriangleEdges, array);
    }

    /// <summary>
    /// Passes currentBest through CloserTriangleHit for each candidate triangle and returns it
    /// improved or unchanged. A mesh with at most one bucket is scanned in full. Otherwise the
    /// method tests each bucket's bounds against the ray and skips buckets that cannot hold a
    /// closer hit.
    /// </summary>
    public override Vector3Ray.TriangleHit ClosestHit(
        in Vector3Ray ray,
        Vector3Ray.TriangleHit currentBest,
        double clipDistance,
        bool includeBackFaces)
    {
        foreach (KeyValuePair<Material, TriangleMesh> kvp in _meshesPerMaterial)
        {
            int numBuckets = kvp.Value.NumBuckets;
            if (numBuckets <= 1)
            {
                // Index triangles are held in exactly one of three index widths. The int and
                // ushort lists are checked for null and the byte list is used otherwise.
                if (kvp.Value.IndexTriangles.IntList != null)
                {
                    foreach (IndexTriangle<int> tri in kvp.Value.IndexTriangles.IntList)
                    {
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
                else if (kvp.Value.IndexTriangles.UshortList != null)
                {
                    foreach (IndexTriangle<ushort> tri in kvp.Value.IndexTriangles.UshortList)
                    {
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
                else
                {
                    foreach (IndexTriangle<byte> tri in kvp.Value.IndexTriangles.ByteList)
                    {
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
                continue;
            }

            for (int i = 0; i < numBuckets; i++)
            {
                // The bucket's bounds are computed from the shared positions, which is why they
                // are passed in.
                TriangleMesh.Bucket bucket = kvp.Value.GetBucket(i, _positions);
                Interval interval = bucket.Bounds.IntersectInterval(ray);
                // Example: with a current best distance of 5, a bucket the ray first enters at 7
                // cannot hold a nearer triangle, so it is skipped. As hits shorten currentBest,
                // later buckets are pruned more often.
                if (interval.IsEmpty || interval.Start >= currentBest.Distance)
                {
                    continue;
                }
                if (kvp.Value.IndexTriangles.IntList != null)
                {
                    // A bucket covers a contiguous run of triangles, from TriangleStartIndex
                    // inclusive to TriangleEndIndex exclusive.
                    for (int triIdx = bucket.TriangleStartIndex; triIdx < bucket.TriangleEndIndex; triIdx++)
                    {
                        IndexTriangle<int> tri = kvp.Value.IndexTriangles.IntList[triIdx];
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
                else if (kvp.Value.IndexTriangles.UshortList != null)
                {
                    for (int triIdx = bucket.TriangleStartIndex; triIdx < bucket.TriangleEndIndex; triIdx++)
                    {
                        IndexTriangle<ushort> tri = kvp.Value.IndexTriangles.UshortList[triIdx];
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
                else
                {
                    for (int triIdx = bucket.TriangleStartIndex; triIdx < bucket.TriangleEndIndex; triIdx++)
                    {
                        IndexTriangle<byte> tri = kvp.Value.IndexTriangles.ByteList[triIdx];
                        currentBest = CloserTriangleHit(
                            ray, tri.I1, tri.I2, tri.I3, tri.Normals, currentBest, clipDistance, includeBackFaces, kvp.Key);
                    }
                }
            }
        }
        return currentBest;
    }

    /// <summary>
    /// Stops at the first material whose mesh is not inside the query. A mesh with no materials
    /// returns true.
    /// </summary>
    public override bool IsInsideSelectionQuery(SelectionQuery query)
    {
        foreach (KeyValuePair<Material, TriangleMesh> kvp in _meshesPerMaterial)
        {
            if (!kvp.Value.IsInsideSelectionQuery(query, _positions))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same rule as IsInsideSelectionQuery: true only if every material's mesh is outside, and true
    /// when there are no materials.
    /// </summary>
    public override bool IsOutsideSelectionQuery(SelectionQuery query)
    {
        foreach (KeyValuePair<Material, TriangleMesh> kvp in _meshesPerMaterial)
        {
            if (!kvp.Value.IsOutsideSelectionQuery(query, _positions))
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// Provides access to more objectpooling stuff if one has to move data between multiple pools
/// </summary>
public static class ObjectPoolAccess
{
    /// <summary>
    /// Forwards to the internal pool so code outside the assembly can borrow a triangle list of at
    /// least this capacity.
    /// </summary>
    public static void Get(int capacity, out List<RealNumVertexMaterialTriangle> value)
    {
        ObjectPooling.Get(capacity, out value);
    }
    public static void Get(out Dictionary<Material, List<RealNumVertexMaterialTriangle>> value)
    {
        ObjectPooling.Get(out value);
    }
    /// <summary>
    /// Hands the dictionary and all of its value lists back to the internal pools.
    /// </summary>
    public static void ReturnRecursive(Dictionary<Material, List<RealNumVertexMaterialTriangle>> value)
    {
        ObjectPooling.ReturnRecursive(value);
    }
}

/// <summary>
/// Keeps reusable collections in static fields, shared by every caller. Whatever is handed back is
/// cleared, so a collection must not be used after it has been returned.
/// </summary>
internal static class ObjectPooling
{
    /// <summary>
    /// These fields are deliberately not readonly. The pool types are structs, so a readonly field
    /// would make each call work on a copy and lose the stored state.
    /// </summary>
    private static SimplePool<List<PositionTriangle>, PositionTriangle> _posTriLists = new(0);
    private static SimplePool<List<RealNumVertexMaterialTriangle>, RealNumVertexMaterialTriangle> _realNumTriLists = new(0);
    private static SingleItemCache<Dictionary<Material, List<PositionTriangle>>, KeyValuePair<Material, List<PositionTriangle>>> _posTriDict = new(0);
    private static SingleItemCache<Dictionary<Material, List<RealNumVertexMaterialTriangle>>, KeyValuePair<Material, List<RealNumVertexMaterialTriangle>>> _realNumTriDict = new(0);
    private static SingleItemCache<Dictionary<TriangleIndices<int>, TriangleMesh.GroupedTriangleData>, KeyValuePair<TriangleIndices<int>, TriangleMesh.GroupedTriangleData>> _duplicateDetector = new(0);

    /// <summary>
    /// Holds at most one spare instance. Get hands out the stored instance or a new one, and a
    /// second Return while the slot is full clears the value and drops it.
    /// </summary>
    public struct SingleItemCache<T1, T2> where T1 : class, ICollection<T2>, new()
    {
        T1? _item;

        /// <summary>
        /// The int argument is ignored; the constructor only sets the slot to empty.
        /// </summary>
        public SingleItemCache(int _)
        {
            _item = null;
        }

        public T1 Get()
        {
            if (_item is null)
            {
                return new T1();
            }
            T1 item = _item;
            _item = null;
            return item;
        }

        public void Return(T1 value)
        {
            if (value is not null)
            {
                value.Clear();
                if (_item != null)
                {
                    return;
                }
                _item = value;
            }
        }

        public void Release()
        {
            _item = null;
        }
    }

    /// <summary>
    /// An unbounded stack of spare instances, whose backing list is created on the first Return.
    /// </summary>
    public struct SimplePool<T1, T2> where T1 : class, ICollection<T2>, new()
    {
        List<T1>? _pool;

        public SimplePool(int _)
        {
            _pool = null;
        }

        public T1 Get()
        {
            if (_pool == null || _pool.Count == 0)
            {
                return new T1();
            }
            // Taking from the end of the list avoids shifting the remaining elements.
            int lastIndex = _pool.Count - 1;
            T1 item = _pool[lastIndex];
            _pool.RemoveAt(lastIndex);
            return item;
        }

        public void Return(T1 value)
        {
            if (value is not null)
            {
                // Clearing on return means every Get hands out an empty collection. List.Clear
                // keeps the list's capacity, so later reuse avoids reallocating.
                value.Clear();
                if (_pool == null)
                {
                    _pool = new List<T1> { value };
                    return;
                }
                _pool.Add(value);
            }
        }

        public void Release()
        {
            _pool = null;
        }
    }

    public static void Get(int capacity, out List<PositionTriangle> value)
    {
        value = _posTriLists.Get();
        // Capacity only grows. A reused list with capacity 64 asked for 10 stays at 64, while one
        // asked for 100 grows to 100.
        if (value.Capacity < capacity)
        {
            value.Capacity = capacity;
        }
    }

    public static void Get(int capacity, out List<RealNumVertexMaterialTriangle> value)
    {
        value = _realNumTriLists.Get();
        if (value.Capacity < capacity)
        {
            value.Capacity = capacity;
        }
    }

    public static void Get(out Dictionary<Material, List<PositionTriangle>> value)
    {
        value = _posTriDict.Get();
    }

    /// <summary>
    /// The value lists go back to the list pool before the dictionary is returned. Returning the
    /// dictionary clears it, which would lose the references to those lists.
    /// </summary>
    public static void ReturnRecursive(Dictionary<Material, List<PositionTriangle>> value)
    {
        foreach (KeyValuePair<Material, List<PositionTriangle>> kvp in value)
        {
            _posTriLists.Return(kvp.Value);
        }
        _posTriDict.Return(value);
    }

    public static void Get(out Dictionary<Material, List<RealNumVertexMaterialTriangle>> value)
    {
        value = _realNumTriDict.Get();
    }

    public static void ReturnRecursive(Dictionary<Material, List<RealNumVertexMaterialTriangle>> value)
    {
        foreach (KeyValuePair<Material, List<RealNumVertexMaterialTriangle>> kvp in value)
        {
            _realNumTriLists.Return(kvp.Value);
        }
        _realNumTriDict.Return(value);
    }

    public static void Get(out Dictionary<TriangleIndices<int>, TriangleMesh.GroupedTriangleData> value)
    {
        value = _duplicateDetector.Get();
    }

    public static void Return(Dictionary<TriangleIndices<int>, TriangleMesh.GroupedTriangleData> value)
    {
        _duplicateDetector.Return(value);
    }
}

/// <summary>
/// An edge as two float endpoints.
/// </summary>
public readonly struct RealNumVertexEdge
{
    public readonly Vector3 P1;
    public readonly Vector3 P2;

    public Vector3Bounds Bounds => Vector3Extensions.Bounds(P1, P2);

    public RealNumVertexEdge(in Vector3 p1, in Vector3 p2)
    {
        P1 = p1;
        P2 = p2;
    }

    /// <summary>
    /// Maps both endpoints through the transformation and keeps their order.
    /// </summary>
    public static RealNumVertexEdge Transform(RealNumVertexEdge realNumVertexEdge, Transformation transform)
    {
        Vector3 p1 = transform.TransformPosition(realNumVertexEdge.P1);
        Vector3 p2 = transform.TransformPosition(realNumVertexEdge.P2);

        return new RealNumVertexEdge(p1, p2);
    }
}

/// <summary>
/// A triangle with material, float corner positions, per-corner normals packed into two bytes of
/// yaw and pitch, and edge/occlusion flags.
/// </summary>
public readonly struct RealNumVertexMaterialTriangle
{
    public readonly Material Material;
    public readonly Vector3 P1;
    public readonly Vector3 P2;
    public readonly Vector3 P3;
    public readonly Vector2<byte> N1YawPitch;
    public readonly Vector2<byte> N2YawPitch;
    public readonly Vector2<byte> N3YawPitch;

    /// <summary>
    /// Each normal is decoded from its bytes on every access; only the packed form is stored.
    /// </summary>
    public Vector3 N1 => NormalUtils.DecodeFromYawPitch(N1YawPitch);
    public Vector3 N2 => NormalUtils.DecodeFromYawPitch(N2YawPitch);
    public Vector3 N3 => NormalUtils.DecodeFromYawPitch(N3YawPitch);

    public readonly TriangleFlags Flags;
    public bool V1V2Edge => Flags.HasFlag(TriangleFlags.Edge12);
    public bool V2V3Edge => Flags.HasFlag(TriangleFlags.Edge23);
    public bool V3V1Edge => Flags.HasFlag(TriangleFlags.Edge31);
    public bool IsOccluded => Flags.HasFlag(TriangleFlags.Occluded);
    public bool Multiple => Flags.HasFlag(TriangleFlags.Multiple);

    public static RealNumVertexMaterialTriangle Create(
        in Material material,
        in Vector3 p1,
        in Vector3 p2,
        in Vector3 p3,
        in Vector2<byte> n1YawPitch,
        in Vector2<byte> n2YawPitch,
        in Vector2<byte> n3YawPitch,
        TriangleFlags flags)
    {
        return new RealNumVertexMaterialTriangle(material, p1, p2, p3, n1YawPitch, n2YawPitch, n3YawPitch, flags);
    }

    /// <summary>
    /// Packs the five booleans into one TriangleFlags value.
    /// </summary>
    public static RealNumVertexMaterialTriangle Create(
        in Material material,
        in Vector3 p1,
        in Vector3 p2,
        in Vector3 p3,
        in Vector2<byte> n1YawPitch,
        in Vector2<byte> n2YawPitch,
        in Vector2<byte> n3YawPitch,
        in bool v1v2Edge,
        in bool v2v3Edge,
        in bool v3v1Edge,
        in bool isOccluded,
        in bool multiple)
    {
        return new RealNumVertexMaterialTriangle(
            material,
            p1,
            p2,
            p3,
            n1YawPitch,
            n2YawPitch,
            n3YawPitch,
            TriangleFlagsHelper.Create(v1v2Edge, v2v3Edge, v3v1Edge, isOccluded, multiple));
    }

    /// <summary>
    /// Float normals are encoded to yaw/pitch bytes here, so they come back only at the precision
    /// of that byte encoding.
    /// </summary>
    public static RealNumVertexMaterialTriangle Create(
        in Material material,
        in Vector3 p1,
        in Vector3 p2,
        in Vector3 p3,
        in Vector3 n1,
        in Vector3 n2,
        in Vector3 n3,
        in bool v1v2Edge,
        in bool v2v3Edge,
        in bool v3v1Edge,
        in bool isOccluded,
        in bool multiple)
    {
        return new RealNumVertexMaterialTriangle(
            material,
            p1,
            p2,
            p3,
            NormalUtils.EncodeToYawPitch(n1),
            NormalUtils.EncodeToYawPitch(n2),
            NormalUtils.EncodeToYawPitch(n3),
            TriangleFlagsHelper.Create(v1v2Edge, v2v3Edge, v3v1Edge, isOccluded, multiple));
    }

    /// <summary>
    /// Gives all three corners the flat face normal, with every flag cleared.
    /// </summary>
    public static RealNumVertexMaterialTriangle Create(
        in Material material,
        in Vector3 p1,
        in Vector3 p2,
        in Vector3 p3)
    {
        // Example: p1=(0,0,0), p2=(1,0,0), p3=(0,1,0) gives cross((1,0,0),(0,1,0))=(0,0,1), so the
        // normal follows the winding order. For collinear corners the cross product is zero, and
        // normalizing it gives NaN components.
        var normal = NormalUtils.EncodeToYawPitch(
            Vector3.Normalize(Vector3.Cross(p2 - p1, p3 - p1)));

        return new RealNumVertexMaterialTriangle(
            material,
            p1,
            p2,
            p3,
            normal,
            normal,
            normal,
            TriangleFlagsHelper.Create(false, false, false, false, false));
    }

    public Vector3Bounds Bounds => Vector3Extensions.Bounds(P1, P2, P3);

    /// <summary>
    /// The surface area of the triangle
    /// </summary>
    /// <see href="https://en.wikipedia.org/wiki/Heron%27s_formula"/>
    public float SurfaceArea
    {
        // Uses Heron's formula on the three side lengths. Example: sides 3, 4 and 5 give s=6 and
        // sqrt(6*3*2*1)=6.
        get
        {
            float a = Vector3.Distance(P1, P2);
            float b = Vector3.Distance(P2, P3);
            float c = Vector3.Distance(P3, P1);
            float s = (a + b + c) / 2f;
            return MathF.Sqrt(s * (s - a) * (s - b) * (s - c));
        }
    }

    /// <summary>
    /// Sums the three decoded corner normals and rescales the sum to unit length.
    /// </summary>
    public Vector3 AverageNormal => Vector3.Normalize(N1 + N2 + N3);

    private RealNumVertexMaterialTriangle(
        in Material material,
        in Vector3 p1,
        in Vector3 p2,
        in Vector3 p3,
        in Vector2<byte> n1YawPitch,
        in Vector2<byte> n2YawPitch,
        in Vector2<byte> n3YawPitch,
        TriangleFlags flags)
    {
        Material = material;
        P1 = p1;
        P2 = p2;
        P3 = p3;
        N1YawPitch = n1YawPitch;
        N2YawPitch = n2YawPitch;
        N3YawPitch = n3YawPitch;
        Flags = flags;
    }

    /// <summary>
    /// A positive scale maps corners and normals in their current order. Otherwise P2 and P3 are
    /// swapped, together with their normals, to reverse the winding under a mirroring transform.
    /// The edge flags are remapped to match: the new P1-P2 edge is the old P3-P1 edge, P2-P3 is
    /// still the same pair of vertices, and the new P3-P1 edge is the old P1-P2 edge.
    /// </summary>
    public static RealNumVertexMaterialTriangle Transform(RealNumVertexMaterialTriangle realNumVertexMaterialTriangle, Transformation transform)
    {
        if (transform.Scale > 0)
        {
            return new RealNumVertexMaterialTriangle(
                realNumVertexMaterialTriangle.Material,
                transform.TransformPosition(realNumVertexMaterialTriangle.P1),
                transform.TransformPosition(realNumVertexMaterialTriangle.P2),
                transform.TransformPosition(realNumVertexMaterialTriangle.P3),
                transform.TransformAngles(realNumVertexMaterialTriangle.N1YawPitch),
                transform.TransformAngles(realNumVertexMaterialTriangle.N2YawPitch),
                transform.TransformAngles(realNumVertexMaterialTriangle.N3YawPitch),
                realNumVertexMaterialTriangle.Flags);
        }
        else
        {
            return new RealNumVertexMaterialTriangle(
                realNumVertexMaterialTriangle.Material,
                transform.TransformPosition(realNumVertexMaterialTriangle.P1),
                transform.TransformPosition(realNumVertexMaterialTriangle.P3),
                transform.TransformPosition(realNumVertexMaterialTriangle.P2),
                transform.TransformAngles(realNumVertexMaterialTriangle.N1YawPitch),
                transform.TransformAngles(realNumVertexMaterialTriangle.N3YawPitch),
                transform.TransformAngles(realNumVertexMaterialTriangle.N2YawPitch),
                TriangleFlagsHelper.Create(
                    realNumVertexMaterialTriangle.V3V1Edge,
                    realNumVertexMaterialTriangle.V2V3Edge,
                    realNumVertexMaterialTriangle.V1V2Edge,
                    realNumVertexMaterialTriangle.IsOccluded,
                    realNumVertexMaterialTriangle.Multiple));
        }
    }
}
