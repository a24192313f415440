/*
 * Presents a source mesh, cut by a set of section planes, as a mesh in its own right, with the
 * resulting triangles grouped by material. Instances come from Create, which keeps one live
 * instance per combination of source mesh object, planes and section result in a static cache of
 * weak references. The cut is computed lazily the first time anything needs triangles. That single
 * per-material dictionary then serves triangle and edge enumeration, ray hits and selection tests.
 * Scale and rough bounds come straight from the source mesh and do not trigger the computation.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Obtevia.MeshModel
{
    public class MaterialMeshSectioning : MaterialMesh
    {
        /// <summary>
        /// Cache key. The mesh is compared by reference and hashed with RuntimeHelpers.GetHashCode,
        /// so an overridden Equals or GetHashCode on the mesh plays no part, and two distinct but
        /// equal-valued meshes get separate entries. The planes compare by value.
        /// </summary>
        private struct Input : IEquatable<Input>
        {
            public readonly MaterialMesh Mesh;
            public readonly SectionPlanes Planes;
            public readonly Sectioning.ESectionResult SectionResult;
            public Input(MaterialMesh mesh, SectionPlanes planes, Sectioning.ESectionResult sectionResult)
            {
                this.Mesh = mesh;
                this.Planes = planes;
                this.SectionResult = sectionResult;
            }
            public override bool Equals(object obj)
            {
                if (obj is Input key)
                    return Equals(key);
                return false;
            }
            public bool Equals(Input key)
            {
                if (SectionResult != key.SectionResult) return false;
                if (!ReferenceEquals(Mesh, key.Mesh)) return false;
                if (!Planes.Equals(key.Planes)) return false;

                return true;
            }
            public override int GetHashCode() => HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Mesh), Planes.GetHashCode(), SectionResult);
        }
        /// <summary>
        /// Each key maps to a weak reference, so the cache alone keeps no instance alive. An entry
        /// whose target has been collected is overwritten by the next Create call with the same
        /// key.
        /// </summary>
        private static Dictionary<Input, WeakReference<MaterialMeshSectioning>> _cache = new Dictionary<Input, WeakReference<MaterialMeshSectioning>>();

        private readonly Input _input;
        /// <summary>
        /// Holds the triangles left after sectioning, per material, and is built once by the lambda
        /// in the constructor. The Material.Black entry collects the occlusion triangles that
        /// sectioning emits.
        /// </summary>
        private readonly Lazy<Dictionary<Material, List<RealNumVertexMaterialTriangle>>> _compute;

        public MaterialMesh Mesh => _input.Mesh;

        public SectionPlanes Planes => _input.Planes;

        public Sectioning.ESectionResult SectionResult => _input.SectionResult;

        public override float Scale => Mesh.Scale;
        public override IEnumerable<Material> Materials => _compute.Value.Keys;
        /// <summary>
        /// Summing the list sizes forces the lazy computation. VertexCount builds on this, counting
        /// three unshared vertices per triangle, so 4 triangles give 12.
        /// </summary>
        public override int TriangleCount => _compute.Value.Select(kvp => kvp.Value.Count).Sum();
        public override int TriangleCountForMaterial(Material material)
        {
            if (!_compute.Value.TryGetValue(material, out List<RealNumVertexMaterialTriangle> triangles))
                return 0;
            return triangles.Count;
        }
        public override int VertexCount => 3 * TriangleCount;
        /// <summary>
        /// Returns the source mesh's bounds instead of measuring the cut result, so reading it does
        /// not force the computation.
        /// </summary>
        public override Vector3Bounds FastRoughBounds => Mesh.FastRoughBounds;

        #region Constructors
        internal static MaterialMeshSectioning Create(MaterialMesh mesh, SectionPlanes planes, Sectioning.ESectionResult sectionResult)
        {
            Input input = new Input(mesh, planes, sectionResult);
            if (!_cache.TryGetValue(input, out WeakReference<MaterialMeshSectioning> reference) || !reference.TryGetTarget(out MaterialMeshSectioning result))
            {
                result = new MaterialMeshSectioning(input);
                _cache[input] = new WeakReference<MaterialMeshSectioning>(result);
            }
            return result;
        }

        private MaterialMeshSectioning(Input input)
        {
            _input = input;
            _compute = new Lazy<Dictionary<Material, List<RealNumVertexMaterialTriangle>>>(() =>
            {
                Material black = Material.Black;
                Dictionary<Material, List<RealNumVertexMaterialTriangle>> dictionary = new Dictionary<Material, List<RealNumVertexMaterialTriangle>>();
                // The black list is created before any source material is visited. A source
                // material equal to Material.Black then finds this same list in the TryGetValue
                // below, and its triangles share the occlusion list.
                dictionary[black] = new List<RealNumVertexMaterialTriangle>();
                List<RealNumVertexMaterialTriangle> occlusionTriangles = dictionary[black];
                foreach (var material in input.Mesh.Materials)
                {
                    if (!dictionary.TryGetValue(material, out List<RealNumVertexMaterialTriangle> materialTriangles))
                    {
                        dictionary[material] = new List<RealNumVertexMaterialTriangle>();
                        materialTriangles = dictionary[material];
                    }
                    // Source triangles are taken in stored winding, with edge flags and occluded
                    // triangles, so the cut sees the whole mesh.
                    var triangles = input.Mesh.RealNumVertexMaterialTriangles(material, false, true, true);

                    // With one plane, the kept part goes to this material's list and the output
                    // passed as the last argument goes to the shared black list.
                    if (input.Planes.Count == 1)
                    {
                        var plane = input.Planes.Min();
                        Sectioning.MeshSectioning(triangles, black, plane, materialTriangles, occlusionTriangles);
                    }
                    else if (input.Planes.Count > 1)
                    {
                        foreach (var plane in input.Planes.GetPlanes)
                        {
                            // Each pass writes both outputs into one fresh list and feeds that
                            // list to the next plane, so occlusion triangles from an earlier plane
                            // are cut again by later planes. For example, with two planes,
                            // everything plane one outputs, whatever its material, is the input of
                            // plane two.
                            List<RealNumVertexMaterialTriangle> newList = new List<RealNumVertexMaterialTriangle>();
                            Sectioning.MeshSectioning(triangles, black, plane, newList, newList);
                            triangles = newList;
                        }
                        // Triangles are sorted only after the last plane. For a black source
                        // material everything goes to the occlusion list; otherwise each triangle
                        // is placed by its own material.
                        if (material.Equals(black))
                        {
                            occlusionTriangles.AddRange(triangles);
                        }
                        else
                        {
                            foreach (var t in triangles)
                            {
                                if (t.Material.Equals(black))
                                {
                                    occlusionTriangles.Add(t);
                                }
                                else
                                {
                                    materialTriangles.Add(t);
                                }
                            }
                        }
                    }
                    else
                        throw new NotImplementedException();
                }

                // Source materials whose lists came out empty are dropped, so Materials lists only
                // materials that still have triangles. The black entry is checked separately
                // because it need not be a source material.
                foreach (var material in input.Mesh.Materials)
                {
                    if (dictionary[material].Count == 0)
                        dictionary.Remove(material);
                }
                if (dictionary.TryGetValue(black, out List<RealNumVertexMaterialTriangle> blackList) && blackList.Count == 0)
                    dictionary.Remove(black);
                return dictionary;
            });
        }
        #endregion Constructors

        #region Override methods
        /// <summary>
        /// Enumerates lazily. A material absent after sectioning, including one that lost all its
        /// triangles, yields nothing, and occluded triangles are filtered out unless requested.
        /// </summary>
        public override IEnumerable<RealNumVertexMaterialTriangle> RealNumVertexMaterialTriangles(Material material, bool inverseWindingOrder, bool includeEdges, bool includeOccludedTriangles)
        {
            if (!_compute.Value.ContainsKey(material))
            {
                yield break;
            }

            var triangles = includeOccludedTriangles ? _compute.Value[material] : _compute.Value[material].Where(t => !t.IsOccluded).ToList();
            // Reversing the winding swaps P2 and P3 and their normals, so each edge flag moves
            // with its endpoints: the new P1–P3 edge takes V3V1, P3–P2 keeps V2V3, and P2–P1 takes
            // V1V2.
            if (inverseWindingOrder)
            {
                if (includeEdges)
                {
                    foreach (var t in triangles)
                    {
                        yield return RealNumVertexMaterialTriangle.Create(t.Material,
                            t.P1, t.P3, t.P2,
                            t.N1YawPitch, t.N3YawPitch, t.N2YawPitch,
                            t.V3V1Edge, t.V2V3Edge, t.V1V2Edge, // Edges has to swopped because P1 P2 P3 -> P1 P3 P2
                            t.IsOccluded, t.Multiple);
                    }
                }
                else
                {
                    foreach (var t in triangles)
                    {
                        yield return RealNumVertexMaterialTriangle.Create(t.Material,
                            t.P1, t.P3, t.P2,
                            t.N1YawPitch, t.N3YawPitch, t.N2YawPitch,
                            false, false, false,
                            t.IsOccluded, t.Multiple);

                    }
                }
            }
            else
            {
                // Stored triangles already carry their edge flags and winding, so they are yielded
                // as they are. Without edges, each triangle is rebuilt with all three flags
                // cleared.
                if (includeEdges)
                {
                    foreach (var t in triangles)
                        yield return t;
                }
                else
                {
                    foreach (var t in triangles)
                    {
                        yield return RealNumVertexMaterialTriangle.Create(t.Material,
                            t.P1, t.P2, t.P3,
                            t.N1YawPitch, t.N2YawPitch, t.N3YawPitch,
                            false, false, false,
                            t.IsOccluded, t.Multiple);

                    }
                }
            }
        }

        /// <summary>
        /// Yields each flagged edge once across all calls that share indices and pairs. Every
        /// distinct vertex position gets an integer index when first seen, continuing from
        /// indices.Count. Each edge is keyed by its lower index first, so two triangles meeting
        /// along an edge in either direction produce it once, lower-indexed endpoint first. An edge
        /// whose two ends share a position yields nothing.
        /// </summary>
        private static IEnumerable<RealNumVertexEdge> YieldDistinctEdges(Dictionary<Vector3, int> indices, HashSet<EdgeIndices> pairs, List<RealNumVertexMaterialTriangle> triangles, bool includeOccludedTriangleEdges)
        {
            int index = indices.Count;
            foreach (var triangle in triangles)
            {
                if (!includeOccludedTriangleEdges && triangle.IsOccluded)
                    continue;

                // A value of -1 marks an index not yet looked up, so later edges of the same
                // triangle reuse indices found earlier and look up only the missing ends.
                int i1 = -1, i2 = -1, i3 = -1;
                // Example: for a first triangle a, b, c with all flags set, a, b and c get 0, 1
                // and 2, and edges a–b, b–c and a–c are yielded. A later triangle b, a, d gives
                // pair (0, 1) for its b–a edge, which is already present and so is skipped.
                if (triangle.V1V2Edge)
                {
                    if (!indices.TryGetValue(triangle.P1, out i1))
                        indices[triangle.P1] = i1 = index++;
                    if (!indices.TryGetValue(triangle.P2, out i2))
                        indices[triangle.P2] = i2 = index++;
                    if (i1 < i2)
                    {
                        if (pairs.Add(new EdgeIndices(i1, i2)))
                            yield return new RealNumVertexEdge(in triangle.P1, in triangle.P2);
                    }
                    else if (i2 < i1)
                    {
                        if (pairs.Add(new EdgeIndices(i2, i1)))
                            yield return new RealNumVertexEdge(in triangle.P2, in triangle.P1);
                    }
                }
                if (triangle.V2V3Edge)
                {
                    if (i2 == -1)
                        if (!indices.TryGetValue(triangle.P2, out i2))
                            indices[triangle.P2] = i2 = index++;
                    if (!indices.TryGetValue(triangle.P3, out i3))
                        indices[triangle.P3] = i3 = index++;
                    if (i2 < i3)
                    {
                        if (pairs.Add(new EdgeIndices(i2, i3)))
                            yield return new RealNumVertexEdge(in triangle.P2, in triangle.P3);
                    }
                    else if (i3 < i2)
                    {
                        if (pairs.Add(new EdgeIndices(i3, i2)))
                            yield return new RealNumVertexEdge(in triangle.P3, in triangle.P2);
                    }
                }
                if (triangle.V3V1Edge)
                {
                    if (i3 == -1)
                        if (!indices.TryGetValue(triangle.P3, out i3))
                            indices[triangle.P3] = i3 = index++;
                    if (i1 == -1)
                        if (!indices.TryGetValue(triangle.P1, out i1))
                            indices[triangle.P1] = i1 = index++;
                    if (i3 < i1)
                    {
                        if (pairs.Add(new EdgeIndices(i3, i1)))
                            yield return new RealNumVertexEdge(in triangle.P3, in triangle.P1);
                    }
                    else if (i1 < i3)
                    {
                        if (pairs.Add(new EdgeIndices(i1, i3)))
                            yield return new RealNumVertexEdge(in triangle.P1, in triangle.P3);
                    }
                }
            }
        }
        /// <summary>
        /// Yields every flagged edge of each triangle in winding order without removing shared
        /// edges, so an edge flagged in two triangles comes out twice.
        /// </summary>
        private static IEnumerable<RealNumVertexEdge> YieldEdges(List<RealNumVertexMaterialTriangle> triangles, bool includeOccludedTriangleEdges)
        {
            foreach (var triangle in triangles)
            {
                if (!includeOccludedTriangleEdges && triangle.IsOccluded)
                    continue;
                if (triangle.V1V2Edge)
                    yield return new RealNumVertexEdge(in triangle.P1, in triangle.P2);
                if (triangle.V2V3Edge)
                    yield return new RealNumVertexEdge(in triangle.P2, in triangle.P3);
                if (triangle.V3V1Edge)
                    yield return new RealNumVertexEdge(in triangle.P3, in triangle.P1);
            }
        }

        /// <summary>
        /// Fresh indices and pairs are created per enumeration and shared across all material
        /// lists, so an edge that appears under two materials is yielded only once.
        /// </summary>
        public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(bool includeOccludedTriangleEdges)
        {
            Dictionary<Vector3, int> indices = new Dictionary<Vector3, int>();
            HashSet<EdgeIndices> pairs = new HashSet<EdgeIndices>();
            foreach (var triangles in _compute.Value.Values)
            {
                foreach (var e in YieldDistinctEdges(indices, pairs, triangles, includeOccludedTriangleEdges))
                    yield return e;
            }
        }

        /// <summary>
        /// Unlike the overload above, per-material edges go through YieldEdges and are not
        /// deduplicated. An unknown material yields nothing.
        /// </summary>
        public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(Material material, bool includeOccludedTriangleEdges)
        { 
            if (!_compute.Value.TryGetValue(material, out List<RealNumVertexMaterialTriangle> triangles))
                return Enumerable.Empty<RealNumVertexEdge>();
            return YieldEdges(triangles, includeOccludedTriangleEdges);
        }

        /// <summary>
        /// Tests every triangle of every material, occluded ones included, with float vertices
        /// widened to doubles. currentBest is threaded through each test, so any triangle can
        /// replace the best hit so far.
        /// </summary>
        public override Vector3Ray.TriangleHit ClosestHit(in Vector3Ray ray, Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces)
        {
            foreach (var triangles in _compute.Value.Values)
            {
                foreach (var triangle in triangles)
                {
                    currentBest = ray.CloserTriangleHit(new Vector3Double(triangle.P1), new Vector3Double(triangle.P2), new Vector3Double(triangle.P3),
                        currentBest, clipDistance, includeBackFaces, triangle.Material);
                }
            }
            return currentBest;
        }

        /// <summary>
        /// Returns true only if every triangle is inside. The first triangle that is not inside
        /// ends the scan with false, and a mesh with no triangles gives true.
        /// IsOutsideSelectionQuery works the same way using IsTriangleOutside.
        /// </summary>
        public override bool IsInsideSelectionQuery(SelectionQuery query)
        {
            foreach (var triangles in _compute.Value.Values)
            {
                foreach (var triangle in triangles)
                {
                    if (!query.IsTriangleInside(new Vector3Double(triangle.P1), new Vector3Double(triangle.P2), new Vector3Double(triangle.P3)))
                     return false;
                }
            }
            return true;
        }

        public override bool IsOutsideSelectionQuery(SelectionQuery query)
        {
             foreach (var triangles in _compute.Value.Values)
             {
                foreach (var triangle in triangles)
                {
                    if (!query.IsTriangleOutside(new Vector3Double(triangle.P1), new Vector3Double(triangle.P2), new Vector3Double(triangle.P3)))
                        return false;
                }
            }
            return true;
         }

        public override CoordinateType GetCoordinateType() => CoordinateType.Float;

        #endregion Override methods
    }

}
