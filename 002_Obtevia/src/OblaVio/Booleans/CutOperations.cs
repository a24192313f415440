using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Telemetry;
using Obtevia.Utils;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;

// ReSharper disable once CheckNamespace
namespace OblaVio.Booleans
{
    /// <summary>
    /// Class containing helper methods for easier cutting of breps (e.g. by planes or other breps).
    /// </summary>
    /// <remarks>
    /// The suffix for variables / methods
    /// - IG : implemented with IntersectionGraphAPI
    /// - Boolean : implemented by using boolean operations of the solidsharp sdk
    /// </remarks>
    public static partial class CutOperations
    {
        /// <summary>
        /// Cut the brep between the specified plane and return a copy of it and the surface information for each side.
        /// If plane doesn't cut the brep, the original brep will be returned within the positive normal side.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut parts and the different side or empty list if cut failed or no intersection. The case that brep is completely inside the solid, the input brep will be returned in the negative normal side.</returns>
        /// <exception cref="InvalidOperationException">The object of the brep is not a solid.</exception>
        public static List<(Brep brep, SurfaceSide side)> SliceByPlane(this Brep brep, Teltazo.SolidsSharp.Core.IwVector3d pointOnPlane, Teltazo.SolidsSharp.Core.IwVector3d planeNormal, double? tol = default)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) + "." + nameof(SliceByPlane) + "()");

            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    // Each part is wrapped in a new Brep, so the caller gets wrapper objects and
                    // no raw kernel types.
                    return SliceByPlane(iwBrep, pointOnPlane, planeNormal, tol).Select(p => (brep: new Brep(p.brep), p.side)).ToList();
                case IwPolyBrep iwPolyBrep:
                    return SliceByPlane(iwPolyBrep, pointOnPlane, planeNormal, tol).Select(p => (brep: new Brep(p.brep), p.side)).ToList();
                default:
                    // Any other kind of object gives an empty list instead of an exception.
                    return new List<(Brep brep, SurfaceSide side)>();
            }
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the negative normal side of it.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side and the return will be null.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut part, if cut failed, null will be returned. The case that brep is completely inside the solid, the input brep will be returned.</returns>
        /// <exception cref="InvalidOperationException">The object of the brep is not a solid.</exception>

        public static Brep? CutByPlane(this Brep brep, Teltazo.SolidsSharp.Core.IwVector3d pointOnPlane, Teltazo.SolidsSharp.Core.IwVector3d planeNormal, double? tol = default)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) + "." + nameof(CutByPlane)+"()");
            
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return CutByPlane(iwBrep, pointOnPlane, planeNormal, tol);
                case IwPolyBrep polyBrep:
                    return CutByPlane(polyBrep, pointOnPlane, planeNormal, tol);
                default:
                    // Any other kind of object gives an empty brep rather than null.
                    return Brep.Empty();
            }
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the positive normal side of it.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side and the return will be null.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <returns>The cut part, if cut failed, null will be returned. The case that brep is completely inside the solid, the input brep will be returned.</returns>
        /// <exception cref="InvalidOperationException">The object of the brep is not a solid.</exception>
        public static Brep? IntersectWithPlane(this Brep brep, Teltazo.SolidsSharp.Core.IwVector3d pointOnPlane, Teltazo.SolidsSharp.Core.IwVector3d planeNormal)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) +"."+ nameof(IntersectWithPlane) + "()");
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return IntersectWithPlane(iwBrep, pointOnPlane, planeNormal);
                case IwPolyBrep polyBrep:
                    return IntersectWithPlane(polyBrep, pointOnPlane, planeNormal);
                default:
                    return Brep.Empty();
            }
        }

        /// <summary>
        /// Cut the brep into parts with respect to the given surface.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surface">The surface.</param>
        /// <returns>Related parts of sliced brep.</returns>
        public static List<(Brep brep, SurfaceSide side)> SliceBySurface(this Brep brep, IwSurface surface)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) + "." + nameof(SliceBySurface) + "()");

            // IwBrep inputs use the exact slicer directly; a polybrep is sliced natively only by a
            // plane and is otherwise converted to a brep first.
            if (brep.Is<IwBrep>())
                return brep.Get<IwBrep>().SliceBySurface(surface, default).Select(p => (new Brep(p.brep), p.side)).ToList();

            if (surface is IwPlane plane)
                return brep.Get<IwPolyBrep>().SliceByPlane(plane.Position.Origin, plane.Position.ZAxis, default).Select(p => (new Brep(p.brep), p.side)).ToList();

            return brep.GetRegularBrep().SliceBySurface(surface, default).Select(p => (new Brep(p.brep), p.side)).ToList();
        }

        /// <summary>
        /// Cut the brep into parts with respect to the given surfaces.
        /// </summary>
        /// <remarks>
        /// The surfaces should be ordered!
        /// </remarks>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surfaces">The surfaces.</param>
        /// <param name="tol">The cutting tolerance.</param>
        /// <returns>Related parts of sliced brep.</returns>
        public static List<Brep> SliceBySurfaces(this Brep brep, IEnumerable<IwSurface> surfaces, double? tol = default)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) + "." + nameof(SliceBySurfaces) + "()");

            if (brep.Is<IwBrep>()) 
                return brep.Get<IwBrep>().SliceBySurfaces(surfaces, tol).Select(p => new Brep(p)).ToList();

            // The native polybrep path handles only planes, so a single non-planar surface sends
            // the whole input through brep conversion.
            if (surfaces.All(s=> s is IwPlane)) 
                return brep.Get<IwPolyBrep>().SliceByPlanes(surfaces.Select(s=> (IwPlane)s).ToList(), tol).Select(p => new Brep(p)).ToList();

            return brep.GetRegularBrep().SliceBySurfaces(surfaces, tol).Select(p => new Brep(p)).ToList();
        }

        /// <summary>
        /// Intersects the brep with the surface.
        /// </summary>
        /// <param name="brep">The brep.</param>
        /// <param name="surface">The surface.</param>
        public static Brep? IntersectWithSurface(this Brep brep, IwSurface surface)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsExtensions, nameof(CutOperations) + "." + nameof(IntersectWithSurface) + "()");

            if (brep.Is<IwBrep>()) return brep.Get<IwBrep>().IntersectWithSurface(surface);

            var polyBrep = brep.Get<IwPolyBrep>();
            // A plane uses the point and Z axis of its frame as the point on the plane and the
            // normal.
            if (surface is IwPlane plane) return polyBrep.IntersectWithPlane(plane.Position.Origin, plane.Position.ZAxis);

            return polyBrep.TranslateToBrep().IntersectWithSurface(surface);
        }

        #region public iw operations

        /// <summary>
        /// Cut the brep between the specified plane and return a copy of it and the surface information for each side.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut parts and the different side or empty list if cut failed.</returns>
        public static List<(IwBrep brep, SurfaceSide side)> SliceByPlane(this IwBrep brep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            return brep.SliceBySurface(brep.GetCutPlane(pointOnPlane, planeNormal), tol);
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the positive normal side of it.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut part.</returns>
        public static IwBrep? IntersectWithPlane(this IwBrep brep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            return brep.IntersectWithSurface(brep.GetCutPlane(pointOnPlane,planeNormal), tol);
        }

        /// <summary>
        /// Cut the brep between the specified plane and return a copy of it and the surface information for each side.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side.
        /// </summary>
        /// <param name="polyBrep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut parts and the different side or empty list if cut failed. The case that brep is completely inside the solid, the input brep will be returned in the negative normal side.</returns>
        public static List<(IwPolyBrep brep, SurfaceSide side)> SliceByPlane(this IwPolyBrep polyBrep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            var breps = new List<(IwPolyBrep brep, SurfaceSide side)>();

            try
            {
                var slicer = new PolyBrepSlicer(polyBrep, tol);
                slicer.Slice(pointOnPlane, planeNormal, PolyBrepSlicer.OperationType.Slice);
                var graph = slicer.Graph;

                // The fast result is one graph; parts below the plane are tagged NegativeNormal
                // and parts above it PositiveNormal.
                breps.AddRange(graph.DoQuery(new PolyBrepSlicingGraph.Query().Add(pointOnPlane, planeNormal, PositionRelativeToPlane.Below)).Select(b => (brep: b, side: SurfaceSide.NegativeNormal)));
                breps.AddRange(graph.DoQuery(new PolyBrepSlicingGraph.Query().Add(pointOnPlane, planeNormal, PositionRelativeToPlane.Above)).Select(b => (brep: b, side: SurfaceSide.PositiveNormal)));

                return breps;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message("Fast PolyBrep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            // Parts from a partial fast attempt are cleared so that they are not mixed with the
            // fallback results.
            breps.Clear();
            // Possibility to cut the whole polybrep, so be careful with use since brep can be null
            var negativeNormalSideCut = polyBrep.CutByPlane(pointOnPlane, planeNormal, tol);
            // Flipping the normal makes the same negative-side cut keep the other half, so the two
            // calls together give both sides.
            var positiveNormalSideCut = polyBrep.CutByPlane(pointOnPlane, -planeNormal, tol);

            if (negativeNormalSideCut != null)
                breps.Add((negativeNormalSideCut, SurfaceSide.NegativeNormal));

            if (positiveNormalSideCut != null)
                breps.Add((positiveNormalSideCut, SurfaceSide.PositiveNormal));

            return breps;
        }

        #region private functions
        /// <summary>
        /// Cuts the polybrep using planes and returns list of parts.
        /// </summary>
        /// <param name="polyBrep">The poly brep.</param>
        /// <param name="planes">The planes.</param>
        /// <param name="tol">The tol.</param>
        private static IList<IwPolyBrep> SliceByPlanes(this IwPolyBrep polyBrep, IEnumerable<IwPlane> planes, double? tol=default)
        {
            try
            {
                var slicer = new PolyBrepSlicer(polyBrep, tol);
                foreach (var plane in planes)
                    slicer.Slice(plane.Point, plane.Normal, PolyBrepSlicer.OperationType.Slice);

                var graph = slicer.Graph;
                // The graph count is only a starting capacity, because pieces may be split
                // further.
                var breps = new List<IwPolyBrep>(graph.Count);
                foreach (var piece in graph.EnumeratePieces())
                {
                    // A piece with more than one region, or more than one shell in its first
                    // region, holds separate solids and is broken up so that each list entry is
                    // one solid.
                    if (piece.RegionList.Count > 1 || piece.RegionList.ListHead.ShellList.Count > 1)
                        breps.AddRange(PolyTopologyAnalysis.BreakIntoSeparateSolids(piece));
                    else
                        breps.Add(piece);
                }

                return breps;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message("Fast PolyBrep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            // In the fallback, each plane doubles the candidate parts before empty sides are
            // dropped; for example, two planes give at most four parts from one solid.
            var breps2 = new List<IwPolyBrep> { polyBrep };
            foreach (var plane in planes)
            {
                var newBreps = new List<IwPolyBrep>();
                foreach (var b in breps2)
                {
                    var b1 = b.CutByPlane(plane.Point, plane.Normal, tol);
                    if (b1 != null)
                        newBreps.Add(b1);
                    var b2 = b.CutByPlane(plane.Point, -plane.Normal, tol);
                    if (b2 != null)
                        newBreps.Add(b2);
                }
                breps2 = newBreps;
            }

            return breps2;
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the negative normal side of it.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side and the return will be null.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut part, if cut failed, null will be returned. The case that brep is completely inside the solid, the input brep will be returned.</returns>
        public static IwBrep? CutByPlane(this IwBrep brep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            // A brep without a bounding box cannot be placed against the plane, so null is
            // returned.
            var bBox = brep.CalculateBoundingBox();
            if (bBox == null) return null;

            // When the box does not reach the plane, the whole brep lies on one side; it is
            // returned unchanged if that side is the negative one and null otherwise.
            if (!MathUtilities.Misc.IntersectsPlane(bBox.Value, pointOnPlane, planeNormal, tol ?? brep.Tolerance))
            {
                var negativeNormalSide = brep.GetSurfaceSide(brep.GetCutPlane(pointOnPlane, planeNormal));
                return negativeNormalSide == SurfaceSide.NegativeNormal ? brep : null;
            }

            var breps = brep.SliceByPlane(pointOnPlane, planeNormal, tol);
            // An empty slice result is treated as a failed cut.
            if (!breps.Any()) return null;

            var positiveNormalSide = new List<IwBrep>();
            foreach (var p in breps)
            {
                var pBrep = p.brep;
                if (p.side == SurfaceSide.NegativeNormal)
                    positiveNormalSide.Add(pBrep);
            }

            // Several negative-side pieces are unioned back into one brep; null means nothing lies
            // on the negative side.
            return positiveNormalSide.Count == 0 ? null : BooleanOperations.UnionBreps(positiveNormalSide);
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the negative normal side of it.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side and the return will be null.
        /// </summary>
        /// <param name="polyBrep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut part, if cut failed, null will be returned. The case that brep is completely inside the solid, the input brep will be returned.</returns>
        public static IwPolyBrep? CutByPlane(this IwPolyBrep polyBrep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            // Slicing fails for 2 heal breps with internal loop sharing the same coordinate.
            // Spikes don't create a solid volume.
            try
            {
                var slicer = new PolyBrepSlicer(polyBrep, tol);
                slicer.Slice(pointOnPlane, planeNormal, PolyBrepSlicer.OperationType.Cut);
                // A cut leaves at most one piece of interest; null is returned when the graph has
                // no piece.
                return slicer.Graph.GetPieces().FirstOrDefault();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message("Fast PolyBrep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            // The fallback works on a copy, so the boolean difference never changes the caller's
            // polybrep.
            var copy = new IwPolyBrep(polyBrep, true);
            var cutBox = GetCutBox(copy, pointOnPlane, planeNormal);
            // The box from GetCutBox is subtracted, so only the part outside the box is kept.
            return BooleanOperations.DoBoolean(copy, cutBox, IwPolyBooleanOperationType.Difference, tol);
        }

        /// <summary>
        /// Cut the brep between the specified plane and return the copy of the positive normal side of it.
        /// If the plane doesn't cut the brep, the original brep will be returned within the positive normal side and the return will be null.
        /// </summary>
        /// <param name="polyBrep">The brep to cut.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The cut part, if cut failed, null will be returned. The case that brep is completely inside the solid, the input brep will be returned.</returns>
        public static IwPolyBrep? IntersectWithPlane(this IwPolyBrep polyBrep, IwVector3d pointOnPlane, IwVector3d planeNormal, double? tol = default)
        {
            // Slicing fails for 2 heal breps with internal loop sharing the same coordinate.
            // Spikes don't create a solid volume.
            try
            {
                var slicer = new PolyBrepSlicer(polyBrep, tol);
                slicer.Slice(pointOnPlane, planeNormal, PolyBrepSlicer.OperationType.Intersect);
                return slicer.Graph.GetPieces().FirstOrDefault();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message("Fast PolyBrep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            var copy = new IwPolyBrep(polyBrep, true);
            var cutBox = GetCutBox(copy, pointOnPlane, planeNormal);
            var intersect = BooleanOperations.DoBoolean(copy, cutBox, IwPolyBooleanOperationType.Difference, tol);
            // An empty boolean result means no part lies on the kept side, so null is returned.
            if (intersect.IsEmpty()) return null;

            // Brep has to be remade from face, since it is impossible to remove a polyface from the polybrep
            var faces = intersect.GetPolyFaces().Where(f => IsPolyFaceOnPlane(f, pointOnPlane, planeNormal, tol ?? polyBrep.Tolerance));

            // The rebuilt polybrep takes its tolerance from the input.
            var outputBrep = new IwPolyBrep(polyBrep.Tolerance);
            outputBrep.CopyFacesFrom(intersect, faces);

            return outputBrep;
        }

        #endregion

        #region surface function

        /// <summary>
        /// Cut the brep into parts with respect to the given surface.
        /// </summary>
        /// <remarks>
        /// IG suffix indicates that the algorithm is based on IG APIs.
        /// </remarks>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>Related parts of sliced brep.</returns>
        public static List<(IwBrep brep, SurfaceSide side)> SliceBySurface(this IwBrep brep, IwSurface surface, double? tol = default)
        {
            try
            {
                //possibility to fail with assertion was too high, so for now try / catch (long term exception wrap?)
                return SliceBySurfaceIG(brep, surface, tol);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                //Fallback on old implementation
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message(@"Fast brep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            // The fallback works on a copy, so the input brep is never changed by the boolean.
            var breepIp0 = new IwBrep(brep);

            // With no surface there is nothing to cut, so the whole copy is returned with an
            // Unknown side.
            if (surface == null)
                return new List<(IwBrep brep, SurfaceSide side)> { (breepIp0, SurfaceSide.Unknown) };

            //Filter out internal surface copy
            surface.Copy(out var breepIp1);

            //Make brep from itself
            var brepIp2 = new IwBrep();
            // The surface is turned into a single-face sheet over its natural UV domain and given
            // the brep's tolerance, so the boolean compares the two at the same precision.
            brepIp2.CreateFaceFromSurface(breepIp1, surface.NaturalUVDomain, out var _);
            brepIp2.SetTolerance(brep.Tolerance);

            // The difference with a sheet splits the solid along the sheet, and BreakVolumes then
            // separates the disconnected volumes into parts.
            var breepIp3 = BooleanOperations.DoBoolean(breepIp0, brepIp2, IwBooleanOperationType.Difference, tol, false);

            var results = new List<IwBrep>();
            IwMerge.BreakVolumes(breepIp3, results);

            //try to avoid the non planar faces
            foreach(var b in results)
                b.ShrinkGeometry();

            // The side of each part is found afterwards from its geometry, because the boolean
            // does not report it.
            return results.Select(p => (p, p.GetSurfaceSide(surface))).ToList();
        }

        /// <summary>
        /// Cut the brep into parts with respect to the given surfaces.
        /// </summary>
        /// <remarks>
        /// The surfaces should be ordered!
        /// IG suffix indicates that the algorithm is based on IG APIs.
        /// </remarks>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surfaces">The surfaces.</param>
        /// <param name="tol">The cutting tolerance.</param>
        /// <returns>Related parts of sliced brep.</returns>
        private static List<IwBrep> SliceBySurfaces(this IwBrep brep, IEnumerable<IwSurface> surfaces, double? tol = default)
        {
            try
            {
                //possibility to fail with assertion was too high, so for now try / catch (long term exception wrap?)
                return SliceBySurfacesIG(brep, surfaces, tol);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                //Fallback on old implementation
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message(@"Fast brep slicing algorithm has been failed, perform slow algorithm based on boolean.");
            }

            var breepIp0 = new IwBrep(brep);

            if (surfaces == null)
                return new List<IwBrep> { breepIp0 };

            IwBrep? breepIp1 = null;
            foreach (var surface in surfaces)
            {
                //Filter out internal surface copy
                surface.Copy(out var breepIp2);

                //Make brep from itself
                var breepIp3 = new IwBrep();
                breepIp3.CreateFaceFromSurface(breepIp2, surface.NaturalUVDomain, out var _);
                breepIp3.SetTolerance(brep.Tolerance);

                // All cutting sheets are unioned into one tool, so the solid is split in a single
                // difference.
                breepIp1 = breepIp1 == null ? breepIp3 : BooleanOperations.DoBoolean(breepIp1, breepIp3, IwBooleanOperationType.Union, tol, false);
            }

            // With an empty surfaces sequence the tool stays null when it reaches this boolean.
            var breepIp4 = BooleanOperations.DoBoolean(breepIp0, breepIp1, IwBooleanOperationType.Difference, tol, false);

            var results = new List<IwBrep>();
            IwMerge.BreakVolumes(breepIp4, results);

            //try to avoid the non planar faces
            foreach (var b in results) 
                b.ShrinkGeometry();

            return results;
        }

        /// <summary>
        /// Intersects the brep with the surface.
        /// </summary>
        /// <remarks>IG suffix indicates that the algorithm is based on IG APIs.</remarks>
        /// <param name="brep">The brep.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="tol">The tolerance.</param>
        public static IwBrep? IntersectWithSurface(this IwBrep brep, IwSurface surface, double? tol = default)
        {
            try
            {
                //possibility to fail with assertion was too high, so for now try / catch (long term exception wrap?)
                //Use IG slicing algorithm
                return IntersectWithSurfaceIG(brep, surface, tol);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
            {
                //Fallback on old implementation
                QTelemetry.TrackException(QLogLevel.Warning, ex);
                QLog.LogWarning()?.Message("Calculation of intersection of brep with surface using intersection graph has been failed. Applying old boolean approach.");
            }

            var breepIp0 = new IwBrep(brep);

            if (surface == null)
                return null;

            //Filter out internal surface copy
            surface.Copy(out var breepIp1);

            //Make brep from itself
            var brepIp2 = new IwBrep();
            brepIp2.CreateFaceFromSurface(breepIp1, surface.NaturalUVDomain, out var _);
            brepIp2.SetTolerance(brep.Tolerance);

            return BooleanOperations.DoBoolean(breepIp0, brepIp2, IwBooleanOperationType.Intersection, tol, false);
        }


        /// <summary>
        /// Gets the plane culling the specified brep.
        /// The plane size will cover maximum extent of the brep.
        /// </summary>
        /// <param name="brep">The brep.</param>
        /// <param name="pointOnPlane">The point on plane.</param>
        /// <param name="planeNormal">The plane normal.</param>
        public static IwPlane? GetCutPlane(this IwBrep brep, IwVector3d pointOnPlane, IwVector3d planeNormal)
        {
            // A null bounding box gives a null plane, which the slice and intersect calls then
            // receive as the surface.
            var breepBox = brep.CalculateBoundingBox();
            if (breepBox == null) return null;
            // The box corners are passed as samples, so that the plane surface can be built large
            // enough to cover the whole brep.
            var boxVertices = breepBox.Value.GetVertexPoints();

            //Create enlarged cutting surface a plane surface with point / normal at specified location
            return SurfaceCreation.CreatePlaneWithSamples(pointOnPlane, planeNormal, boxVertices);
        }

        /// <summary>
        /// Gets the side of the surface of specified brep part.
        /// </summary>
        /// <param name="cutPart">The problematic cut part.</param>
        /// <param name="surface">The plane.</param>
        private static SurfaceSide GetSurfaceSide(this IwBrep cutPart, IwSurface surface)
        {
            var tolerance = cutPart.Tolerance;
            //1. check for vertex - the vertex must not be on the plane
            foreach (var vertex in cutPart.EnumerateVertices())
            {
                var cutPartSide = surface.GetSurfaceSideOfPoint(vertex.Point, tolerance);
                if (cutPartSide == SurfaceSide.Unknown) continue;
                return  cutPartSide;
            }

            //2. check for middle point of edge - the edge must be a valid curve and not be on the plane
            foreach (var edge in cutPart.EnumerateEdges())
            {
                // The edge midpoint catches parts whose vertices all lie on the cut surface.
                var t = edge.Interval.Evaluate(0.5);
                edge.Curve.EvaluatePoint(t, out IwVector3d result);
                var cutPartSide = surface.GetSurfaceSideOfPoint(result, tolerance);
                if (cutPartSide == SurfaceSide.Unknown) continue;
                return cutPartSide;
            }

            //3. check for normal at edge - the edge must be a valid curve and something must be on the normal side of the tiny bit of the edge
            foreach (var face in cutPart.EnumerateFaces())
            {
                var faceUp = face.UpwardFaceuse;
                var list = new List<IwEdgeuse>();
                faceUp.GetEdgeuses(list);
                foreach (var edgeUse in list)
                {
                    var samplePoint = edgeUse.Edge.Interval.Evaluate(0.5);
                    // When every point touches the surface, the binormal at the middle of an edge
                    // use points into the face, and its sign against the surface normal gives the
                    // side.
                    edgeUse.EvaluateBinormal(samplePoint, false, out var onCurvePt, out var curveTangent);
                    var normal = surface.GetNormalInPoint(onCurvePt, tolerance);
                    if (normal == null) continue;
                    var normalProduct = curveTangent.Dot(normal.Value);
                    // A dot product within tolerance of zero means the face is tangent to the
                    // surface, so the next edge use is tried.
                    if (normalProduct.Positive(tolerance))
                        return SurfaceSide.PositiveNormal;
                    if (normalProduct.Negative(tolerance))
                        return SurfaceSide.NegativeNormal;
                }
            }

            // A part that lies entirely on the surface at every sample stays Unknown.
            return SurfaceSide.Unknown;
        }
        #endregion

        #region IG-Implementation

        /// <summary>
        /// Intersects the brep with the surface.
        /// </summary>
        /// <param name="brep">The brep.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="tol">The tolerance.</param>
        /// <param name="angleTolRadians">The angle tolerance in radians.</param>
        public static IwBrep? IntersectWithSurfaceIG(this IwBrep brep, IwSurface surface, 
            double? tol = default, double? angleTolRadians = default)
        {
            // Without an explicit tolerance, the largest tolerance of the brep is used; the
            // default angle tolerance is 20 degrees.
            var tolVal = tol ?? brep.GetMaxTolerance();
            var creator = new IntersectionGraphCreator();
            var frame = creator.CreateFrame(brep.EnumerateFaces().Select(f => creator.GetFaceSurface(f)), [surface], 
                tolVal, angleTolRadians ?? Teltazo.SolidsSharp.Core.IwMath.DegreesToRadians(20), false);
            // A null frame means the surface yields nothing to intersect, so there is no result.
            if (frame == null)
                return null;

            // The seam curves of a closed surface are merged into the frame so that faces along
            // the seam can still be closed.
            var seamFrame = creator.TryCreateFrameFromSeamCurves(surface, tolVal);
            if (seamFrame != null)
                frame = creator.MergeFrames(frame, seamFrame, tolVal);

            var ig = creator.CreateIntersectionGraph(frame);
            // Leaf edges end in a free vertex and cannot bound a face, so they are removed before
            // faces are built.
            ig.RemoveLeafEdges();
            var constructor = new BrepConstructor();
            var result = new IGDBCResult(constructor.CreateBrep(ig.Tolerance));

            var region = constructor.CreateRegion(true, true);
            var shell= constructor.CreateShell(region);

            var topoMap= new IGDirectBrepConstruction.TopologyMapping();
            IGDirectBrepConstruction.CreateWireTopology(ig, constructor, topoMap);

            var filter = new BrepSurfaceIntersectionFaceFilter(brep);

            using var _ = ObjectPool.CheckoutList<IwFace>(16, out var createdFaces);
            // Only surface faces that pass BrepSurfaceIntersectionFaceFilter are created, so the
            // result holds just the part of the surface that lies on the brep.
            IGDirectBrepConstruction.CreateFacesOnSurface(ig, shell, surface, constructor, topoMap, filter, createdFaces);

            // When no face survives the filter, the surface misses the brep and null is returned
            // before the brep is finalized.
            if (createdFaces.Count == 0)
                return null;

            constructor.FinalizeBrep(new EdgeUseUnorderedInserter());
            // The single shell may contain pieces that are not connected, so it is split into
            // separate shells.
            result.Brep.EnumerateShells().First().SplitShell();
            return result.Brep;
        }

        private class BrepSurfaceIntersectionFaceFilter : IGBoolean.FaceFilter
        {
            private IwBrep _brep;

            public BrepSurfaceIntersectionFaceFilter(IwBrep brep)
            {
                _brep = brep;
            }

            public override bool Accept(PreviewFace face)
            {
                return IGSlicingUtilities.AcceptSlicingFace(face, _brep);
            }
        }

        /// <summary>
        /// Cut the brep into parts with respect to the given surface.
        /// </summary>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="tol">The tolerance.</param>
        /// <param name="angleTolRadians">The angle tolerance in radians.</param>
        public static List<(IwBrep brep, SurfaceSide side)> SliceBySurfaceIG(this IwBrep brep, IwSurface surface, 
            double? tol = default, double? angleTolRadians = default)
        {
            var res= SliceBySurfacesIG(brep, [surface], tol, angleTolRadians);

            // Each part's side is measured against the original surface, so the sides match those
            // given by the boolean fallback.
            return res.Select(iwBrep => (iwBrep, iwBrep.GetSurfaceSide(surface))).ToList();
        }

        #region Multiple surfaces

        /// <summary>
        /// Cut the brep into parts with respect to the given surfaces.
        /// </summary>
        /// <remarks>
        /// The surfaces should be ordered!
        /// </remarks>
        /// <param name="brep">The brep to cut.</param>
        /// <param name="surfaces">The surfaces.</param>
        /// <param name="tol">The cutting tolerance.</param>
        /// <param name="angleTolRadians">The angle tolerance in radians.</param>
        private static List<IwBrep> SliceBySurfacesIG(this IwBrep brep, IEnumerable<IwSurface> surfaces, 
            double? tol = default, double? angleTolRadians = default)
        {
            //Preparation
            var tolVal = tol ?? brep.GetMaxTolerance();
            var angleTol = angleTolRadians ?? Teltazo.SolidsSharp.Core.IwMath.DegreesToRadians(20);
            var surfaceList = surfaces.ToList();
            var result= new List<IwBrep>();
            try
            {
                var creator = new IntersectionGraphCreator();
                var dictionary = new Dictionary<int, IwSurface>();
                var faceCounter = 0;

                foreach (var (f, s) in brep.EnumerateFaces().Select(f => (f, creator.GetFaceSurface(f))))
                {
                    // Each blank face surface is tagged with a running id, the blank body type and
                    // the orientation of the face, so that the region fixup can later read back
                    // which side holds material.
                    var orienation = IGBoolean.GetSurfaceOrientation(f);
                    var attributeFace = new IGBoolean.IGBooleanAttribute(faceCounter++, IGBooleanBase.BodyType.Blank, orienation);
                    s.AddAttribute(attributeFace);
                    dictionary[attributeFace.FaceId] = s;
                }

                foreach (var s in surfaceList)
                {
                    // Tool surfaces get ids after all blank faces, so the two id ranges never
                    // overlap, and they are marked BetweenMaterial because a cutting surface has
                    // no material side of its own.
                    var attributeTool = new IGBoolean.IGBooleanAttribute(faceCounter++, IGBooleanBase.BodyType.Tool, IGBoolean.SurfaceOrientation.BetweenMaterial);
                    s.AddAttribute(attributeTool);
                    dictionary[attributeTool.FaceId] = s;
                }

                var seamFaces = new List<IwBrep>();
                foreach (var s in surfaceList)
                {
                    var sFrame = creator.TryCreateFrameFromSeamCurves(s, tolVal);
                    if (sFrame != null) seamFaces.Add(sFrame);
                }

                //Combine 1: Frames stay separate with internal BORs but the original brep geometry stays intact
                //Advantage: Faster to build up tool graph than to build up brep graph; faster to intersect separated graphs
                var surfaceFrames = new List<IEnumerable<IwSurface>>(surfaceList.Count + 1);
                // The first frame holds the blank face surfaces and each tool surface gets a frame
                // of its own, so each set is framed separately before the sets are merged.
                surfaceFrames.Add(brep.EnumerateFaces().Select(f => creator.GetFaceSurface(f)));
                surfaceFrames.AddRange(surfaceList.Select(s => new List<IwSurface> { s }));
                var tools = new List<IwBrep>() { };
                tools.AddRange(seamFaces);
                tools.AddRange(creator.CreateFrames(surfaceFrames, tolVal, angleTol, false));

                var toolFrame = creator.MergeFrames(tools, tolVal);
                // When no tool frame can be built, the input brep itself is returned as the only
                // part, without a copy.
                if (toolFrame == null)
                    return [brep];
                toolFrame.RemoveLeafEdges();

                // The original brep is framed from its own geometry, so its faces stay unchanged
                // while the tool frame is merged in.
                var originalFrame = creator.CreateFrame(brep);
                var combineFrame = creator.MergeFrames(originalFrame, toolFrame, tolVal);

                var ig = creator.CreateIntersectionGraph(combineFrame);

                var faceFilter = new BrepSurfaceSliceFaceFilter(brep);
                var regionsFixup = new BrepSurfaceSliceRegionsFixup(dictionary);

                var graphResult = IGDirectBrepConstruction.CreateBrep(ig, faceFilter, regionsFixup);
                graphResult.Brep.ShrinkGeometry();

                // Only non-void regions become parts; the void flags come from
                // BrepSurfaceSliceRegionsFixup during CreateBrep.
                foreach (var region in graphResult.Brep.EnumerateRegions().Where(r => !r.IsVoidRegion))
                {
                    var regionBrep = region.CreateBrepFromSimpleRegion();
                    // Each part receives the brep's notifications through CopyNotification.
                    brep.CopyNotification(regionBrep);
                    result.Add(regionBrep);
                }
            }
            finally
            {
                foreach (var surface in surfaceList)
                {
                    surface.RemoveAttributes<IGBoolean.IGBooleanAttribute>();
                }

                foreach (var face in brep.EnumerateFaces())
                {
                    face.Surface.RemoveAttributes<IGBoolean.IGBooleanAttribute>();
                }

                foreach (var face in brep.EnumerateCFaces())
                {
                    face.Surface.RemoveAttributes<IGBoolean.IGBooleanAttribute>();
                }

                // The result parts may share surfaces that still carry the tags, so their faces
                // are cleaned as well.
                foreach (var res in result)
                foreach (var face in res.EnumerateFaces())
                {
                    face.Surface.RemoveAttributes<IGBoolean.IGBooleanAttribute>();
                }
            }
            // The list is empty when every region is void.
            return result;
        }

        private class BrepSurfaceSliceFaceFilter : IGBoolean.FaceFilter
        {
            private IwBrep _brep;

            public BrepSurfaceSliceFaceFilter(IwBrep brep)
            {
                _brep = brep;
            }

            public override bool Accept(PreviewFace face)
            {
                var faceBodyType = IGSlicingUtilities.GetFaceBodyType(face);
                if (faceBodyType == IGBooleanBase.BodyType.Tool)
                    return IGSlicingUtilities.AcceptSlicingFace(face, _brep);
                return base.Accept(face);
            }
        }

        private class BrepSurfaceSliceRegionsFixup : IRegionsFixup
        {
            private Dictionary<int, IwSurface> _idToSurface;

            public BrepSurfaceSliceRegionsFixup(Dictionary<int, IwSurface> idToSurface)
            {
                _idToSurface = idToSurface;
            }

            public void DoRegionsFixup(IwBrep brep)
            {
                foreach (var region in brep.EnumerateRegions())
                {
                    // Every region is marked as void or solid here, and only solid regions are
                    // turned into result parts later.
                    var (isVoidRegion, preferVoid) = GetRegionInfo(region);
                    region.IsVoidRegion = isVoidRegion;

                    // At most the regions flagged as preferring void are made infinite; when
                    // several qualify, the last one processed wins.
                    if (isVoidRegion && preferVoid)
                    {
                        brep.SetInfiniteRegion(region);
                    }
                }
            }

            public (bool isVoidRegion, bool preferVoid) GetRegionInfo(IwRegion region)
            {
                var isVoidRegion = true;
                var preferVoid = false;

                foreach (var shell in region.EnumerateShells())
                {
                    foreach (var faceUse in shell.EnumerateFaceuses())
                    {
                        // ReSharper disable once PossibleNullReferenceException // After use of filter none such face use exists!
                        var faceBooleanAttribute = faceUse.Face.Surface.GetFirstAttributeOfType<IGBoolean.IGBooleanAttribute>();

                        //We skip the tool surface, and check the surface attribute
                        if (faceBooleanAttribute is not {BodyType: not IGBooleanBase.BodyType.Tool}) continue;

                        // Every blank face surface was entered in the dictionary under its FaceId
                        // before the graph was built, so this lookup expects that id to be
                        // present.
                        var sideSpecificSurface = _idToSurface[faceBooleanAttribute.FaceId];

                        //No side specific surface known yet - so we unable to judge our insideness situation - region remains configured as void region!
                        var currentFace= sideSpecificSurface.OwningFace;
                        // A surface that does not belong to a face gives no orientation to
                        // compare, so the region keeps its default void state and the next face
                        // use is tried.
                        if (currentFace == null) continue;

                        //See textbook slideset "BRepsGeometricIntersection.ppt"
                        isVoidRegion = faceBooleanAttribute.SurfaceOrientation == IGBoolean.SurfaceOrientation.ToVoid && faceUse.Orientation == IwOrientationType.SameOrientation;
                        isVoidRegion |= faceBooleanAttribute.SurfaceOrientation == IGBoolean.SurfaceOrientation.ToMaterial && faceUse.Orientation == IwOrientationType.OppositeOrientation;

                        if (isVoidRegion)
                        {
                            //If we are void, we test, if we where already inside (not supported for now - and an error discarded by SplitShell)
                            preferVoid = ((faceUse.Orientation == IwOrientationType.SameOrientation) ? currentFace.UpwardFaceuse : currentFace.UpwardFaceuse.OtherFaceuse).Shell.Region == currentFace.Brep.InfiniteRegion;
                        }

                        // Only the first face use with a usable blank face decides the region;
                        // later face uses are never looked at.
                        return (isVoidRegion, preferVoid);
                    }
                }

                //Default: we don't know
                return (isVoidRegion, preferVoid);
            }
        }

        private static class IGSlicingUtilities
        {
            public static IGBooleanBase.BodyType GetFaceBodyType(PreviewFace face)
            {
                var attribute = face.Surface.GetFirstAttributeOfType<IGBoolean.IGBooleanAttribute>();
                // A face without the attribute is treated as a tool face, so faces added by the
                // graph, for example from seam frames, go through the slicing test.
                return attribute?.BodyType ?? IGBooleanBase.BodyType.Tool;
            }

            public static bool AcceptSlicingFace(PreviewFace face, IwBrep originalBody)
            {
                //So we accept faces, which are connected outer edges surfaces not belonging the tool, with the same orientation
                foreach (var loop in face.Loops)
                {
                    foreach (var edgeUse in loop.Edgeuses)
                    {
                        // Each edge use is sampled at its midpoint, and the tangent is flipped for
                        // opposite use so that it follows the loop direction of this face.
                        var (onPt, onPtTangent) = IGUtils.Evaluate1st(edgeUse.Edge, 0.5);
                        if (edgeUse.Orientation == IwOrientationType.OppositeOrientation)
                        {
                            onPtTangent = -onPtTangent;
                        }

                        var normal = face.Surface.GetNormalInPoint(onPt, originalBody.Tolerance);
                        if (normal.HasValue)
                        {
                            // The cross product of the surface normal and the loop tangent gives a
                            // vector in the face plane that points across the edge, which is
                            // compared with the neighbouring face normal.
                            var edgeNormal = normal.Value.CrossProduct(onPtTangent);

                            foreach (var connectedSurface in IGEdgeAttribute.Get(edgeUse.Edge).EnumerateSurfaces())
                            {
                                if (connectedSurface == face.Surface) continue;

                                var onFace = connectedSurface.OwningFace;
                                // Only neighbouring surfaces that belong to a face of the original
                                // body are tested; tool surfaces and loose surfaces are skipped.
                                if (onFace?.Brep != originalBody) continue;

                                //We skip the tool face ...
                                var whichSideFaceUse = onFace.UpwardFaceuse;
                                var otherSideFaceUse = whichSideFaceUse.OtherFaceuse;
                                // A face with void or solid regions on both of its sides does not
                                // separate material, so it cannot show which side of the edge
                                // holds material.
                                if (whichSideFaceUse.Shell.Region.IsVoidRegion == otherSideFaceUse.Shell.Region.IsVoidRegion)
                                {
                                    //This is none of the material sides
                                    //But it is not guaratued that we are always void;
                                    //Problem occours also in rigth side box on vertex variant of closed BorSurface.
                                    continue;
                                }

                                //... and needs to tangent
                                var normalBor = BrepTopologyAnalysis.GetFaceNormalInPoint(onFace, onPt, originalBody.Tolerance);
                                if (normalBor.HasValue)
                                {
                                    // Neighbour normals within 0.01 degrees of 90 degrees to the
                                    // edge vector are treated as tangent and do not reject the
                                    // face; this avoids rejecting faces because of near-zero dot
                                    // products.
                                    if (!normalBor.Value.AngleBetweenInDegrees(edgeNormal).Equal(90, 0.01))
                                    {
                                        // The face is rejected when the original body's face
                                        // normal points along the edge vector, so the candidate
                                        // face would lie on the outside of the body at that edge.
                                        if (normalBor.Value.Dot(edgeNormal).Positive(1e-10))
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // A face with no conflicting neighbour edge, including a face with no loops, is
                // accepted.
                return true;
            }

        }
        #endregion

        #endregion
        #endregion
    }
}
