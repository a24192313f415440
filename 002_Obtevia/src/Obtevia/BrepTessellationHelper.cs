/*
 * Turns boundary-representation solids, or chosen faces of them, into a colour-grouped triangle
 * mesh. Each public CreateMesh tessellates its input with a chord-height tolerance of 2.5 times
 * the mesh accuracy. It may then run a clustering classifier over the triangles to refine their
 * actual-edge flags. It copies the result into pooled per-material triangle lists and bounds,
 * builds the MaterialMesh from them and returns the pooled containers afterwards. The private
 * GenerateTriangles overloads form a chain, where the two input-specific ones tessellate and the
 * list-based one does refinement and conversion.
 */
using Obtevia.MeshModel;
using Obtevia.SystemNumericsExtensions;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;
using System.Threading.Tasks;
using Obtevia.Telemetry;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using System.Numerics;
using System.Linq;

namespace Obtevia
{
    public static class BrepTessellationHelper
    {
        /// <summary>
        /// Scales a mesh accuracy by 50 to get a tessellation accuracy; for example 0.1 becomes
        /// 5.0.
        /// </summary>
        public static double MeshAccuracy2TessallationAccuracy(float meshAccuracy)
        {
            return meshAccuracy * 50;
        }

        /// <summary>
        /// creates a obtevia mesh from given breps, using an intern clustering algorithm to optimize actual edges removal
        /// </summary>
        /// <param name="breps"></param>
        /// <param name="meshAccuracy"></param>
        /// <returns></returns>
        public static async Task<MaterialMesh> CreateMesh(System.Collections.Generic.IEnumerable<Brep> breps, float meshAccuracy, bool bRefineActualEdges = true)
        {
            (var triangles, var bounds) = await GenerateTriangles(breps, chordHeightTol: meshAccuracy * 2.5, bRefineActualEdges: bRefineActualEdges);
            // The tolerance passed above is meshAccuracy * 2.5, so an accuracy of 0.2 tessellates
            // with a chord height of 0.5.
            var mesh = MaterialMesh.Create(triangles, bounds, meshAccuracy);
            // The pooled dictionary and its lists go back to the pool once the mesh is built, so
            // they must not be touched after this call.
            ObjectPoolAccess.ReturnRecursive(triangles);
            return mesh;
        }

        /// <summary>
        /// creates a obtevia mesh from tuple list of breps and their faces (for assemblies), using an intern clustering algorithm to optimize actual edges removal
        /// </summary>
        /// <param name="brepOrFace"></param>
        /// <param name="meshAccuracy"></param>
        /// <returns></returns>
        public static async Task<MaterialMesh> CreateMesh(System.Collections.Generic.IEnumerable<(Brep brep, Face? face)> brepOrFace, float meshAccuracy, Vector3Bounds? inputBounds = null, bool bRefineActualEdges = true)
        {
            (var triangles, var bounds) = await GenerateTriangles(brepOrFace, chordHeightTol: meshAccuracy * 2.5, bRefineActualEdges: bRefineActualEdges);
            // A caller-supplied inputBounds replaces the bounds computed from the triangle
            // vertices.
            var mesh = MaterialMesh.Create(triangles, inputBounds ?? bounds, meshAccuracy);
            ObjectPoolAccess.ReturnRecursive(triangles);
            return mesh;
        }

        /// <summary>
        /// creates a obtevia mesh from given breps, using an intern clustering algorithm to optimize actual edges removal
        /// </summary>
        /// <param name="breps"></param>
        /// <param name="chordHeightTol"></param>
        /// <returns></returns>
        static async Task<(System.Collections.Generic.Dictionary<Material, System.Collections.Generic.List<RealNumVertexMaterialTriangle>> triangles, Vector3Bounds bounds)> GenerateTriangles(System.Collections.Generic.IEnumerable<Brep> breps, double chordHeightTol, bool bRefineActualEdges)
        {
            // Empty breps are skipped; each remaining brep yields one tessellation per material,
            // and its material index later serves as the packed colour.
            System.Collections.Generic.List<(TriangleMeshOutput mesh, int color)> meshList = breps
                .Where(b => !b.IsEmpty())
                .SelectMany(b =>
                {
                    // Points within one tessellation are kept at most 30 units apart in 3D,
                    // independent of the chord height.
                    return new Tessellator(brepVar: b, chordHeightTol: chordHeightTol, maximum3DDistanceBetweenPoints: 30).TrianglesPerMaterial();
                })
                .Where(x => x.meshOut.VertexIndices != null)
                .Select(elt => (elt.meshOut, elt.materialIndex))
                .ToList();

            // Edge refinement runs only when the caller asks for it and at least one brep is an
            // IwPolyBrep.
            bRefineActualEdges = bRefineActualEdges && breps.Any(b => b.Is<IwPolyBrep>());
            return await GenerateTriangles(meshList, bRefineActualEdges);
        }

        /// <summary>
        /// creates a obtevia mesh from tuple list of breps and their faces (for assemblies), using an intern clustering algorithm to optimize actual edges removal
        /// </summary>
        /// <param name="brepOrFace"></param>
        /// <param name="chordHeightTol"></param>
        /// <returns></returns>
        static async Task<(System.Collections.Generic.Dictionary<Material, System.Collections.Generic.List<RealNumVertexMaterialTriangle>> triangles, Vector3Bounds bounds)> GenerateTriangles(System.Collections.Generic.IEnumerable<(Brep brep, Face? face)> brepOrFace, double chordHeightTol, bool bRefineActualEdges)
        {
            System.Collections.Generic.List<(TriangleMeshOutput mesh, int color)> meshList = brepOrFace
                .SelectMany(f =>
                {
                    // Passing the face lets the tessellator cover just that face of the assembly
                    // brep; a null face is passed on as is.
                    return new Tessellator(brepVar: f.brep, chordHeightTol: chordHeightTol, maximum3DDistanceBetweenPoints: 30, faceVar: f.face).TrianglesPerMaterial();
                })
                  .Where(x => x.meshOut.VertexIndices != null)
                .Select(elt => (elt.meshOut, elt.materialIndex))
                .ToList();

            // As for plain breps, refinement needs the caller flag and at least one IwPolyBrep
            // among the tuples.
            bRefineActualEdges = bRefineActualEdges && brepOrFace.Any(b => b.brep.Is<IwPolyBrep>());
            return await GenerateTriangles(meshList, bRefineActualEdges);
        }


        /// <summary>
        /// revoves actual edges in given triangle meshes and creates a obtevia mesh
        /// </summary>
        /// <returns></returns>
        static async Task<(System.Collections.Generic.Dictionary<Material, System.Collections.Generic.List<RealNumVertexMaterialTriangle>> triangles, Vector3Bounds bounds)> GenerateTriangles(System.Collections.Generic.List<(TriangleMeshOutput mesh, int color)> meshes, bool bRefineActualEdges)
        {
            if (bRefineActualEdges)
            {
                // Reclassifies the ActualEdges flags of the meshes in place, using a threshold of
                // 0.15 and the cluster smoothing mode.
                var actualEdgeCleaner = new ActualEdgeSimpleClassification(0.15, ActualEdgeSimpleClassification.ESmoothingAlgorithm.eCluster);
                try
                {
                    actualEdgeCleaner.Predict(meshes);
                }
                catch (System.Exception e)
                {
                    // A failing classifier is logged as a warning, and conversion continues with
                    // the flags the tessellator produced.
                    QTelemetry.TrackException(QLogLevel.Warning, e);
                }
            }

            // A colour of 0 maps to Material.White, and any other value is unpacked as a Color.
            // Meshes with equal materials are merged into one group.
            var meshesPerMaterial = meshes
                .Select(tess => (material: tess.color != 0 ? new Material(new Color(tess.color)) : Material.White, mesh: tess.mesh))
                .GroupBy(x => x.material, x => x.mesh)
                .ToDictionary(group => group.Key, group => group.ToArray());


            // The dictionary comes from the object pool and is handed to the caller, who must
            // return it.
            ObjectPoolAccess.Get(out System.Collections.Generic.Dictionary<Material, System.Collections.Generic.List<RealNumVertexMaterialTriangle>> triangles);

            Vector3Bounds bounds = Vector3Bounds.Empty;
            foreach (var kvp in meshesPerMaterial)
            {
                // Capacity is the total of OrientedTriangleCount over the group, so it must match
                // the number of triangles added below, back faces included.
                var (faceMaterial, capacity) = (kvp.Key, kvp.Value.Sum(mesh => mesh.OrientedTriangleCount));
                if (capacity == 0)
                    continue;

                // Empty groups were skipped above, so every list placed in the dictionary gets at
                // least one triangle.
                ObjectPoolAccess.Get(capacity, out System.Collections.Generic.List<RealNumVertexMaterialTriangle> list);
                triangles.Add(faceMaterial, list);
                int index = 0;
                foreach (var mesh in kvp.Value)
                {
                    // Yields once per mesh, and again every 100 triangles below, so large
                    // conversions do not block the caller's thread.
                    await TaskYielder.Yield();
                    int n = mesh.TriangleCount;

                    for (int i = 0; i < n; i++)
                    {
                        // Index holds the triangle position within the current mesh; for example,
                        // at i = 100 it is 100, so the loop yields before that triangle.
                        if (index % 100 == 0 && index != 0)
                        {
                            await TaskYielder.Yield();
                        }
                        // Vertex indices, normals and actual-edge flags are stored per triangle
                        // corner, so triangle i uses entries j, j+1 and j+2. TwoSidedTriangle is
                        // indexed per triangle.
                        int j = i * 3;

                        // every 3 vertices in mesh.Vertices is one triangle
                        Vector3 v0 = mesh.Points[mesh.VertexIndices[j]].ToNumericsVector3();
                        Vector3 v1 = mesh.Points[mesh.VertexIndices[j + 1]].ToNumericsVector3();
                        Vector3 v2 = mesh.Points[mesh.VertexIndices[j + 2]].ToNumericsVector3();
                        var localVertexBounds = Vector3Bounds.For(v0, v1, v2);
                        // The bounds grow to enclose every emitted vertex, and they stay
                        // Vector3Bounds.Empty if no triangle is produced.
                        bounds = Vector3Bounds.Union(bounds, localVertexBounds);

                        var l = list;
                        Vector3 n0 = mesh.Normals[j].ToNumericsVector3();
                        Vector3 n1 = mesh.Normals[j + 1].ToNumericsVector3();
                        Vector3 n2 = mesh.Normals[j + 2].ToNumericsVector3();
                        var isActualEdge0 = mesh.ActualEdges[j];
                        var isActualEdge1 = mesh.ActualEdges[j + 1];
                        var isActualEdge2 = mesh.ActualEdges[j + 2];

                        // Every triangle built here is marked as neither shadow/masking-only nor
                        // solid.
                        bool isShadowOrMaskingOnly = false;
                        bool isSolid = false;
                        l.Add(
                             RealNumVertexMaterialTriangle.Create(
                                 in faceMaterial,
                                 in v0, in v1, in v2,
                                 in n0, in n1, in n2,
                                 in isActualEdge0, in isActualEdge1, in isActualEdge2,
                                 in isShadowOrMaskingOnly, in isSolid));

                        // A two-sided triangle gets a second copy facing the other way. Swapping
                        // v0 and v1 reverses the winding, and each normal moves with its vertex
                        // and is negated. Edge flags 1 and 2 trade places, which keeps each flag
                        // on the same vertex pair if edge k runs from vertex k to k+1.
                        if (mesh.TwoSidedTriangle[i])
                        {
                            //revert for correct normal interpolation when redering
                            l.Add(
                                  RealNumVertexMaterialTriangle.Create(
                                      in faceMaterial,
                                      in v1, in v0, in v2,
                                      -mesh.Normals[j + 1].ToNumericsVector3(), -mesh.Normals[j].ToNumericsVector3(), -mesh.Normals[j + 2].ToNumericsVector3(),
                                      in isActualEdge0, in isActualEdge2, in isActualEdge1,
                                      in isShadowOrMaskingOnly, in isSolid));
                        }

                        index = i + 1;


                    }

                }
                // A count that differs from the capacity computed earlier aborts the whole
                // conversion with an exception.
                if(list.Count != capacity)
                {
                    throw new System.Exception("list.Count = " + list.Count + " != capacity = " + capacity);
                }
                list = null;
            }
            return (triangles, bounds);
        }
    }

}
