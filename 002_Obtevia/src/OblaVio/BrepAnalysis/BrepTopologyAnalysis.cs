/*
 * Extension helpers for querying B-rep topology and geometry, and for copying parts of a B-rep
 * into a new one. The query helpers classify 3D points and UV parameters against faces and edges,
 * find a sample point and normal inside a face, orient normals and bases, and detect singular or
 * non-manifold vertices and vertex loops. For copying, BreakIntoSeparateSolids groups connected
 * shells by region and passes them to CopyShellsAndRegions. That method, like
 * CreateBrepFromSimpleRegion and CreateBrepFromFace, calls CreateBrep first, then creates regions
 * and shells and fills them through PopulateShell. A single ConstructorInfo is shared across those
 * calls and its copy-to-original maps feed FinalizeBrep, which runs last.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepAnalysis
{
    public static class BrepTopologyAnalysis
    {
        /// <summary>
        /// With allowBoundary, any classification other than Unknown is accepted, so points
        /// classified on an edge or vertex of the face also count; otherwise only the Face class is
        /// accepted. The third argument passed to Point3DClassify is the inverse of allowBoundary.
        /// </summary>
        public static bool IsPointOnFace(this IwFace face, IwVector3d point, bool allowBoundary, double tol)
        {
            IwPointClass pointClassification = new IwPointClass();
            if (allowBoundary)
            {
                face.Point3DClassify(point, tol, false, ref pointClassification);
                return pointClassification.PointClass != IwPointClassType.Unknown;
            }
            else
            {
                face.Point3DClassify(point, tol, true, ref pointClassification);
                return pointClassification.PointClass == IwPointClassType.Face;
            }
        }
        /// <summary>
        /// Classifies with the same flag as the strict branch above. A Vertex or Edge result gives
        /// false together with ObjectUsed cast by `as`, which yields null if ObjectUsed is of
        /// another type. Only the Face class gives true, and any other class gives false with both
        /// objects null.
        /// </summary>
        public static (bool isOnFace, IwEdge edgeOnClass, IwVertex vertexOnClass) IsPointOnFace(this IwFace face, in IwVector3d point, double tol) {
            IwPointClass pointClassification = new IwPointClass();
            face.Point3DClassify(point, tol, true, ref pointClassification);
            if (pointClassification.PointClass == IwPointClassType.Vertex)
            {
                return (false, null, pointClassification.ObjectUsed as IwVertex);
            } else if (pointClassification.PointClass == IwPointClassType.Edge)
            {
                return (false, pointClassification.ObjectUsed as IwEdge, null);
            } else if (pointClassification.PointClass == IwPointClassType.Face)
            {
                return (true, null, null);
            }
            return (false, null, null);
        }
        /// <summary>
        /// Same acceptance rule as the 3D overload, but applied to a parameter on the face's
        /// surface and without a tolerance argument.
        /// </summary>
        public static bool IsUVOnFace(this IwFace face, IwVector2d uv, bool allowBoundary)
        {
            IwPointClass pointClassification = new IwPointClass();
            if (allowBoundary)
            {
                face.PointClassify(uv, false, true, ref pointClassification);
                return pointClassification.PointClass != IwPointClassType.Unknown;
            }
            else
            {
                face.PointClassify(uv, true, true, ref pointClassification);
                return pointClassification.PointClass == IwPointClassType.Face;
            }
        }

        public static bool IsPointOnEdge(this IwEdge edge, IwVector3d point, double tol)
        {
            edge.ClosestPoint(point, out var status, out var _, out var distance);
            // A failed closest-point search counts as off the edge, whatever distance was
            // reported.
            if (status == false) {
                return false;
            }
            return DoubleCompare.Zero(distance, tol);
        }

        /// <summary>
        /// The pooled list is released by the using declaration when the method returns. A single
        /// intersection solution is requested with no distance limit, so finding any solution means
        /// the point lies on the brep's surface within tol.
        /// </summary>
        public static bool IsPointOnSurfaceOfBrep(this IwBrep brep, IwVector3d point, double tol) 
        {
            using var _list = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

            IwTopologySolver.BrepPointSolve(brep, point, IwSolverOperationType.Intersect, IwSolutionRequestedType.Single, tol, double.MaxValue, null, solutions);
            return solutions.Any();
        }
        /// <summary>
        /// Maps the parameter found by GetUVOnFace to 3D through the face's surface and returns
        /// null when none was found.
        /// </summary>
        public static IwVector3d? GetPointInFace(this IwFace face) {
            var uvPoint = GetUVOnFace(face);
            if (uvPoint == null) {
                return null;
            }
            face.Surface.EvaluatePoint(uvPoint.Value, out IwVector3d result);
            return result;
        }
        /// <summary>
        /// Casts a ray from the midpoint of each edge use in turn and returns the midpoint of the
        /// first ray interval classified as Face. Example: a UV derivative of (1,0,0) gives UnitZ ×
        /// (1,0,0) = (0,1,0), so the ray runs in +v. When the ray points away from the face, no
        /// interval is classified Face and the next edge use is tried.
        /// </summary>
        public static IwVector2d? GetUVOnFace(this IwFace face) {
            foreach (var edgeUse in face.UpwardFaceuse.EnumerateEdgeuses()) {
                IwVector3d point = default;
                IwVector3d derivative = default;
                if (edgeUse.NormalizedEvaluate(0.5, true, ref point, ref derivative) == IwStatus.Success){
                    // Construct a line in the UV domain of the surface inside the edge use and classify it.
                    var start = new IwVector2d(point);
                    var direction = new IwVector2d(IwVector3d.UnitZ.CrossProduct(derivative)).Normalize();
                    // The ray length is the diagonal of the surface's natural UV domain, so from
                    // any start inside the domain it reaches across the whole domain.
                    var end = start + direction * face.Surface.NaturalUVDomain.DiagonalVector.Length();
                    using var _line = IwLine.PooledCreateLineSegment(2, (IwVector3d)start, (IwVector3d)end, out var line);

                    var curveClass = new IwCurveClass(line, line.NaturalInterval, line, 1e-10);
                    curveClass.IsRayfire = true;

                    face.CurveOnClassify(false, curveClass, true, null);
                    foreach (var intervalClass in curveClass.Intervals)
                    {
                        // An interval counts only if the classification at its midpoint is Face,
                        // which excludes intervals lying outside the face or along its boundary.
                        if (intervalClass.MidPointClass.PointClass == IwPointClassType.Face)
                        {
                            return new IwVector2d(line.EvaluatePoint(intervalClass.Interval.Mid));
                        }
                    }
                }


            }
            // Also reached when the face has no edge uses, or when no edge use evaluates
            // successfully.
            return null;
        }
        /// <summary>
        /// The first element, named uv, holds the evaluated 3D point. The normal comes straight
        /// from the surface and is not adjusted for face orientation, unlike GetFaceNormalInPoint.
        /// </summary>
        public static (IwVector3d? uv, IwVector3d? normal) GetPointAndNormalOnFace(this IwFace face) {
            var uvPoint = GetUVOnFace(face);
            if (uvPoint == null) {
                return (null, null);
            }
            face.Surface.EvaluateNormal(uvPoint.Value, true, true, out var point, out IwVector3d normal);
            return (point, normal);
        }
        public static double? DistanceToPoint(this IwEdge edge, IwVector3d point)
        {
            // Returns the reported distance only when the closest-point status is true; otherwise
            // it returns null.
            edge.ClosestPoint(point, out var pointIsInEdge, out var _, out double tMinimumDistance);
            if (pointIsInEdge == false)
            {
                return null;
            }
            return tMinimumDistance;
        }


        public static IwVector3d? GetFaceNormalInPoint(this IwFace face, in IwVector3d point, double tol) {
            var normal = face.Surface.GetNormalInPoint(point, tol, useDrop: true);
            if (normal == null)
            {
                return null;
            }
            // The surface normal is negated when SurfaceNormalIsOutward reports false, so the
            // result follows the face's outward side.
            return face.SurfaceNormalIsOutward() ? normal.Value : -normal.Value;
        }
        public static IwBasis? GetFaceBasisInPoint(this IwFace face, in IwVector3d point, double tol)
        {
            var basis = face.Surface.GetBasisInPoint(point, tol, useDrop: true);
            if (basis == null)
            {
                return null;
            }


            if (face.SurfaceNormalIsOutward()) {
                return basis;
            }
            else
            {
                // X is kept while Y and Z are negated. Flipping two axes keeps the handedness: for
                // a right-handed (x, y, z), x × (−y) = −z, so Z becomes the outward normal without
                // mirroring the basis.
                var x = basis.Value.XAxis;
                var y = -basis.Value.YAxis;
                var z = -basis.Value.ZAxis;


                return new IwBasis(x, y, z);
            }

            
        }
        public static bool IsNonManifoldVertex(this IwVertex vertex)
        {
            // Exactly two regions around the vertex is treated as manifold; zero, one, or three or
            // more regions all return true.
            var count = vertex.EnumerateRegions().Count();
            return count != 2;
        }

        public static bool IsSingularVertex(this IwVertex vertex)
        {
            // Only vertex uses whose face use has SameOrientation are checked, and the method
            // returns true at the first one whose surface is singular at the vertex.
            foreach (var vu in vertex.EnumerateVertexuses())
            {

                if (vu.Faceuse.Orientation == IwOrientationType.SameOrientation)
                {
                    var surface = vu.Faceuse.Face.Surface;
                    if (vertex.IsSingularVertex(surface))
                    {

                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsSingularVertex(this IwVertex vertex, IwSurface surface)
        {
            // if the surface is closed - we have to check a singularity
           
                if (surface is IwSphere || (surface is IwCone && !(surface is IwCylinder)))
                {
                    // Only spheres and cones are tested, and cylinders are excluded explicitly
                    // from the cone case. The surface must also be closed in U or V; any other
                    // surface returns false.
                    if (surface.IsClosed(surface.NaturalUVDomain, IwSrfParamType.UDirection) || surface.IsClosed(surface.NaturalUVDomain, IwSrfParamType.VDirection))
                    {
                        // The vertex is dropped onto the surface with the vertex's own tolerance.
                        // If it cannot be dropped, the vertex is not reported as singular.
                        var uv = surface.DropPoint(vertex.Point, vertex.Tolerance);
                        if (uv == null)
                        {
                            return false;
                        }
                        if (surface.IsSingularity(uv.Value, vertex.Tolerance, out var _))
                        {
                            return true;
                        }
                    }
                }
            
            return false;
        }


        public static bool IsOutsideFace(this IwFace face)
        {
            // A face is outside when the shell on either of its sides lies in the brep's infinite
            // region.
            var regionUpwardShellFaceuse = face.UpwardFaceuse.Shell.Region;
            var regionUpwardOtherShellFaceuse = face.UpwardFaceuse.OtherFaceuse.Shell.Region;
            var regionInfinite = face.Brep.InfiniteRegion;

            return regionUpwardShellFaceuse == regionInfinite || regionUpwardOtherShellFaceuse == regionInfinite;
        }

        /// <summary>
        /// Vertex loops on a face represent a tear in the surface and a connection to a singular point.
        /// </summary>
        /// <returns>Wether the Brep contains at least one vertex loop.</returns>
        public static bool HasVertexLoops(this IwBrep brep)
        {
            foreach (var face in brep.EnumerateFaces())
            {
                foreach (var loop in face.EnumerateLoops())
                {
                    // Each loop has two loop uses, one per side, and a vertex loop on either side
                    // is enough to return true.
                    loop.GetLoopuses(out var loopUse1, out var loopUse2);
                    if (loopUse1.IsVertexLoopuse() || loopUse2.IsVertexLoopuse())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static List<Edge>? GetCommonEdges(Face face1, Face face2) {
            // Null is returned only for null inputs. Faces with no shared edge give an empty list,
            // duplicates collapse in the set, and the order of the result is not defined.
            if (face1.IsNull() || face2.IsNull()) {
                return null;
            }
            var set = new HashSet<Edge>(face1.GetEdges());
            set.IntersectWith(face2.EnumerateEdges());
            return set.ToList();
        }
        /// <summary>
        /// Breaks the Brep into separate solid components and yields each one. 
        /// One solid is a group of shells connected by their edges that they all share. If a region is empty (not a void and not infinite) it is ignored.
        /// </summary>
        public static IEnumerable<IwBrep> BreakIntoSeparateSolids(this IwBrep brep) {

            // Each shell of the infinite region seeds one component. The method is an iterator, so
            // nothing is traversed or copied until the result is enumerated.
            foreach (var infiniteShell in brep.InfiniteRegion.EnumerateShells()) {
                var regionsToCopy = new Dictionary<IwRegion, List<IwShell>>();

                var shellsToTraverse = new HashSet<IwShell> { infiniteShell };
                // A breadth-first traversal in which the set marks shells already queued, so no
                // shell is processed twice.
                var otherShellsQueue = new Queue<IwShell>(shellsToTraverse);
                while (otherShellsQueue.TryDequeue(out var otherShell)) {
                    // Shells are grouped by their region so that CopyShellsAndRegions can rebuild
                    // each region from its own shells.
                    if (regionsToCopy.TryGetValue(otherShell.Region, out var shellsOfRegion)) {
                        shellsOfRegion.Add(otherShell);
                    } else {
                        regionsToCopy.Add(otherShell.Region, new List<IwShell> { otherShell });
                    }

                    // Steps across every face to the shell on its other side.
                    var otherShells = otherShell.EnumerateFaceuses().Select(static fu => fu.OtherFaceuse.Shell);
                    foreach (var oShell in otherShells) {
                        if (shellsToTraverse.Contains(oShell) == false) {
                            // When a new shell is reached, every shell of its region is queued, so
                            // regions with voids are copied whole.
                            foreach (var osh in oShell.Region.EnumerateShells()) {
                                if (shellsToTraverse.Add(osh)) {
                                    otherShellsQueue.Enqueue(osh);
                                }
                            }
                        }

                    }


                }
                if (regionsToCopy.Any()) {
                    var brepCopy = CopyShellsAndRegions(brep, regionsToCopy);
                    // A copy lacking any faces, edges or vertices is dropped rather than yielded.
                    if (brepCopy != null && brepCopy.FacesCount() > 0 && brepCopy.EdgesCount() > 0 && brepCopy.VerticesCount() > 0) {
                        brep.CopyNotification(brepCopy);
                        yield return brepCopy;
                    }
                }

            }
        }

        /// <summary>
        /// Copies a collection of shells into a new Brep. Regions of the copied object are created solely from the shells provided.
        /// </summary>
        public static IwBrep? CopyShellsAndRegions(this IwBrep brep, Dictionary<IwRegion, List<IwShell>> regionsToCopy) {
            // Returns null for a null or empty map, so no empty brep is constructed.
            if (regionsToCopy == null || regionsToCopy.Count == 0) {
                return null;
            }

            var constructor = new Creation.BrepConstructor();

            var brepCopy = constructor.CreateBrep(brep.Tolerance);

            // A single info instance is used for all shells, so a face bounded on both sides by
            // shells in the map is copied once and receives two face uses.
            var info = ConstructorInfo.Create();

            foreach (var (sourceRegion, shellsOfRegion) in regionsToCopy) {
                // The infinite flag is set only for the source's infinite region, and the void
                // flag is copied from the source region.
                var region = constructor.CreateRegion(sourceRegion == brep.InfiniteRegion, sourceRegion.IsVoidRegion);
                
                foreach (var sourceShell in shellsOfRegion)
                {
                    PopulateShell(constructor.CreateShell(region), sourceShell.EnumerateFaceuses(), constructor, ref info);
                }
            }

            // Finalizing after all shells are populated lets the copier read the complete
            // copy-to-original edge and edge-use maps.
            constructor.FinalizeBrep(new Creation.EdgeUseOrderCopier(info.EdgesCopyToOriginal, info.EdgeUsesCopyToOriginal));

            return brepCopy;
        }

        /// <summary>
        /// Extracts a simple region into its own Brep object. The Brep object will have two regions, and one of them contains a single shell.
        /// </summary>
        public static IwBrep? CreateBrepFromSimpleRegion(this IwRegion region) {
            if (region == null) {
                return null;
            }
            // Zero shells also fail this check and throw.
            if (region.ShellList.Count != 1) {
                throw new ArgumentException("Region is not a simple region: it has multiple shells");
            }
            var shell = region.ShellList.ListHead!;

            var constructor = new Creation.BrepConstructor();

            var brepCopy = constructor.CreateBrep(region.Brep.Tolerance);

            ConstructorInfo info = ConstructorInfo.Create();

            var originalShellFaces = shell.EnumerateFaceuses();
            // Face uses on the opposite side of each face, used to build the enclosing shell.
            var otherShellFaces = shell.EnumerateFaceuses().Select(static fu => fu.OtherFaceuse);

            // Passes true for both flags that CopyShellsAndRegions fills from the infinite-region
            // test and from IsVoidRegion.
            var otherRegion = constructor.CreateRegion(true, true);

            var otherShell = constructor.CreateShell(otherRegion);

            // The outer shell is populated first and creates the faces, edges and vertices. The
            // inner shell at the next step reuses them through the shared info and adds only its
            // own face uses.
            PopulateShell(otherShell, otherShellFaces, constructor, ref info);

            // Both flags are false, so this is a finite region that is not a void.
            var originalRegion = constructor.CreateRegion(false, false);
            var originalShell = constructor.CreateShell(originalRegion);
            PopulateShell(originalShell, originalShellFaces, constructor, ref info);



            constructor.FinalizeBrep(new Creation.EdgeUseOrderCopier(info.EdgesCopyToOriginal, info.EdgeUsesCopyToOriginal));
            return brepCopy;
        }

        public static IwBrep? CreateBrepFromFace(this IwFace face){
            if (face == null) {
                return null;
            }


            var constructor = new Creation.BrepConstructor();

            var brepCopy = constructor.CreateBrep(face.Brep.Tolerance);

            ConstructorInfo info = ConstructorInfo.Create();

            // One region with both flags set holds a single shell made of every face use of the
            // face.
            var region = constructor.CreateRegion(true, true);

            var shell = constructor.CreateShell(region);

            PopulateShell(shell, face.EnumerateFaceuses(), constructor, ref info);

            // Unlike the other copy helpers, this one finalizes without an edge-use order copier.
            constructor.FinalizeBrep(null);

            return brepCopy;

        }



        /// <summary>
        /// Information for copying shells in. Mutable.
        /// </summary>
        public struct ConstructorInfo
        {
            /// <summary>
            /// Map source entities to their copies so that each face, loop, edge and vertex is
            /// created once, no matter how many uses reach it.
            /// </summary>
            public Dictionary<IwVertex, IwVertex> Vertices;
            public Dictionary<IwEdge, IwEdge> Edges;
            public Dictionary<IwFace, IwFace> Faces;
            public Dictionary<IwLoop, IwLoop> Loops;

            /// <summary>
            /// Map in the reverse direction, from copy to source, for FinalizeBrep's
            /// EdgeUseOrderCopier.
            /// </summary>
            public Dictionary<IwEdgeuse, IwEdgeuse> EdgeUsesCopyToOriginal;
            public Dictionary<IwEdge, IwEdge> EdgesCopyToOriginal;

            /// <summary>
            /// Use this instead of default: a default struct has null dictionaries, and
            /// PopulateShell would throw a NullReferenceException on its first lookup.
            /// </summary>
            public static ConstructorInfo Create() {
                return new ConstructorInfo {
                    Vertices = new Dictionary<IwVertex, IwVertex>(),
                    Edges = new Dictionary<IwEdge, IwEdge>(),
                    Faces = new Dictionary<IwFace, IwFace>(),
                    Loops = new Dictionary<IwLoop, IwLoop>(),
                    EdgeUsesCopyToOriginal = new Dictionary<IwEdgeuse, IwEdgeuse>(),
                    EdgesCopyToOriginal = new Dictionary<IwEdge, IwEdge>()
                };
            }
        }

        /// <summary>
        /// Each source face use becomes a face use with the same orientation in the target shell.
        /// Under it, each loop use becomes a loop use and each edge use becomes an edge use. Faces,
        /// loops, edges and vertices are looked up in info first and created only when missing.
        /// Every source-to-copy pair is passed to CopyNotification.
        /// </summary>
        public static void PopulateShell(IwShell shell, IEnumerable<IwFaceuse> shellFaceUses, Creation.BrepConstructor constructor, ref ConstructorInfo info) {
            foreach (var faceUse in shellFaceUses) {
                if (!info.Faces.TryGetValue(faceUse.Face, out var face)) {
                    var sourceFace = faceUse.Face;
                    // The face gets its own copy of the surface, with the source's UV domain and
                    // tolerance.
                    sourceFace.Surface.Copy(out var surfaceCopy);


                    face = constructor.AddFace(surfaceCopy, sourceFace.UVDomain, null, sourceFace.Tolerance);
                    sourceFace.CopyNotification(face);
                    info.Faces.Add(sourceFace, face);
                }

                var newFaceUse = constructor.CreateFaceUse(shell, face, faceUse.Orientation);
                faceUse.CopyNotification(newFaceUse);

                foreach (var sourceLoopuse in faceUse.EnumerateLoopuses()) {

                    if (!info.Loops.TryGetValue(sourceLoopuse.Loop, out var loop)) {
                        loop = constructor.CreateLoop();
                        sourceLoopuse.Loop.CopyNotification(loop);
                        info.Loops.Add(sourceLoopuse.Loop, loop);
                    }

                    var loopUse = constructor.CreateLoopUse(newFaceUse, loop);
                    sourceLoopuse.CopyNotification(loopUse);

                    foreach (var edgeUseOriginal in sourceLoopuse.EnumerateEdgeuses()) {

                        if (!info.Edges.TryGetValue(edgeUseOriginal.Edge, out var edge)) {
                            var sourceEdge = edgeUseOriginal.Edge;
                            // The curve is copied and trimmed to the source edge's interval.
                            sourceEdge.Curve.Copy(out var curveCopy);


                            edge = constructor.AddEdge(curveCopy, sourceEdge.Interval, null, sourceEdge.Tolerance);
                            sourceEdge.CopyNotification(edge);
                            info.Edges.Add(sourceEdge, edge);
                            // Add at the line above cannot hit a duplicate because of the
                            // TryGetValue guard. The reverse map is filled only when a new edge is
                            // created.
                            info.EdgesCopyToOriginal[edge] = sourceEdge;
                        }
                        // The vertex is taken from the edge use's own vertex use, so each edge use
                        // contributes the vertex at which it starts in the loop.
                        var sourceVertexuse = edgeUseOriginal.Vertexuse;
                        var sourceVertex = sourceVertexuse.Vertex;
                        if (!info.Vertices.TryGetValue(sourceVertex, out var vertex)) {
                            vertex = constructor.AddVertex(sourceVertex.Point, null, sourceVertex.Tolerance);
                            sourceVertex.CopyNotification(vertex);
                            info.Vertices.Add(sourceVertex, vertex);
                        }
                        var newEdgeUse = constructor.CreateEdgeUse(loopUse, edge, vertex, edgeUseOriginal.Orientation, false);
                        sourceVertexuse.CopyNotification(newEdgeUse.Vertexuse);
                        edgeUseOriginal.CopyNotification(newEdgeUse);
                        // Every new edge use is recorded, including those sharing an already
                        // copied edge.
                        info.EdgeUsesCopyToOriginal[newEdgeUse] = edgeUseOriginal;
                    }
                }
            }
        }

    }
}
