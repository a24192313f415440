/*
 * Builds, combines, cuts and coarsens triangle meshes grouped by material, with helpers for
 * integer-component vectors. Meshes are layered: a MaterialMeshValue holds grid-snapped triangles,
 * a MaterialMeshTransformation wraps a mesh with a transformation, and a MaterialMeshSectioning
 * wraps a mesh with cutting planes. Create snaps real-number triangles onto a grid and wraps the
 * value in the transformation back to real space. Merge maps all inputs into one shared frame,
 * gathers their triangles, optionally flags occlusion, and rebuilds through Create. Transform,
 * Section and HalveAccuracy peel off the outer layers and rewrap the result, so transformations
 * compose instead of nesting.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Static helpers on integer-component vectors: component maxima, widening to uint, and a
    /// collinearity test.
    /// </summary>
    internal static class VectorExtensions
    {
        /// <summary>
        /// Largest of the three components, e.g. (3, 9, 4) gives 9.
        /// </summary>
        public static uint Max(in Vector3<uint> v) => Math.Max(v.X, Math.Max(v.Y, v.Z));

        /// <summary>
        /// Largest component over all vectors; Enumerable.Max throws InvalidOperationException when
        /// the sequence is empty.
        /// </summary>
        public static uint Max(in IEnumerable<Vector3<uint>> vectors) => vectors.Select(v => Max(in v)).Max();

        /// <summary>
        /// Both overloads widen each component to uint without changing its value.
        /// </summary>
        public static Vector3<uint> AsVector3Uint(in Vector3<byte> v) => new Vector3<uint>(v.X, v.Y, v.Z);
        public static Vector3<uint> AsVector3Uint(in Vector3<ushort> v) => new Vector3<uint>(v.X, v.Y, v.Z);

        /// <summary>
        /// The uint components are passed to the long overload so that coordinate differences can
        /// go negative instead of wrapping around.
        /// </summary>
        public static bool Collinear(this in Vector3<uint> v1, in Vector3<uint> v2, in Vector3<uint> v3) =>
             Collinear(v1.X, v1.Y, v1.Z,
                      v2.X, v2.Y, v2.Z,
                      v3.X, v3.Y, v3.Z);

        /// <summary>
        /// Three points lie on one line when the cross product of the two difference vectors is
        /// zero; only integer multiplication is used, so no rounding is involved.
        /// </summary>
        private static bool Collinear(in long x1, in long y1, in long z1, in long x2, in long y2, in long z2, in long x3, in long y3, in long z3)
        {
            //// vector2 = vector3 - vector2
            long vector2x = x3 - x2,
                vector2y = y3 - y2,
                vector2z = z3 - z2;

            //// vector1 = vector2 - vector1
            long vector1x = x2 - x1,
                vector1y = y2 - y1,
                vector1z = z2 - z1;

            // Each equality sets one cross-product component to zero. Example: (0,0,0), (1,2,3),
            // (2,4,6) give both differences as (1,2,3), and 1*2==1*2, 1*3==1*3, 2*3==2*3, so the
            // result is true. Coincident points make a difference vector zero and also give true.
            return
                vector1x * vector2y == vector2x * vector1y &&
                vector1x * vector2z == vector2x * vector1z &&
                vector1y * vector2z == vector2y * vector1z;
        }
    }

    /// <summary>
    /// Base of the mesh layers; subclasses supply triangles, edges, counts and ray and selection
    /// queries, and the virtual members here build on RealNumVertexMaterialTriangles.
    /// </summary>
    public abstract class MaterialMesh
    {
        public abstract Vector3Bounds FastRoughBounds { get; }

        public abstract CoordinateType GetCoordinateType();

        public abstract float Scale { get; }

        public abstract IEnumerable<Material> Materials { get; }

        /// <remarks>
        /// Temporary allocations occur in the returned yawPitch normal Vectors.
        /// </remarks>
        public abstract IEnumerable<RealNumVertexMaterialTriangle> RealNumVertexMaterialTriangles(Material material, bool inverseWindingOrder, bool includeEdges, bool includeOccludedTriangles);
        public abstract IEnumerable<RealNumVertexEdge> RealNumVertexEdges(bool includeOccludedTriangleEdges);
        public abstract IEnumerable<RealNumVertexEdge> RealNumVertexEdges(Material material, bool includeOccludedTriangleEdges);

        public abstract int TriangleCount { get; }
        public abstract int VertexCount { get; }
        public abstract int TriangleCountForMaterial(Material material);

        /// <summary>
        /// The default enumerates every triangle of every material, occluded ones included, and
        /// takes all three corners; being virtual, subclasses can replace it.
        /// </summary>
        public virtual Vector3Bounds Bounds => Vector3Bounds.For(Materials.SelectMany(m => RealNumVertexMaterialTriangles(m, false, false, true).SelectMany(t => new Vector3[] { t.P1, t.P2, t.P3 })));

        public abstract Vector3Ray.TriangleHit ClosestHit(in Vector3Ray ray, Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces);

        public abstract bool IsInsideSelectionQuery(SelectionQuery query);

        public abstract bool IsOutsideSelectionQuery(SelectionQuery query);

        /// <summary>
        /// Yields three entries per non-occluded triangle, in corner order P1, P2, P3. Without
        /// inverseWindingOrder, positions are negated and yaw/pitch normals inverted; with it, they
        /// pass through unchanged. The flag is also forwarded to RealNumVertexMaterialTriangles.
        /// </summary>
        public virtual IEnumerable<(Vector3 Position, Vector2<byte> Normal)> EnumerateVisibleSurfaceVertices(Material material, bool inverseWindingOrder)
        {
            foreach (RealNumVertexMaterialTriangle t in RealNumVertexMaterialTriangles(material, inverseWindingOrder, false, false))
            {
                if (!inverseWindingOrder)
                {
                    yield return (-t.P1, NormalUtils.Invert(in t.N1YawPitch));
                    yield return (-t.P2, NormalUtils.Invert(in t.N2YawPitch));
                    yield return (-t.P3, NormalUtils.Invert(in t.N3YawPitch));
                }
                else
                {
                    yield return (t.P1, t.N1YawPitch);
                    yield return (t.P2, t.N2YawPitch);
                    yield return (t.P3, t.N3YawPitch);
                }
            }
        }

        /// <summary>
        /// Task version of <see cref="EnumerateVisibleSurfaceVertices(Material, bool)"/>.
        /// Awaiting this operation yields every 25th triangle.
        /// </summary>
        public virtual async Task AppendVisibleSurfaceVertices(Material material, bool inverseWindingOrder, PureValueArray<UnityVertexData> array)
        {
            // Counts triangles, not vertices, so a yield happens after every 25 triangles, which
            // is 75 appended vertices.
            int count = 0;
            foreach (RealNumVertexMaterialTriangle t in RealNumVertexMaterialTriangles(material, inverseWindingOrder, false, false))
            {
                if (!inverseWindingOrder)
                {
                    // Same negation and normal inversion as EnumerateVisibleSurfaceVertices; the
                    // third argument tags the corner as 0, 1 or 2.
                    array.Add(new UnityVertexData(-t.P1, NormalUtils.Invert(in t.N1YawPitch), 0));
                    array.Add(new UnityVertexData(-t.P2, NormalUtils.Invert(in t.N2YawPitch), 1));
                    array.Add(new UnityVertexData(-t.P3, NormalUtils.Invert(in t.N3YawPitch), 2));
                }
                else
                {
                    array.Add(new UnityVertexData(t.P1, t.N1YawPitch, 0));
                    array.Add(new UnityVertexData(t.P2, t.N2YawPitch, 1));
                    array.Add(new UnityVertexData(t.P3, t.N3YawPitch, 2));
                }

                // Example: 60 triangles append 180 vertices and yield twice, after the 25th and
                // 50th triangle; a remainder below 25 finishes without a final yield.
                if (++count % 25 == 0)
                    await TaskYielder.Yield(false);
            }
        }

        /// <param name="material">Only return the edges of a given material.</param>
        public virtual void AppendRealNumVertexEdges(Material material, bool includeOccludedTriangleEdges, PureValueArray<RealNumVertexEdge> array)
        {
            // Each edge is appended to the caller's array in enumeration order; existing contents
            // stay.
            foreach (RealNumVertexEdge e in RealNumVertexEdges(material, includeOccludedTriangleEdges))
                array.Add(e);
        }

        public int Complexity => TriangleCount;

        /// <summary>
        /// lowLimitAccuracy and the bounds choose the discretization. Each vertex is snapped to
        /// uint grid coordinates, and the resulting MaterialMeshValue is wrapped in the
        /// transformation that maps grid coordinates back to real space.
        /// </summary>
        public static MaterialMesh Create(Dictionary<Material, List<RealNumVertexMaterialTriangle>> trianglesByMaterial, Vector3Bounds bounds, float lowLimitAccuracy)
        {
            Discretizer.Discretization3 discretization = Discretizer.Discretization3.Compute(in bounds, lowLimitAccuracy);

            // Pooled scratch dictionary, handed back with its lists only after the mesh has been
            // built.
            ObjectPooling.Get(out Dictionary<Material, List<PositionTriangle>> trianglesDict);
            foreach (KeyValuePair<Material, List<RealNumVertexMaterialTriangle>> pair in trianglesByMaterial)
            {
                var realTriangles = pair.Value;
                // Pre-sized to the input count; the list can end up shorter because rejected
                // triangles are dropped.
                ObjectPooling.Get(realTriangles.Count, out List<PositionTriangle> trianglesList);
                for (int i = 0; i < realTriangles.Count; i++)
                {
                    RealNumVertexMaterialTriangle t = realTriangles[i];
                    var normals = new TriangleNormals(in t.N1YawPitch, in t.N2YawPitch, in t.N3YawPitch);
                    Vector3<uint> pos1 = discretization.Discretize(in t.P1),
                        pos2 = discretization.Discretize(in t.P2),
                        pos3 = discretization.Discretize(in t.P3);
                    // Filtered gives null for triangles rejected after snapping, and those are
                    // skipped. A material whose triangles are all rejected still gets an empty
                    // list.
                    PositionTriangle? l = new PositionTriangle(in pos1, in pos2, in pos3, normals, t.V1V2Edge, t.V2V3Edge, t.V3V1Edge, t.IsOccluded, t.Multiple).Filtered;
                    if (l.HasValue)
                        trianglesList.Add(l.Value);
                }
                trianglesDict[pair.Key] = trianglesList;
            }

            // Callers see real coordinates through this wrapper; Transform returns the bare value
            // if the transformation is identity.
            MaterialMesh mesh = Transform(MaterialMeshValue.Create(trianglesDict), discretization.ToTransformation);
            // Released only after both calls above have read the dictionary.
            ObjectPooling.ReturnRecursive(trianglesDict);
            return mesh;
        }

        /// <remarks>
        /// Exact occlusion checks may be slow. Recommended disabled / inexact for longish operations like geometry navigation initialization.
        /// </remarks>
        public static MaterialMesh Merge(IEnumerable<MaterialMesh> meshes, bool performOcclusionChecks = false)
        {
            // Null inputs are ignored. No meshes gives null, and a single mesh comes back as the
            // same instance, with no occlusion pass and no rebuild.
            var sourceMeshes = new List<MaterialMesh>(meshes.Where(m => m != null));
            if (sourceMeshes.Count == 0)
                return null;
            if (sourceMeshes.Count == 1)
                return sourceMeshes[0];

            // get information over all Transformations in the sourceMeshes
            Vector3Double transformationTranslationSum = Vector3Double.Zero;
            // Per-axis minimum translation among the transformed inputs; it becomes the origin of
            // the shared frame.
            double transformationTranslationMinX = double.MaxValue, transformationTranslationMinY = double.MaxValue, transformationTranslationMinZ = double.MaxValue;
            // Needed only for occlusion checks; the HashSet drops duplicate directions when
            // several inputs share a rotation.
            HashSet<Vector3> occlusionRotations = performOcclusionChecks ? new HashSet<Vector3>() : null;
            // One stack buffer is reused for the three axes of every rotation.
            Span<Vector3> sourceRotationAxes = stackalloc Vector3[3];
            foreach (MaterialMesh m in sourceMeshes)
            {
                // Only MaterialMeshTransformation inputs carry a translation and rotation; bare
                // meshes contribute nothing to the minimum or the directions.
                if (!(m is MaterialMeshTransformation materialTransformation))
                    continue;

                Vector3Double sourceTranslation = materialTransformation.Transformation.Translation;
                transformationTranslationSum += sourceTranslation;
                if (sourceTranslation.X < transformationTranslationMinX) transformationTranslationMinX = sourceTranslation.X;
                if (sourceTranslation.Y < transformationTranslationMinY) transformationTranslationMinY = sourceTranslation.Y;
                if (sourceTranslation.Z < transformationTranslationMinZ) transformationTranslationMinZ = sourceTranslation.Z;

                if (occlusionRotations != null)
                {
                    Rotation sourceRotation = materialTransformation.Transformation.Rotation;
                    // Identity rotations add no directions.
                    if (!sourceRotation.IsIdentity)
                    {
                        sourceRotationAxes[0] = sourceRotation.AxisX.AsVector3;
                        sourceRotationAxes[1] = sourceRotation.AxisY.AsVector3;
                        sourceRotationAxes[2] = sourceRotation.AxisZ.AsVector3;
                        foreach (Vector3 axis in sourceRotationAxes)
                        {
                            // Both signs of each axis are stored, so one rotated input adds up to
                            // six directions.
                            Vector3 discretizedPositive = DiscoBall.Discretize(axis, 16),
                                discretizedNegative = DiscoBall.Discretize(-axis, 16);
                            occlusionRotations.Add(discretizedPositive);
                            occlusionRotations.Add(discretizedNegative);
                        }
                    }
                }
            }
            // Null rather than empty when no direction was collected, which includes the case
            // where occlusion checks are off.
            Vector3[] occlusionRotationsArray = occlusionRotations != null && occlusionRotations.Count > 0 ?
                occlusionRotations.ToArray() : null;

            // determine new transformation (transformation returned at the end)
            Vector3Double introducedCenterDifference = transformationTranslationMinX == double.MaxValue ? Vector3Double.Zero :
                new Vector3Double(transformationTranslationMinX, transformationTranslationMinY, transformationTranslationMinZ);
            // Largest absolute scale over all inputs, bare ones included. Example: translations
            // (5,0,2) and (1,4,3) with scales 2 and -3 give origin (1,0,2) and scale 3.
            float maxInputScale = sourceMeshes.Max(m => Math.Abs(m.Scale));
            var worstScaleTransformation = new Transformation(in Rotation.Identity, in introducedCenterDifference, maxInputScale);
            // Every input is mapped through this inverse into one shared local frame, and the
            // merged result is mapped back through worstScaleTransformation at the end.
            Transformation worstScaleTransformInv = worstScaleTransformation.Inverse();

            // transform inputMeshes to local coordinate system reach mesh identity
            // step 1: all combine RealVertexMaterialTriangle in one collection
            ObjectPooling.Get(out Dictionary<Material, List<RealNumVertexMaterialTriangle>> newMeshTriangles);
            // Union of all triangle bounds in the local frame; it sets the occlusion search radius
            // and the discretization in Create.
            Vector3Bounds newMeshBounds = Vector3Bounds.Empty;
            // Transform composes each input's own transformation with the inverse, so the
            // triangles come out already in the shared frame.
            foreach (MaterialMesh kvp in sourceMeshes.Select(m => Transform(m, worstScaleTransformInv)))
            {
                foreach (Material material in kvp.Materials)
                {
                    if (!newMeshTriangles.TryGetValue(material, out List<RealNumVertexMaterialTriangle> destinationTrianglesList))
                    {
                        // Capacity is this material's total count over all inputs, so the list is
                        // sized once, when the material is first seen.
                        ObjectPooling.Get(sourceMeshes.Sum(m => m.TriangleCountForMaterial(material)), out destinationTrianglesList);
                        newMeshTriangles[material] = destinationTrianglesList;
                    }

                    // Edges and occluded triangles are both requested so that the rebuilt mesh
                    // keeps them.
                    foreach (RealNumVertexMaterialTriangle t in kvp.RealNumVertexMaterialTriangles(material, false, true, true))
                    {
                        destinationTrianglesList.Add(t);
                        Vector3Bounds triangleBounds = t.Bounds;
                        newMeshBounds = Vector3Bounds.Union(in newMeshBounds, in triangleBounds);
                    }
                }
            }
            // Inputs without any triangles give null; the pooled lists are released first.
            if (newMeshBounds.IsEmpty)
            {
                ObjectPooling.ReturnRecursive(newMeshTriangles);
                return null;
            }

            // step 2: set occlusion flags if requested
            if (performOcclusionChecks)
            {
                // The search distance scales with the bounds diagonal, with a floor of 1, and the
                // angle is a tenth of it. Example: a diagonal of 20000 gives 4 and 0.4; a diagonal
                // of 100 gives 0.02, raised to 1, and an angle of 0.1.
                var search = newMeshBounds.Size.Length() / 5000d;
                float searchDistance = (float)Math.Max(1f, search),  // don't search nearby edges if the mesh worth is small
                    searchAngle = searchDistance / 10f;
                RealNumTriangleOcclusion2.AddOccludedFlags(newMeshTriangles, newMeshBounds, searchDistance, searchAngle, occlusionRotationsArray);
            }

            // step 3: transform the triangles appropriately via a Transformation
            MaterialMesh finalMesh = Transform(Create(newMeshTriangles, newMeshBounds, 1f), worstScaleTransformation);

            // Released after Create and Transform have read the lists.
            ObjectPooling.ReturnRecursive(newMeshTriangles);
            return finalMesh;
        }

        /// <summary>
        /// A null mesh or an identity transformation returns the input. An existing
        /// MaterialMeshTransformation has its transformation composed with the new one and is
        /// rewrapped around its inner mesh, so wrappers never nest.
        /// </summary>
        public static MaterialMesh Transform(MaterialMesh mesh, Transformation transformation)
        {
            if (transformation.IsIdentity || mesh == null)
                return mesh;
            if ((mesh as MaterialMeshTransformation) is MaterialMeshTransformation trMesh)
            {
                // If the composition is identity, the recursive call returns the inner mesh
                // unwrapped.
                return Transform(trMesh.Mesh, Transformation.Compose(in trMesh.Transformation, in transformation));
            }

            return new MaterialMeshTransformation(mesh, transformation);
        }

        /// <summary>
        /// Due to consolidation of transformations,
        /// it's not guaranteed that this returns a <see cref="MaterialMeshSectioning"/>
        /// if the supplied <paramref name="mesh"/> is one.
        /// </summary>
        /// <param name="planes">Planes representing the discarded side of the plane.</param>
        public static MaterialMesh Section(MaterialMesh mesh, SectionPlanes planes)
        {
            // No planes means no cut, and the same instance comes back.
            if (planes.Count == 0)
                return mesh;

            SectionPlanes planesInMeshCoordinateSystem = planes;
            MaterialMesh sourceMesh = mesh;
            // Planes must be in the coordinates of the mesh they cut, so an outer transformation
            // is peeled off and the planes are mapped into its inner frame.
            if ((mesh as MaterialMeshTransformation) is MaterialMeshTransformation trMesh)
            {
                planesInMeshCoordinateSystem = planes.InverseTransform(trMesh.Transformation);
                sourceMesh = trMesh.Mesh;
            }
            // An existing sectioning is also peeled, and its planes are joined with the new ones,
            // so the cuts collect in one layer instead of stacking.
            if ((sourceMesh as MaterialMeshSectioning) is MaterialMeshSectioning sectionMesh)
            {
                planesInMeshCoordinateSystem = new SectionPlanes(planesInMeshCoordinateSystem.GetPlanes.Union(sectionMesh.Planes.GetPlanes));
                sourceMesh = sectionMesh.Mesh;
            }

            // BoxSectioning compares the source bounds with the planes. eDiscard leaves null,
            // eCopy returns the input unchanged, and any other result carries the planes still to
            // apply.
            Vector3Bounds sourceBounds = sourceMesh.Bounds;
            (Sectioning.ESectionResult SectionResult, SectionPlanes Planes) = Sectioning.BoxSectioning(in sourceBounds, in planesInMeshCoordinateSystem);
            MaterialMesh newMesh = null;
            switch (SectionResult)
            {
                case Sectioning.ESectionResult.eDiscard:
                    break;
                case Sectioning.ESectionResult.eCopy:
                    // Returned as is, with whatever transformation or sectioning the input already
                    // had.
                    newMesh = mesh;
                    break;
                default:
                    // The new sectioning is built on the bare source and rewrapped in the peeled
                    // transformation. When the existing sectioning already has exactly the
                    // resulting planes, the input is reused instead.
                    if (mesh is MaterialMeshTransformation transformedMesh)
                    {
                        if (transformedMesh.Mesh is MaterialMeshSectioning sectionMeshToHandle)
                            newMesh = sectionMeshToHandle.Planes.Equals(Planes) ? mesh : Transform(MaterialMeshSectioning.Create(sourceMesh, Planes, SectionResult), transformedMesh.Transformation);
                        else
                            newMesh = Transform(MaterialMeshSectioning.Create(sourceMesh, Planes, SectionResult), transformedMesh.Transformation);
                    }
                    else
                    {
                        if (mesh is MaterialMeshSectioning meshSection)
                            newMesh = meshSection.Planes.Equals(Planes) ? mesh : MaterialMeshSectioning.Create(sourceMesh, Planes, SectionResult);
                        else
                            newMesh = MaterialMeshSectioning.Create(sourceMesh, Planes, SectionResult);
                    }
                    break;
            }
            return newMesh;
        }

        /// <summary>
        /// A MaterialMeshValue, either bare or directly under a transformation, is halved here. A
        /// sectioned mesh is halved through its source mesh, which the same planes then cut again.
        /// </summary>
        public static MaterialMesh HalveAccuracy(MaterialMesh mesh)
        {
            // Stays identity unless an outer transformation is found.
            Transformation transformation = Transformation.Identity;
            MaterialMeshValue v = null;
            // At most one transformation is peeled, and a value directly under it, or a bare
            // value, is what gets halved. A sectioning found there takes the recursive branch.
            // There, Section receives a halved mesh wrapped in the restoring scale, so it maps the
            // planes into the halved value's frame. A null result from the recursion stays null.
            if (mesh is MaterialMeshTransformation t)
            {
                transformation = t.Transformation;
                if (t.Mesh is MaterialMeshValue mv)
                    v = mv;
            }
            else if ((mesh as MaterialMeshValue) is MaterialMeshValue mv)
                v = mv;

            // The planes are in the source mesh's coordinates, which halving keeps.
            if (v == null && (mesh is MaterialMeshTransformation tr ? tr.Mesh : mesh) is MaterialMeshSectioning s)
                return HalveAccuracy(s.Mesh) is MaterialMesh halved ? Transform(Section(halved, s.Planes), transformation) : null;

            // also restore "center pivot'ed" transformation because of scaling
            var restoration = new Transformation(in Rotation.Identity, in Vector3Double.Zero, 2d);

            // Transform composes the restoring scale with the outer transformation, so the result
            // is one MaterialMeshTransformation around the halved value, with the scale of 2
            // applied before the original transformation.
            return Transform(Transform(v.Half(), restoration), transformation);
        }
    }
}
