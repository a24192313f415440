/*
 * Projects one or more boundary representations onto a target surface and returns a boundary
 * representation lying on that surface. Each input is analysed to pick a strategy, optionally
 * replaced by a polygonal approximation, then flattened into the target surface's UV parameter
 * space. It is flattened either as whole connected groups of faces that face the surface ("side
 * projection") or face by face. The flat pieces are united in 2D, inner loops are optionally
 * stripped, and the united UV result is lifted back onto the surface. Face orientation relative to
 * the surface, computed by FaceSide and Side, drives which faces contribute and how their loops
 * are oriented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.Booleans.IntersectionGraph;
using Teltazo.SolidsSharp.BrepOperations;
using OblaVio.Booleans;
using OblaVio.CurveAnalysis;
using OblaVio.Graph;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using Face = OblaVio.BrepVariants.Face;
using Edge = OblaVio.BrepVariants.Edge;
using static OblaVio.BrepTranslation.EdgeUtils;
using Obtevia.Graph;

namespace OblaVio.Projection
{
    public static partial class ProjectionUtils
    {
        /// <summary>
        /// Tolerance on the dot product of two normals below which they count as perpendicular. For
        /// unit normals a dot of 0.01 is roughly 0.57 degrees away from a right angle.
        /// </summary>
        private static readonly double _angleTolRad = 1e-2;
        
        /// <summary>
        /// Wraps the single brep in a list so it follows the same analyse, project, unite and lift
        /// path as the multi-brep overload.
        /// </summary>
        public static Brep ProjectOntoSurface(Brep brep, IwSurface surface, bool onlyOuter)
        {
            return ProjectOntoSurface(new List<Brep>{brep}, surface, onlyOuter);
        }
        
        /// <summary>
        /// Each brep is projected separately into UV space, the non-empty results are united there,
        /// and only the final union is lifted onto the surface. Lifting is therefore done once, not
        /// once per input.
        /// </summary>
        public static Brep ProjectOntoSurface(IEnumerable<Brep> breps, IwSurface surface, bool onlyOuter)
        {
            // Tracks the largest tolerance among the (possibly approximated) inputs. The 2D union
            // and the lift use it so that pieces from coarser inputs still join.
            double maxTol = 0;
            List<Brep> projectedFaces = new List<Brep>();
            foreach (Brep brep in breps)
            {
                var info = AnalyzeBrep(brep, surface);
                Brep approximated = ApproximateBrep(brep, surface, info);
                // Polygonal approximation can change the tolerance, so it is read after
                // ApproximateBrep rather than from the original brep.
                maxTol = Math.Max(maxTol, approximated.GetTolerance());
                Brep projected = ProjectOntoSurfaceImpl(approximated, surface, onlyOuter, info);
                if (!projected.IsEmpty())
                    projectedFaces.Add(projected);
            }

            // Returns null when nothing projected or when both union attempts failed; either case
            // gives an empty result.
            Brep? result = Union2d(projectedFaces, maxTol);
            if (result == null)
                return Brep.Empty();
            var resultBrep = result.Value;

            // Inner loops are stripped again after the union, because uniting several outer-only
            // pieces can create new holes.
            if (onlyOuter)
                RemoveInnerLoops(resultBrep);

            // The united brep lives in UV coordinates; lifting maps it onto the real surface.
            return LiftUVBrep(resultBrep, surface, maxTol);
        }

        /// <summary>
        /// Strategy chosen by AnalyzeBrep and consumed by ApproximateBrep and
        /// ProjectOntoSurfaceImpl.
        /// </summary>
        struct ProjectionInfo
        {
            /// <summary>
            /// When true, an IwBrep is converted to a polygonal brep before projection.
            /// </summary>
            public bool NeedApproximation;
            /// <summary>
            /// When true, side projection of connected facing faces is tried before the per-face
            /// general projection.
            /// </summary>
            public bool TrySideProjection;

            public ProjectionInfo(bool needApproximation, bool trySideProjection)
            {
                NeedApproximation = needApproximation;
                TrySideProjection = trySideProjection;
            }
        }

        /// <summary>
        /// Merges redundant topology after projection so that later unions work on fewer edges.
        /// Regular breps lose extra topological edges and vertices; polygonal breps lose vertices
        /// between colinear edges.
        /// </summary>
        private static void Simplify(Brep brep)
        {
            if (brep.IsEmpty())
                return;
            if (brep.Is<IwBrep>())
                brep.Get<IwBrep>().RemoveTopologicalEdgesAndVertices();
            else if (brep.Is<IwPolyBrep>())
                brep.Get<IwPolyBrep>().RemoveVerticesBetweenColinearEdges();
        }
        
        /// <summary>
        /// Unites the breps in 2D and returns null instead of an empty brep. An empty list gives
        /// null, and a single brep is returned unchanged without any boolean operation.
        /// </summary>
        private static Brep? Union2d(List<Brep> breps, double tol)
        {
            if (breps.Count == 0)
                return null;
            if (breps.Count == 1)
                return breps[0];

            // The intersection-graph union in Shell mode is tried first; a null result means it
            // failed, so the native pairwise union is used next.
            var unionResult = IGBooleanExtension.UnionBreps(breps, IGBooleanMode.Shell, tol);
            if (unionResult != null)
                return unionResult;

            var resultBrep = breps[0];

            try
            {
                // The fallback unites the breps one after the other, starting from the first.
                foreach (var brep in breps.Skip(1))
                    resultBrep = BooleanOperations.DoNativeBoolean(resultBrep, brep, IwBooleanOperationType.Union, tol);
            }
            catch
            {
                // Any exception from a native union abandons the whole fallback. Callers then
                // treat the union as failed, for example returning an empty result or falling back
                // to the general projection.
                return null;
            }

            return resultBrep;
        }

        /// <summary>
        /// Decides per brep whether polygonal approximation is needed and whether side projection
        /// is worth trying. Empty and polygonal breps get (false, true). A brep made only of planar
        /// faces also keeps (false, true) for any target surface.
        /// </summary>
        private static ProjectionInfo AnalyzeBrep(Brep brep, IwSurface surface)
        {
            // A polygonal brep is already approximated, so only side projection remains to decide.
            if (brep.IsEmpty() || brep.Is<IwPolyBrep>())
                return new ProjectionInfo(false, true);
            
            var iw = brep.Get<IwBrep>();
            var plane = surface as IwPlane;
            bool needApproximation = false;
            bool trySideProjection = true;
            
            foreach (var face in iw.EnumerateFaces())
            {
                if (needApproximation && !trySideProjection)
                    return new ProjectionInfo(needApproximation, trySideProjection);
                var faceSurface = face.Surface;
                // Planar faces project the same way whatever the target is, so they never change
                // the decision.
                if (faceSurface is IwPlane)
                    continue;
                if (plane != null)
                {
                    // A curved face whose sampled normals all lie on one side of the target plane
                    // normal, or lie along it, still lets side projection work.
                    if (OneSided(face, plane.Normal))
                        continue;
                    // A curved face that faces both ways across the plane would overlap itself in
                    // projection, so side projection is disabled.
                    trySideProjection = false;
                
                    // Spheres and cones are projected without approximation even though they are
                    // two-sided.
                    if (faceSurface is IwSphere || faceSurface is IwCone)
                        continue;
                
                    // Any other two-sided curved face needs approximation, and nothing later can
                    // change the result, so the scan stops here. Example: a cylinder lying across
                    // the plane gives (true, false).
                    needApproximation = true;
                    return new ProjectionInfo(needApproximation, trySideProjection);
                }
                
                // With a non-planar target, the first curved face forces approximation and
                // disables side projection.
                return new ProjectionInfo(true, false);
            }

            // Reached when every face was planar or passed the checks above.
            return new ProjectionInfo(needApproximation, trySideProjection);
        }

        /// <summary>
        /// Modifies the brep in place, keeping only each face's outer boundary.
        /// </summary>
        private static void RemoveInnerLoops(Brep brep)
        {
            if (brep.IsEmpty())
                return;
            if (brep.Is<IwBrep>())
            {
                // Loops are collected with ToList before removal so the face's loop collection is
                // not changed while it is being enumerated.
                foreach (var face in brep.Get<IwBrep>().EnumerateFaces())
                foreach (var loop in face.EnumerateLoops().Where(loop => !loop.IsOuterLoop()).ToList())
                    face.RemoveLoop(loop);
            }
            else if (brep.Is<IwPolyBrep>())
            {
                var brepImpl = brep.Get<IwPolyBrep>();
                foreach (var face in brepImpl.EnumerateFaces())
                foreach (var loop in face.EnumerateLoops().Where(loop => loop.Orientation == IwOrientationType.OppositeOrientation).ToList())
                    brepImpl.DeletePolyLoop(loop);
            }
        }

        /// <summary>
        /// Side projection returns null when it cannot handle the brep. In that case every face is
        /// projected separately, and the closed flag lets back faces be skipped.
        /// </summary>
        private static Brep ProjectOntoSurfaceImpl(Brep brep, IwSurface surface, bool onlyOuter, ProjectionInfo info)
        {
            if (info.TrySideProjection)
            {
                var result = SideProject(brep, surface, onlyOuter);
                if (result != null)
                    return result.Value;
            }
            // Works on the possibly approximated brep, using its own tolerance.
            return ProjectOntoSurfaceGeneral(brep.EnumerateFaces(), surface, brep.IsClosed(), onlyOuter, brep.GetTolerance());
        }

        /// <summary>
        /// Projects all faces that face the surface as connected groups, using only the boundary of
        /// each group. It returns null when no faces face the surface, when a union fails, or when
        /// two selected faces share an edge that is not on the outer loop of both.
        /// </summary>
        private static Brep? SideProject(Brep brep, IwSurface surface, bool onlyOuter)
        {
            // The polygonal component path takes a plane, so for curved targets a polygonal brep
            // is first turned into a regular one.
            if (!(surface is IwPlane) && brep.Is<IwPolyBrep>())
                brep = brep.GetRegularBrep();
            // Only faces with FaceSide exactly 1 are kept; faces that face away, are edge-on or
            // are mixed (null) are left out.
            HashSet<Face> facesToGo = new HashSet<Face>();
            foreach (var face in brep.EnumerateFaces())
            {
                var side = FaceSide(face, surface);
                if (side is 1)
                    facesToGo.Add(face);
            }

            //  Check - no components with internally connected faces
            foreach (var face in facesToGo)
            foreach (var (connectedFace, edge) in face.EnumerateAdjacentFacesWithEdges())
            {
                // Only edges shared by two selected faces matter; edges into unselected faces form
                // the group's boundary.
                if (!facesToGo.Contains(connectedFace)) 
                    continue;
                if (!IsOuterEdge(edge, connectedFace) || !IsOuterEdge(edge, face))
                    return null;
            }
            
            // Groups the selected faces into connected components by shared edges. Each component
            // is projected as a single region, so its internal edges vanish.
            Graph<Face, List<Edge>> facesGraph = GraphUtilities.CreateFromFaces(facesToGo, true, true);
            var breps = new List<Brep>();
            foreach (var x in facesGraph.GetConnectivityComponentsVertices())
            {
                var brepFaces = x.Select(vertex => vertex.Attribute);
                // The component's face type decides the path: regular faces are dropped curve by
                // curve, polygonal faces go to ProjectPolyComponent with the target plane.
                Brep projected = brep.Is<IwBrep>() 
                    ? ProjectComponent(brepFaces.ToList(), surface, onlyOuter, brep.GetTolerance()) 
                    : ProjectPolyComponent(brepFaces.ToList(), surface as IwPlane, onlyOuter);
                Simplify(projected);
                breps.Add(projected);
            }
            
            // An empty union here returns null, so the caller falls back to the general
            // projection.
            var resultBrep = Union2d(breps, brep.GetTolerance());
            if (resultBrep == null)
                return null;
                        
            Brep result = resultBrep.Value;
            if (onlyOuter)
                RemoveInnerLoops(result);
            return result;
        }

        /// <summary>
        /// Tells whether the edge lies on the outer boundary of the face, using the first co-edge
        /// of the edge on that face. A brep edge use checks its loop directly, and a poly edge
        /// checks for same-orientation loops. Any other co-edge kind counts as outer.
        /// </summary>
        private static bool IsOuterEdge(Edge edge, Face face)
        {
            var coEdge = edge.GetCoEdges(face).FirstOrDefault();
            if (coEdge.Get() is IwEdgeuse brepEdgeuse)
                return brepEdgeuse.Loopuse.Loop.IsOuterLoop();
            return !(coEdge.Get() is IwPolyEdge polyEdge) ||
                   polyEdge.PolyLoop.Orientation == IwOrientationType.SameOrientation;
        }

        /// <summary>
        /// Builds one flat UV face from the boundary loops walked by EdgeIterator over the
        /// component's faces. The loop with the largest sampled x coordinate becomes the outer
        /// loop, and all other loops become holes unless onlyOuter drops them.
        /// </summary>
        private static Brep ProjectComponent(List<Face> faces, IwSurface surface, bool onlyOuter, double tol)
        {
            // The iterator must be started on the face set before NbLoops and SwitchToLoop can be
            // used.
            var loopIterator = new EdgeIterator();
            loopIterator.Start(faces);
            LoopInfo? outerLoop = null;
            double maxXValue = double.MinValue;
            var innerLoops = new List<LoopInfo>();
 
            // Example: loops reaching x = 5, 8 and 3 give 5 as outer first, then 8 replaces it and
            // 5 becomes inner, then 3 is inner. Ties keep the earlier loop, because the comparison
            // is strict.
            for (int i = 0; i < loopIterator.NbLoops; i++)
            {
                double maxCurvePointX = double.MinValue;
                loopIterator.SwitchToLoop(i);
                var curves = new List<IwCurve>();
                foreach (var coEdge in loopIterator.EnumerateLoopCoEdges())
                {
                    // Each edge curve is trimmed to the edge's interval and reversed for opposite
                    // co-edges, so consecutive curves in the loop run head to tail.
                    var curve = coEdge.Edge.GetEdgeCurve().MakeTrimmedCopy(coEdge.Edge.Interval);
                    if (coEdge.Orientation == IwOrientationType.OppositeOrientation)
                        curve.ReverseParameterization();
                    curves.Add(curve);
                    List<IwVector3d> points = new List<IwVector3d>();
                    // Ten sample points per curve give the approximate largest x of the curve,
                    // which is used only to rank loops.
                    curve.GetSamplePoints(10, points);
                    var maxPoint = points.Aggregate((agg, next) => (agg.x > next.x) ? agg : next);
                    maxCurvePointX = Math.Max(maxCurvePointX, maxPoint.x);
                }

                var loopInfo = DropLoop(curves, surface, tol);
                if (maxCurvePointX > maxXValue)
                {
                    if (outerLoop.HasValue)
                        innerLoops.Add(outerLoop.Value);
                    outerLoop = loopInfo;
                    maxXValue = maxCurvePointX;
                }
                else
                {
                    innerLoops.Add(loopInfo);
                }
            }

            // No loops, or an outer loop whose curves all failed to drop, yields an empty brep
            // instead of an invalid face.
            if (outerLoop == null || outerLoop.Value.EdgeUses.Count == 0)
                return Brep.Empty();
            if (onlyOuter)
                innerLoops.Clear();

            // An XY plane whose parameter domain equals the target's UV domain, so the dropped UV
            // curves can serve as edges of an ordinary planar face.
            var plane = new IwPlane(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY,
                new IwVector2d(1, 1),
                surface.NaturalUVDomain);

            FaceInfo face = new FaceInfo(IwOrientationType.SameOrientation, plane, outerLoop.Value, innerLoops);
            return ExternalToBrepTranslation.TranslateGivenTolNoCleanup(new ShellInfo(new List<FaceInfo>{face}), tol);
        }

        /// <summary>
        /// Makes the outer point loop counter-clockwise about +z and the inner loops clockwise,
        /// reversing lists in place. It returns false as soon as any loop has no computable normal;
        /// the outer loop may already have been reversed by then.
        /// </summary>
        private static bool ReverseLoopsIfNeeded(List<IwVector3d> outerLoop, List<List<IwVector3d>> innerLoops)
        {
            
            var outerNormal = Misc.PlaneNormalFromPointLoop(outerLoop);
            if (outerNormal == null) return false;
            // A normal z clearly below zero (beyond 1e-10) means clockwise, so the outer loop is
            // flipped.
            if (DoubleCompare.Less(outerNormal.Value.z, 0, 1e-10))
                outerLoop.Reverse();
            
            foreach (var loop in innerLoops)
            {
                outerNormal = Misc.PlaneNormalFromPointLoop(loop);
                if (outerNormal == null) return false;
                // An inner loop with positive normal z is counter-clockwise and is flipped so that
                // it runs opposite to the outer loop.
                if (DoubleCompare.Greater(outerNormal.Value.z, 0, 1e-10))
                    loop.Reverse();
            }

            return true;
        }

        /// <summary>
        /// Returns true only for a closed brep projected onto a plane.
        /// </summary>
        private static bool CanUseSideProjection(Brep brep, IwSurface surface)
        {
            if (!(surface is IwPlane))
                return false;
            return brep.IsClosed();
        }
        
        /// <summary>
        /// Projects each face separately into UV space and unites the results. A failed or empty
        /// union gives an empty brep instead of null.
        /// </summary>
        private static Brep ProjectOntoSurfaceGeneral(IEnumerable<Face> faces, IwSurface surface, bool fromClosedBrep, bool onlyOuter, double tol)
        {
            var uvBreps = new List<Brep>();
            foreach (var face0 in faces)
            {
                foreach (var face in SplitFaceIfNeeded(face0, surface, tol))
                {
                    var uvBrep = GetUVProjection(face, surface, tol, fromClosedBrep, onlyOuter);
                    Simplify(uvBrep);
                    uvBreps.Add(uvBrep);
                }
            }
            // Faces that were skipped, such as edge-on faces or back faces of closed breps, come
            // back empty and are filtered out before the union.
            var unitedUv = Union2d(uvBreps.Where(brep => !brep.IsEmpty()).ToList(), tol);
            
            return unitedUv ?? Brep.Empty();
        }

        /// <summary>
        /// Approximation only applies to a non-empty regular brep whose analysis asked for it.
        /// </summary>
        private static Brep ApproximateBrep(Brep brep, IwSurface surface, ProjectionInfo info)
        {
            if (!info.NeedApproximation || brep.Is<IwPolyBrep>() || brep.IsEmpty()) 
                return brep;
            // A failed conversion (null) turns into an empty brep, so the caller then projects
            // nothing for this input.
            var polyBrep = brep.Get<IwBrep>().ConvertToPolyBrep(0, 15, 0, 0, out bool _);
            return polyBrep ?? Brep.Empty();
        }
        
        /// <summary>
        /// Tells whether all sampled normals of the face lie on one side of the given direction.
        /// Extrusions and cones whose axis lies along the direction, and surfaces of revolution
        /// that pass their own check, return true at once; otherwise sampling decides.
        /// </summary>
        private static bool OneSided(IwFace face, in IwVector3d normal)
        {
            // An extrusion along the projection direction projects onto its profile curve, so it
            // is accepted without sampling.
            if (face.Surface is IwSurfOfExtrusion extrusion)
            {
                if (extrusion.Position.ZAxis.IsBiparallel(normal, 1e-5))
                    return true;
            }
            else if (face.Surface is IwSurfOfRevolution revolution)
            {
                if (OneSided(revolution, normal))
                    return true;
            }
            else if (face.Surface is IwCone cone)
            {
                if (cone.Position.ZAxis.IsBiparallel(normal, 1e-5))
                    return true;
            }
            // Samples a 5 by 5 grid at fractions 0, 0.2, 0.4, 0.6 and 0.8 of the face's UV domain;
            // the far edges at 1.0 are not sampled. Perpendicular normals (side 0) are ignored,
            // and the first non-zero side must hold for every other sample.
            int side = 0;
            for (int u = 0; u < 5; u++)
            {
                for (int v = 0; v < 5; v++)
                {
                    var uv = face.m_vUVDomain.Evaluate(u / 5.0, v / 5.0);
                    var faceNormal = face.Surface.EvaluateNormal(uv, true, true);
                    var s = Side(normal, faceNormal);
                    if (s == 0)
                        continue;
                    if (side == 0)
                        side = s;
                    else if (side != s)
                        return false;
                }
            }
            return true;
        }
        
                
        /// <summary>
        /// Returns true only if the revolution axis lies along the direction and 11 normals, taken
        /// at fractions 0 to 1 of the second parameter with the first parameter at the domain's low
        /// end, never change side.
        /// </summary>
        private static bool OneSided(IwSurfOfRevolution revolution, in IwVector3d normal)
        {
            if (!revolution.Position.ZAxis.IsBiparallel(normal, 1e-5))
                return false;
            int side = 0;
            IwExtent2d uv = revolution.NaturalUVDomain;
            for (int u = 0; u <= 10; u++)
            {
                var uvP = uv.Evaluate(0, u / 10.0);
                var faceNormal = revolution.EvaluateNormal(uvP, true, true);
                var s = Side(normal, faceNormal);
                if (s == 0)
                    continue;
                if (side == 0)
                    side = s;
                else if (side != s)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a UV-space brep back onto the surface. A polygonal brep on a plane target keeps its
        /// polygonal form by mapping vertices; all other cases lift every loop curve and build a
        /// regular brep.
        /// </summary>
        private static Brep LiftUVBrep(Brep brep, IwSurface surface, double tol)
        {
            if (brep.Is<IwBrep>() || surface is not IwPlane plane)
            {
                var faceInfos = brep.EnumerateFaces()
                    .Select(face => LiftUVFace(face, surface, tol)).ToList();
                return ExternalToBrepTranslation.TranslateGivenTolNoCleanup(new ShellInfo(faceInfos), tol);
            }

            var polyFaceInfos = brep.Get<IwPolyBrep>().EnumerateFaces().Select(face => LiftUVPolyFace(face, plane))
                .ToList();
            return ExternalToPolyBrepTranslation.TranslateGivenTolNoCleanup(polyFaceInfos, tol);
        }
        
        /// <summary>
        /// For loops made of line edges, the start points of the edges are the polygon vertices in
        /// loop order.
        /// </summary>
        internal static List<IwVector3d> GetLoopStartPoints(LoopInfo loopInfo)
        {
            return new List<IwVector3d>(loopInfo.EdgeUses.Select(eu => eu.Edge.Curve.StartPoint));
        }
        
        /// <summary>
        /// Lifts the outer and inner loops of one UV face and puts them on a copy of the target
        /// surface, so that each resulting face gets its own surface object.
        /// </summary>
        private static FaceInfo LiftUVFace(Face face, IwSurface surface, double tol)
        {
            var (outerLoop, innerLoops) = face.GetLoopCurves();
            
            var outerLoopInfo = LiftUVLoop(outerLoop, surface, tol);
            var innerLoopsInfo = innerLoops.Select(loop => LiftUVLoop(loop, surface, tol)).ToList();
            surface.Copy(out IwSurface newSurface);
            var faceInfo = new FaceInfo(IwOrientationType.SameOrientation, newSurface, outerLoopInfo, innerLoopsInfo);
            
            return faceInfo;
        }

        /// <summary>
        /// Yields the face itself as the only element, so the general projection handles it as a
        /// single piece.
        /// </summary>
        private static IEnumerable<Face> SplitFaceIfNeeded(Face face, IwSurface surface, double tol)
        {
            yield return face;
        }

        /// <summary>
        /// Projects one face into UV space. Edge-on faces give an empty brep, and so do back faces
        /// of closed breps, because their front faces already cover the same region.
        /// </summary>
        private static Brep GetUVProjection(Face face, IwSurface surface, double tol, bool fromClosedBrep, bool onlyOuter)
        {
            var sideOpt= FaceSide(face, surface);
            if (sideOpt == null)
            {
                //  NOT EXPECTED
                IwAssert.Fails("Incorrect face side");
                return Brep.Empty();
            }
            var side = sideOpt.Value;
            // A side of 0 means the face is seen edge-on, so its projection has no area.
            if (side == 0)
                return Brep.Empty();
            if (fromClosedBrep && side == -1)
                return Brep.Empty();
            var (outerLoop, innerLoops) = face.GetLoopCurves();
            if (onlyOuter)
                innerLoops.Clear();
            // A face turned away from the surface would project with reversed winding. Reversing
            // every curve and the order of the curves makes its loops wind the same way as
            // front-facing faces.
            if (side == -1)
            {
                ReverseParametrization(outerLoop);
                outerLoop.Reverse();
                foreach (var loop in innerLoops)
                {
                    ReverseParametrization(loop);
                    loop.Reverse();
                }
            }

            var outerLoopInfo = DropLoop(outerLoop, surface, tol);
            if (outerLoopInfo.EdgeUses.Count == 0)
                return Brep.Empty();
            var innerLoopsInfo = innerLoops.Select(loop => DropLoop(loop, surface, tol)).ToList();
            var plane = new IwPlane(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY,
                new IwVector2d(1, 1),
                surface.NaturalUVDomain);
            var faceInfo = new FaceInfo(IwOrientationType.SameOrientation, plane, outerLoopInfo, innerLoopsInfo);
            var shellInfo = new ShellInfo(new List<FaceInfo> {faceInfo});
            // A flat face bounded only by lines becomes a polygonal brep marked as 2D; anything
            // else is translated as a regular brep.
            var polys = TryConvertToPoly(shellInfo);
            if (polys != null)
            {
                var brep = ExternalToPolyBrepTranslation.Translate(polys);
                brep.Is2DPolyBrep = true;
                return brep;
            }
            
            return ExternalToBrepTranslation.TranslateGivenTolNoCleanup(shellInfo, tol);
        }
        
        /// <summary>
        /// Returns polygon vertex lists only if every face is planar and every edge of every loop
        /// is a line; otherwise it returns null.
        /// </summary>
        private static List<PolyFaceInfo>? TryConvertToPoly(ShellInfo info)
        {
            if (!info.Faces.All(faceInfo =>
            {
                if (faceInfo.Surface is IwPlane && 
                    faceInfo.OuterLoop.EdgeUses.All(edgeUse => edgeUse.Edge.Curve is IwLine) &&
                        faceInfo.InnerLoops.All(loop =>
                            loop.EdgeUses.All(edgeUse => edgeUse.Edge.Curve is IwLine)))
                {
                    return true;
                }

                return false;

            }))
                return null;
            return info.Faces.Select(faceInfo =>
                new PolyFaceInfo(GetLoopStartPoints(faceInfo.OuterLoop),
                    faceInfo.InnerLoops.Select(loop => GetLoopStartPoints(loop)).ToList(), null)).ToList();
        }

        /// <summary>
        /// Drops each loop curve into the surface's UV space and wraps the results as
        /// same-orientation edge uses. A curve that cannot be dropped is left out of the loop.
        /// </summary>
        private static LoopInfo DropLoop(IEnumerable<IwCurve> loopCurves, IwSurface surface, double tol)
        {
            // The 3D tolerance is turned into a UV tolerance at the middle of the domain. That
            // single value is used to recognise analytic shapes in every dropped curve.
            var tolInUV = surface.GetUVToleranceAtPoint(surface.NaturalUVDomain.Mid, tol);
            var proCurves = new List<EdgeUseInfo>();
            
            foreach (var curve in loopCurves)
            {
                surface.DropCurve(curve, tol,out IwCurve? projected);
                if (projected == null)
                    continue;
                projected = CurveIdentification.ConvertToAnalyticCurve(projected, tolInUV) ?? projected;
                // The UV curve is marked as three-dimensional so it can be used as an edge curve
                // of the flat XY face that callers build.
                projected.Dimension = 3;
                var edgeInfo = new EdgeInfo(IwOrientationType.SameOrientation, projected, projected.StartPoint, projected.EndPoint);
                proCurves.Add(new EdgeUseInfo(IwOrientationType.SameOrientation, edgeInfo));
            }
            
            return new LoopInfo(proCurves);
        }
        /// <summary>
        /// The inverse of DropLoop: lifts UV curves onto the surface, with analytic recognition
        /// using the 3D tolerance directly.
        /// </summary>
        private static LoopInfo LiftUVLoop(IEnumerable<IwCurve> loopCurves, IwSurface surface, double tol)
        {
            var proCurves = new List<EdgeUseInfo>();
            foreach (var curve in loopCurves)
            {
                surface.LiftCurve(curve, tol, out _, out IwCurve? projected);
                if (projected == null)
                    continue;
                projected = CurveIdentification.ConvertToAnalyticCurve(projected, tol) ?? projected;
                var edgeInfo = new EdgeInfo(IwOrientationType.SameOrientation, projected, projected.StartPoint, projected.EndPoint);
                proCurves.Add(new EdgeUseInfo(IwOrientationType.SameOrientation, edgeInfo));
            }
            
            return new LoopInfo(proCurves);
        }

        /// <summary>
        /// The polygonal lift for plane targets: the loop that is the face's outer loop becomes the
        /// outer list, and every other loop becomes an inner list.
        /// </summary>
        private static PolyFaceInfo LiftUVPolyFace(IwPolyFace polyFace, IwPlane plane)
        {
            List<IwVector3d>? outer = null;
            var innerLoops = new List<List<IwVector3d>>();
            foreach (var loop in polyFace.EnumerateLoops())
            {
                if (loop == polyFace.OuterLoop)
                    outer = LiftUVPolyLoop(loop, plane);
                else
                    innerLoops.Add(LiftUVPolyLoop(loop, plane));
            }

            return new PolyFaceInfo(outer, innerLoops, null);
        }
        
        private static List<IwVector3d> LiftUVPolyLoop(IwPolyLoop polyLoop, IwPlane plane)
        {
            var points = new List<IwVector3d>();
            foreach (var vertex in polyLoop.EnumerateVertices())
            {
                // The vertex x and y are UV parameters of the target plane; EvaluatePoint turns
                // them into the 3D point.
                points.Add(plane.EvaluatePoint(new IwVector2d(vertex.Point.x, vertex.Point.y)));
                
            }
            return points;
        }
        
        /// <summary>
        /// Reverses each curve in place; the caller reverses the list order separately.
        /// </summary>
        private static void ReverseParametrization(List<IwCurve> loop)
        {
            foreach (var curve in loop)
                curve.ReverseParameterization();
        }

        /// <summary>
        /// Returns 1 when the face's outward normal agrees with the surface normal, -1 when it
        /// opposes it, and 0 when every checked point is edge-on. It returns null for a null face,
        /// a failed point projection, or points that disagree.
        /// </summary>
        private static int? FaceSide(Face face, IwSurface surface)
        {
            if (face.IsNull())
                return null;
            int? size = null;
            
            var faceSurface = face.GetSurface();
            // True when the surface normal points inward; every computed side is then negated so
            // the result refers to the face's outward direction.
            var normalOutward = !face.SurfaceNormalIsOutward();
            // Two planes need only one normal comparison. Example: a face normal of (0,0,1) on an
            // inward-pointing surface against a target normal of (0,0,1) gives 1, then -1.
            if (faceSurface is IwPlane plane && surface is IwPlane planeSurface)
            {
                var side = Side(plane.Normal, planeSurface.Normal);
                if (normalOutward)
                    side = (-side);
                return side;
            }
            
            // The face's vertices plus its domain midpoint are checked; points with side 0 are
            // skipped and do not break agreement.
            foreach (var point in pointsToCheck(face))
            {
                var pointSide = PointSide(point, faceSurface, surface);
                if (pointSide == null)
                    return null;
                if (pointSide.Value == 0)
                    continue;
                if (normalOutward)
                    pointSide = -pointSide.Value;
                if (size == null)
                    size = pointSide;
                else if (size.Value != pointSide)
                    return null;
            }

            // If no checked point gave a non-zero side, the face counts as edge-on (0).
            return size ?? 0;
        }
        
        private static List<IwVector3d> pointsToCheck(Face face)
        {
            var faceSurface = face.GetSurface();
            var points = face.EnumerateVertices()
                .Select(vertex => vertex.GetPoint()).ToList();
            // The midpoint covers faces whose vertices alone all sit edge-on or give no clear
            // side.
            var midSurfaceEval = faceSurface.EvaluatePoint(face.GetFaceDomain().Mid);
            points.Add(midSurfaceEval);
            return points;
        }
        
        /// <summary>
        /// Returns the sign of the dot product of the two normals, or 0 when it is within
        /// _angleTolRad of zero. Example: a dot of 0.005 gives 0, and a dot of -0.3 gives -1.
        /// </summary>
        private static int Side(in IwVector3d faceNormal, in IwVector3d surfaceNormal)
        {
            var dot = faceNormal.Dot(in surfaceNormal);
            if (DoubleCompare.Zero(dot, _angleTolRad))
                return 0;
            return dot > 0 ? 1 : -1;
        }

        /// <summary>
        /// Compares the face normal and the target normal at the same 3D point, found by projecting
        /// the point into both UV domains. Planes use direct projection; other surfaces use
        /// DropPoint, and a failed drop gives null.
        /// </summary>
        private static int? PointSide(IwVector3d point, IwSurface faceSurface, IwSurface surface)
        {
            IwVector2d closestPointUV;
            if (surface is IwPlane plane)
            {
                plane.ProjectPointToUVDomain(point, out closestPointUV);
            }
            else if (!surface.DropPoint(point, out closestPointUV))
            {
                return null;
            }
            IwVector2d fPointUV;
            if (faceSurface is IwPlane fPlane)
            {
                fPlane.ProjectPointToUVDomain(point, out fPointUV);
            }
            else if (!faceSurface.DropPoint(point, out fPointUV))
            {
                return null;
            }

            // Both normals come from the parameters found above, so they describe the two surfaces
            // near the same spatial point.
            faceSurface.EvaluateNormal(fPointUV, true, true, out IwVector3d normalFace);
            surface.EvaluateNormal(closestPointUV, true, true, out IwVector3d normalClosest);

            return Side(normalFace, normalClosest);
        }
    }
}
