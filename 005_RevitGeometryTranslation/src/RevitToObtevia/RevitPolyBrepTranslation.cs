/*
 * Turns Revit solids and meshes into polygonal breps by first building a shell, a list of polygon
 * faces with vertex loops, and then passing that shell to the poly brep translator. For solids
 * every face is checked, its loops are ordered into outer loops with their holes, and each
 * straight-edged loop becomes a vertex list drawn from one vertex cache shared by all faces. For
 * meshes each triangle becomes a face over vertices built once per mesh vertex. Any failure
 * returns a null shell and an error instead of a partial result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using RevitGeometryTranslation;
using OblaVio.BrepTranslation;

namespace RevitGeometryTranslation.RevitToObtevia
{
    /// <summary>
    /// Translates the Revit solid or mesh into an IwPolyBrep.
    /// </summary>
    public static class RevitPolyBrepTranslation
    {
        /// <summary>
        /// Translates the Revit solid into an IwPolyBrep.
        /// </summary>
        /// <param name="solid">The Revit geometry solid.</param>
        /// <returns>
        /// The IwPolyBrep and the translation/tesselation error if any encountered.  Only one will be not null.
        /// </returns>
        public static (IwPolyBrep translation, TranslationError? error) TranslatePoly(this Solid solid)
        {
            // One cache for the whole solid, so vertex lookups span every face.
            var verticesCache = new PolyVertexInfoCache<XYZ>();
            var (shell, error) = GetShell(solid.Faces, verticesCache);
            return (shell == null ? null : ExternalToPolyBrepTranslation.Translate(shell, true, true), error);
        }

        /// <summary>
        /// Translates the Revit mesh into an IwPolyBrep.
        /// </summary>
        /// <param name="mesh">The Revit mesh.</param>
        /// <returns>The IwPolyBrep and the translation/tesselation error if any encountered.</returns>
        public static (IwPolyBrep translation, TranslationError? error) TranslatePoly(this Mesh mesh)
        {
            // Just one shell for a mesh
            var (shell, error) = GetShell(mesh);
            // Return the poly brep
            return (shell == null ? null : ExternalToPolyBrepTranslation.Translate(shell, true, true), error);
        }

        /// <summary>
        /// Fails on the first face that is invalid, whose loops can't be ordered, or whose loops
        /// contain a non-straight edge or fewer than three edges; no partial shell is returned.
        /// </summary>
        private static (List<PolyFaceInfo> shell, TranslationError? error) GetShell(
            FaceArray revitFaces, PolyVertexInfoCache<XYZ> cache)
        {
            var faceList = new List<PolyFaceInfo>();

            foreach (Face revitFace in revitFaces)
            {
                var error = revitFace.CheckFaceValidity();
                if (error.HasValue)
                {
                    return (null, error);
                }

                // Loop ordering is tried with the loops as they are first and then reversed;
                // reverseLoops records which one worked so vertex walking later uses the same
                // direction.
                var reverseLoops = false;

                var ordered = revitFace.GetOuterLoopsWithInnerLoops(reverseLoops);
                if (ordered == null)
                {
                    ordered = revitFace.GetOuterLoopsWithInnerLoops(!reverseLoops);
                    if (ordered == null)
                    {
                        return (null,
                            new TranslationError(QLogLevel.Error,
                                "Cannot order poly loops of Revit face " + revitFace.Id));
                    }

                    reverseLoops = !reverseLoops;
                }

                var outerLoops = ordered.Select(
                        kv => kv.Item1.GetVertexLoop(revitFace, reverseLoops, cache))
                    .Where(l => l != null).ToList();
                if (outerLoops.Count != ordered.Count)
                {
                    return (null,
                        new TranslationError(QLogLevel.Error,
                            "Could not translate poly outer loop for Revit face " + revitFace.Id));
                }

                // Each outer loop with its own inner loops becomes a separate poly face, so a
                // Revit face with two outer loops yields two faces.
                for (int i = 0; i < outerLoops.Count; i++)
                {
                    var innerLoops = ordered[i].Item2;
                    var innerLoopVertices = innerLoops.Select(
                            il => il.GetVertexLoop(revitFace, reverseLoops, cache))
                        .Where(l => l != null).ToList();
                    if (innerLoopVertices.Count != innerLoops.Count)
                    {
                        return (null,
                            new TranslationError(QLogLevel.Error,
                                "Could not translate poly inner loop for Revit face " + revitFace.Id));
                    }
                    var faceInfo = new PolyFaceInfo(outerLoops[i], innerLoopVertices, null);
                    faceList.Add(faceInfo);
                }
            }

            return (faceList, null);
        }

        /// <summary>
        /// Returns null for a missing loop, one with fewer than three edges, or one with any edge
        /// that is not a line, so only straight-sided polygons pass.
        /// </summary>
        private static List<PolyVertexInfo> GetVertexLoop(
            this EdgeArray edgeLoop, Face revitFace, bool reversedLoop,
            PolyVertexInfoCache<XYZ> cache)
        {
            if (edgeLoop == null || edgeLoop.Size < 3)
            {
                return null;
            }

            var vertices = new List<PolyVertexInfo>();
            foreach (Edge edge in edgeLoop)
            {
                if (!(edge.AsCurve() is Line))
                {
                    return null;
                }

                // Each edge adds one vertex, the point where it begins in loop order: its start
                // (normalized parameter 0) when its flip on the face matches the loop reversal,
                // else its end (parameter 1).
                var runsWithLoop = edge.IsFlippedOnFace(revitFace) == reversedLoop;
                var param = runsWithLoop ? 0 : 1;
                var p = edge.Evaluate(param);

                var vertex = cache.GetVertexCreateIfNotExist(
                    p, xyz => new PolyVertexInfo(xyz.ToIwVector3d()));
                vertices.Add(vertex);
            }

            return vertices;
        }

        private static (List<PolyFaceInfo> shell, TranslationError? error) GetShell(Mesh mesh)
        {
            // Vertices are built once from the mesh vertex list, so triangles that share an index
            // share the same vertex object.
            var vertices = mesh.Vertices
                .Select(xyz => new PolyVertexInfo(xyz.ToIwVector3d())).ToList();

            var faceList = new List<PolyFaceInfo>();

            var curVertices = new List<PolyVertexInfo>(3) { null, null, null };

            for (int iTri = 0; iTri < mesh.NumTriangles; iTri++)
            {
                var triangle = mesh.get_Triangle(iTri);
                for (int iVertex = 0; iVertex < 3; iVertex++)
                {
                    // Triangle indices are unsigned and are cast to index the vertex list built
                    // above.
                    curVertices[iVertex] = vertices[(int)triangle.get_Index(iVertex)];
                }
                faceList.Add(new PolyFaceInfo(curVertices, (IwAObject)null));
            }

            // Mesh translation has no failure path here, so the error is always null.
            return (faceList, null);
        }
    }
}
