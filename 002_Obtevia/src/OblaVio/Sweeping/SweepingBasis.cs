/*
 * Builds swept surfaces and B-rep solids from closed 2D profiles with an ISweepAlgorithm. For a
 * solid, AddToSweep runs a fixed sequence of steps. It turns line-shaped curves into lines and
 * sweeps every loop curve to a side surface, trying an analytic sweep, then a NURBS sweep, then
 * lofting. It then positions the start and end profiles, derives the swept edge curves, swaps in
 * planes where the algorithm offers them, and passes everything to AddShells. Faces are kept as
 * FaceInfo loops whose edges come from the EdgeInfoCache of a BrepConstructionData, so faces that
 * pass the same curve object share one edge. Where one sweep segment meets the next, the miter
 * helpers rebuild the loops of the touching faces and can add extension faces and intermediate cap
 * faces.
 */
using OblaVio;
using OblaVio.BrepTranslation;
using OblaVio.CurveAnalysis;
using OblaVio.Geometry;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;

namespace OblaVio.Sweeping
{
    public static partial class SweepingBasis
    {
        /// <summary>
        /// Sweeps the passed curve via provided <see cref="ISweepAlgorithm"/>.
        /// </summary>
        public static IwSurface? SweepCurveToSurface(this IwCurve curve, ISweepAlgorithm algorithm)
            => SweepCurveToSurfaceInternal(curve, algorithm).surface;

        /// <summary>
        /// NOTE: <paramref name="profile"/> needs to be closed.
        /// <paramref name="algorithm"/> must not allow for an open sweep.
        /// </summary>
        /// <returns>An <see cref="IwBrep"/> if sweeping was successful,
        /// <see langword="null"/> otherwise</returns>
        public static IwBrep? SweepProfileToSolid(this Profile2D profile, ISweepAlgorithm algorithm)
        {
            // Seeds the construction list with one entry carrying the algorithm's tolerance; on
            // success the solid is made from whatever entry is last once AddToSweep returns.
            List<BrepConstructionData> data = [new(algorithm.GetTol())];
            // Any step of AddToSweep that returns false makes this return null, and no partial
            // brep is built.
            return AddToSweep(profile, algorithm, SweepingOptions.Default(), data)
                ? data.Last().MakeBrep()
                : null;
        }

        /// <summary>
        /// Adds the sweep of one closed profile to data and returns false at the first step that
        /// fails: an open profile, a loop that cannot be swept curve for curve, a missing start
        /// profile, or swept edges that cannot be derived. The steps run in this order because each
        /// reads the results of earlier ones; for example the swept edge curves are taken from the
        /// side surfaces before ReplaceByPlanesIfPossible swaps some of those surfaces for planes.
        /// </summary>
        public static bool AddToSweep(this Profile2D profile, ISweepAlgorithm algorithm, in SweepingOptions options,
            List<BrepConstructionData> data)
        {
            if (!profile.IsClosed) return false;

            // Mutates the caller's profile: curves that are straight in shape become IwLine
            // objects before any sweeping, so the analytic checks and plane replacement see exact
            // lines.
            profile.ConvertToAnalytic();

            double tol = algorithm.GetTol();
            // Yields one side surface and sweep direction per profile curve in every loop, or null
            // if any loop cannot be swept curve for curve.
            SideSurfaces? sideSurfaces = profile.CalculateSideSurfaces(algorithm, tol, options.CombineCurves);
            if (sideSurfaces == null) return false;

            Profile3D? startProfile = algorithm.PositionProfileAtEnd(profile, SweepEnd.Start);
            // A closed sweep returns to its start, so it has no separate end profile and
            // endProfile stays null.
            var endProfile = algorithm.IsClosedSweep() ? null : algorithm.PositionProfileAtEnd(profile, SweepEnd.End);
            if (startProfile == null) return false;

            SweptCurvesAndOrientations? curvesAndOrientations = CalculateSweptCurvesAndOrientations(startProfile,
                sideSurfaces.Value, tol);
            if (curvesAndOrientations == null) return false;

            // The returned struct is ignored because SideSurfaces holds list references: the
            // replacements write into the same lists that sideSurfaces.Value exposes, so AddShells
            // sees the planes.
            ReplaceByPlanesIfPossible(profile, sideSurfaces.Value, algorithm);

            return AddShells(startProfile, endProfile, sideSurfaces.Value, curvesAndOrientations.Value, options, data,
                tol);
        }
        
        /// <summary>
        /// Tries three ways in order and returns the first surface found, together with its sweep
        /// direction: the algorithm's analytic sweep, then a sweep of the curve's NURBS form, then
        /// lofting. A lofted result is always reported as swept in U, and if lofting also fails the
        /// surface is null.
        /// </summary>
        private static (IwSurface? surface, IwSrfParamType dir) SweepCurveToSurfaceInternal(this IwCurve curve, ISweepAlgorithm algorithm)
        {
            _ = algorithm.GetTol();
            var analytic = algorithm.SweepAnalytic(curve);
            var surface = analytic.surface;
            var sweepDir = analytic.direction;
            if (surface != null)
                return (surface, sweepDir);

            // Composite curves are merged into one NURBS and other curves are converted directly,
            // so the non-lofting sweep and the loft receive a single B-spline rather than
            // segments.
            IwBSplineCurve? bSplineCurve = null;
            if (curve is IwCompositeCurve compositeCurve)
                compositeCurve.MakeCompositeNurb(out bSplineCurve);
            else bSplineCurve = curve.GetNURBS(false);

            var sweep = algorithm.SweepWithoutLofting(bSplineCurve);
            surface = sweep.surface;
            sweepDir = sweep.direction;
            return surface != null 
                ? (surface, sweepDir) 
                : (GetLoftedSurface(bSplineCurve!, algorithm), IwSrfParamType.UDirection);
        }
        
        /// <returns><see langword="null"/> if no surface can be created.</returns>
        private static IwSurface? GetLoftedSurface(IwBSplineCurve sweptCurve, ISweepAlgorithm algorithm)
        {
            // Repeats until the algorithm accepts a surface. Each round asks for section curves,
            // builds a rails-sweeper surface from them with an empty rail list, and runs a
            // validity check. When CheckAccuracyAndUpdate returns false the surface is discarded
            // and another round starts. The loop therefore ends only on acceptance or on one of
            // the null returns, and it makes progress only if GetCurvesForLofting yields different
            // curves between rounds.
            IwBSplineSurface? bSplineSurface = null;
            while (bSplineSurface == null)
            {
                List<IwBSplineCurve>? curves = algorithm.GetCurvesForLofting(sweptCurve);
                if (curves == null)
                    return null;

                // A status other than success from the rails sweeper ends the attempt; no further
                // round is tried.
                if (IwBSplineSurface.CreateRailsSweeperSurface([], curves, out bSplineSurface, null) != IwStatus.Success)
                    return null;

                if (!bSplineSurface.PassesValidityCheck(IwValidityCheckType.CheckAll, algorithm.GetTol(), out _))
                    return null;

                if (!algorithm.CheckAccuracyAndUpdate(bSplineSurface, sweptCurve))
                    bSplineSurface = null;
            }
        
            return bSplineSurface;
        }
        
        /// <summary>
        /// Sweeps every curve of one loop and returns parallel lists of surfaces and sweep
        /// directions. A combined run is swept as one composite and then cut back into one surface
        /// per segment. For example, a loop of 5 curves in which curves 2 to 4 form a three-segment
        /// composite still yields 1 + 3 + 1 = 5 surfaces and 5 directions.
        /// </summary>
        private static (List<IwSurface>? cap, List<IwSrfParamType> dir) SweepCurveLoop(this List<IwCurve> loop, ISweepAlgorithm algorithm, double tol, bool combineCurves)
        {
            List<(IwCurve curve, bool combined)> recombinedCurves = RecombineCurvesToSweep(loop, algorithm, tol, combineCurves);
            List<IwSurface> surfaces = [];
            List<IwSrfParamType> sweepDirs = [];
            foreach ((IwCurve curve, bool combined) in recombinedCurves)
            {
                (IwSurface? surface, IwSrfParamType sweepDir) = curve.SweepCurveToSurfaceInternal(algorithm);
                // One failed sweep abandons the whole loop; the null direction list is never read
                // because CalculateSideSurfaces checks the surface list first.
                if (surface == null)
                    return (null, null!);

                if (combined)
                {
                    // The composite's single sweep direction is recorded once per piece, which
                    // keeps sweepDirs index-aligned with surfaces.
                    List<IwSurface> splitSurfaces = SplitCombinedSurface(surface, sweepDir, curve);
                    for (int i = 0; i < splitSurfaces.Count; i++)
                        sweepDirs.Add(sweepDir);
                    surfaces.AddRange(splitSurfaces);
                }
                else
                {                  
                    sweepDirs.Add(sweepDir);
                    surfaces.Add(surface);
                }
            }
            return (surfaces, sweepDirs);
        }
        
        /// <returns>The list of replacement curves with a combined flag, marking those curves
        /// that are a combination of several curves.</returns>
        private static List<(IwCurve curve, bool combined)> RecombineCurvesToSweep(List<IwCurve> loop, ISweepAlgorithm algorithm,
            double tol, bool combineCurves)
        {
            // Groups consecutive curves in loop order. A curve the algorithm can sweep
            // analytically, or any curve when combining is off, stays alone. A run of curves
            // without an analytic sweep is merged into one composite flagged as combined. Example:
            // with combining on, [line, spline, spline, arc] where only the line and the arc have
            // analytic sweeps gives [line, composite(spline, spline), arc].
            List<(IwCurve curve, bool combined)> recombinedCurves = new();
            List<IwCurve> currSubSet = new();
            
            // Flushes the pending run: an empty run adds nothing, a run of one adds that curve
            // unflagged, and a longer run adds a composite of the curves' NURBS forms flagged as
            // combined.
            void FinalizeCurrentSubSet()
            {
                if (!currSubSet.Any()) return;

                if (currSubSet.Count == 1)
                    recombinedCurves.Add((currSubSet[0], false));
                else
                {
                    List<IwCurve> compositeContent = new(currSubSet.Select(f => (IwCurve)f.GetNURBS(false)));
                    IwCompositeCurve c = new(3, compositeContent, true, null, null);
                    recombinedCurves.Add((c, true));
                }

                currSubSet = new List<IwCurve>();
            }
            
            foreach (var curve in loop)
            {
                if (!combineCurves || algorithm.HasAnalyticSweep(curve))
                {
                    FinalizeCurrentSubSet();
                    recombinedCurves.Add((curve, false));
                }
                else
                    currSubSet.Add(curve);
            }
            // Flushes a run that reaches the end of the loop. Runs are not joined across the
            // loop's closing point, so a trailing run and a leading run stay separate composites.
            FinalizeCurrentSubSet();

            return recombinedCurves;
        }
        
        /// <summary>
        /// Cuts a surface swept from a composite back into one surface per segment. The cuts run
        /// across the sweep direction, at parameters accumulated from each segment's natural
        /// interval length, starting at the domain minimum. Example: segments of lengths 2, 3 and 4
        /// with a domain starting at 0 give cuts at 2 and 5, and three surfaces. A non-composite or
        /// a composite with fewer than two segments comes back unchanged in a one-element list.
        /// </summary>
        private static List<IwSurface> SplitCombinedSurface(IwSurface surface, IwSrfParamType sweepDir, IwCurve curve)
        {
            List<IwSurface> surfaces = [surface];
            if (curve is IwCompositeCurve compositeCurve)
            {
                int n = compositeCurve.GetNumSegments();
                if (n < 2)
                    return surfaces;

                surfaces.Clear();
                var toSplit = surface;
                var splitDir = sweepDir == IwSrfParamType.UDirection ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
                double sweepParam = (splitDir == IwSrfParamType.UDirection) ? surface.NaturalUVDomain.Min.x : surface.NaturalUVDomain.Min.y;
                for (int i = 0; i < n - 1; i++)
                {
                    sweepParam += compositeCurve.GetCurveSegment(i).m_pParentCurve.NaturalInterval.Length;
                    // Each cut keeps the lower part s1 and goes on cutting the upper part, so the
                    // pieces come out in segment order; the last remainder is added after the
                    // loop.
                    toSplit.SplitAt(sweepParam, splitDir, out IwSurface s1, out IwSurface s2);
                    surfaces.Add(s1);
                    toSplit = s2;
                }

                surfaces.Add(toSplit);
            }

            return surfaces;
        }

        /// <summary>
        /// Finds the edge that a profile point traces on a swept surface, together with the surface
        /// normal at that point. The two candidate corners share the sweep-start parameter and
        /// differ in the profile direction. The first corner is used if its point lies within tol
        /// of pointOnCurve, otherwise the second. The edge is the iso-parametric curve at that
        /// corner's profile-direction parameter, returned as a line when ReplaceByLine gives one.
        /// </summary>
        private static (IwCurve? edgeCurve, IwVector3d surfaceNormal) GetSweptEdgeCurveAndSurfaceNormal(
            this IwSurface sweptSurface, IwVector3d pointOnCurve, IwSrfParamType sweepDir, double tol)
        {
            var bBox = sweptSurface.NaturalUVDomain;
            var paramUv1 = bBox.Min;
            var paramUv2 = sweepDir == IwSrfParamType.UDirection ? new IwVector2d(bBox.Min.x, bBox.Max.y) : new IwVector2d(bBox.Max.x, bBox.Min.y);
            sweptSurface.EvaluatePoint(paramUv1, out var point1);
            sweptSurface.EvaluatePoint(paramUv2, out var _);
            var paramUv = point1.Equal(pointOnCurve, tol) ? paramUv1 : paramUv2;

            // The normal is taken at the chosen corner even when no iso curve can be made, so
            // callers get it alongside a null edge.
            sweptSurface.EvaluateNormal(in paramUv, true, true, out var surfaceNormal);
            var isoSweepDir = sweepDir == IwSrfParamType.UDirection ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            var isoParam = sweepDir == IwSrfParamType.UDirection ? paramUv.y : paramUv.x;
            sweptSurface.CreateIsoParametricCurve(isoSweepDir, isoParam, tol, out var isoCurve);
            if (isoCurve == null)
                return (null, surfaceNormal);
            var line = ReplaceByLine(isoCurve);
            return (line != null ? (IwCurve)line : isoCurve, surfaceNormal);
        }
        
        /// <summary>
        /// Sweeps the outer loop and each inner loop and packs the results. A loop whose surface
        /// count differs from its curve count fails the whole profile, because later steps index
        /// surfaces by curve position.
        /// </summary>
        private static SideSurfaces? CalculateSideSurfaces(this Profile2D profile, ISweepAlgorithm algorithm, double tol,
            bool combineCurves)
        {
            (List<IwSurface>? sideSurfacesOuter, List<IwSrfParamType> sweepDirsOuter) =
                profile.OuterLoop.SweepCurveLoop(algorithm, tol, combineCurves);
            if (sideSurfacesOuter == null || sideSurfacesOuter.Count != profile.OuterLoop.Count)
                return null;

            List<List<IwSurface>> sideSurfacesInner = new();
            List<List<IwSrfParamType>> sweepDirsInner = new();
            foreach (List<IwCurve> loop in profile.InnerLoops)
            {
                (List<IwSurface>? first, var second) = loop.SweepCurveLoop(algorithm, tol, combineCurves);
                if (first == null || first.Count != loop.Count)
                    return null;
                sideSurfacesInner.Add(first);
                sweepDirsInner.Add(second);
            }

            return new SideSurfaces(sideSurfacesOuter, sideSurfacesInner, sweepDirsOuter, sweepDirsInner);
        }

        /// <summary>
        /// Derives the swept edge curves and their orientations loop by loop from the positioned
        /// start profile, the side surfaces, their sweep directions and the profile normal. Inner
        /// loops are matched to their surface lists by index, and any loop that fails makes the
        /// whole result default, which is null.
        /// </summary>
        private static SweptCurvesAndOrientations? CalculateSweptCurvesAndOrientations(Profile3D startProfile,
            in SideSurfaces sideSurfaces, double tol)
        {
            (List<IwCurve>? sweptCurves, List<IwOrientationType>? orientations) = CalculateSweptCurvesAndOrientations(
                startProfile.OuterLoop, sideSurfaces.OuterLoopSurfaces, sideSurfaces.OuterLoopSweepDirs,
                startProfile.Normal, tol);

            if (sweptCurves == null)
                return default;

            List<List<IwCurve>> innerLoopSweptCurves = new();
            List<List<IwOrientationType>> innerLoopOrientations = new();
            for (var i = 0; i < startProfile.InnerLoops.Count; i++)
            {
                (List<IwCurve>? first, List<IwOrientationType>? second) = CalculateSweptCurvesAndOrientations(
                    startProfile.InnerLoops[i], sideSurfaces.InnerLoopSurfaces[i],
                    sideSurfaces.InnerLoopSweepDirs[i], startProfile.Normal, tol);

                if (first == null)
                    return default;
                innerLoopSweptCurves.Add(first);
                innerLoopOrientations.Add(second!);
            }

            return new SweptCurvesAndOrientations(sweptCurves, orientations!, innerLoopSweptCurves, innerLoopOrientations);
        }
        
        /// <summary>
        /// Offers the algorithm each profile curve whose side surface is not already a plane. When
        /// it returns a plane, the plane is turned to agree with the surface it replaces and
        /// written into the shared lists; surfaces with no plane offered stay as they are.
        /// </summary>
        private static SideSurfaces ReplaceByPlanesIfPossible(in Profile2D profile, SideSurfaces sideSurfaces,
            ISweepAlgorithm algorithm)
        {
            for (int i = 0; i < profile.OuterLoop.Count; i++)
            {
                var surface = sideSurfaces.OuterLoopSurfaces[i];
                if (surface is IwPlane)
                    continue;

                var plane = algorithm.SweepToPlane(profile.OuterLoop[i]);
                if (plane != null)
                {
                    plane = FlipPlaneIfNeeded(plane, surface);
                    sideSurfaces.ReplaceOuterSurface(i, plane);
                }
            }

            for (int i = 0; i < profile.InnerLoops.Count; i++)
            {
                List<IwCurve> innerLoop = profile.InnerLoops[i];
                for (int j = 0; j < innerLoop.Count; j++)
                {
                    var surface = sideSurfaces.InnerLoopSurfaces[i][j];
                    if (surface is IwPlane)
                        continue;

                    var plane = algorithm.SweepToPlane(innerLoop[j]);
                    if (plane != null)
                    {
                        plane = FlipPlaneIfNeeded(plane, surface);
                        sideSurfaces.ReplaceInnerSurface(i, j, plane);
                    }
                }
            }

            return sideSurfaces;
        }
        
        /// <summary>
        /// Keeps the plane when its Z axis points to the same side as the reference surface's
        /// normal at the middle of the surface's UV domain. Otherwise it returns the plane rotated
        /// 180 degrees about its X axis through its middle point, which turns Z around while
        /// keeping the plane in place.
        /// </summary>
        private static IwPlane? FlipPlaneIfNeeded(IwPlane plane, IwSurface refSurface)
        {
            IwSurface s = refSurface;
            s.EvaluateNormal(refSurface.NaturalUVDomain.Mid, true, true, out IwVector3d refSurfaceNormal);
            if (plane.Position.ZAxis.Dot(refSurfaceNormal).Positive())
                return plane;
            plane.EvaluatePoint(plane.NaturalUVDomain.Mid, out IwVector3d planePos);
            var rot = TransformCreator.RotationAroundAxis(planePos, plane.Position.XAxis, 180);
            return plane.GetTransformed(rot) as IwPlane;
        }

        /// <returns><see langword="null"/> if the swept surface does not contain the respective edges.</returns>
        private static (List<FaceInfo> newFaces, List<FaceInfo> extFacesA, List<FaceInfo> extFacesB, List<IwCurve> loopCurves, List<IwCurve> otherLoopCurves)
            GetSweptLoopFacesAndCurves(List<IwCurve> startLoop, List<IwCurve> endLoop, List<IwCurve> sweptCurves,
            bool reverseStartProfile, List<IwSurface> loopSurfaces, List<IwOrientationType> loopSurfaceOrientations,
            int numPrevFaces, in BrepConstructionData prevData, in BrepConstructionData nextData, IwAxis2Placement? miterPlane,
            bool linearMiters, double tol)
        {
            (List<FaceInfo>? newFaces, List<FaceInfo>? extFacesA, List<FaceInfo>? extFacesB, List<IwCurve>? loopCurves,
                List<IwCurve>? otherLoopCurves) result =
                    (null, null, null, null, null);

            // Builds the side faces of one loop between startLoop and endLoop, one face per
            // end-loop curve i, bounded by swept curves i and i+1 (wrapping to 0). The first
            // segment (numPrevFaces 0) collects profile curves into both curve lists. Later
            // segments instead miter each new face with the matching face of the previous shell.
            // They collect the miter curves, previous-side ones in loopCurves and next-side ones
            // in otherLoopCurves, plus any extension faces. Any failure returns the all-null
            // tuple.
            List<FaceInfo> newFaces = [];
            List<FaceInfo> extFacesA = [];
            List<FaceInfo> extFacesB = [];
            List<IwCurve> loopCurves = [];
            List<IwCurve> otherLoopCurves = [];

            void AddCurve(IwCurve? curve)
            {
                if (curve == null) return;

                loopCurves.Add(curve);
                otherLoopCurves.Add(curve);
            }

            IwCurve? lastCurveFromSplit = null;
            // The previous shell's last numPrevFaces faces belong to this loop, so prevOffset is
            // where they begin; for example 10 faces with 4 for this loop give an offset of 6.
            int prevOffset = numPrevFaces > 0 ? prevData.Shell.Faces.Count - numPrevFaces : 0;
            int n = endLoop.Count;
            // i walks the end loop and the swept curves, while i0 walks the start loop. The two
            // can drift apart by one because a start curve may be split over two faces, or two
            // start curves may share one face.
            int i = 0, i0 = 0;
            while (i < n)
            {
                int i1 = (i == n - 1) ? 0 : i + 1;

                IwCurve profileCurve = startLoop[i0];
                // A piece left over from a split in the previous round takes this round's place.
                // i0 is stepped back so that, after the increment at the bottom, it points at the
                // same start curve as before this round; the piece uses up no start-loop index.
                if (lastCurveFromSplit != null)
                {
                    profileCurve = lastCurveFromSplit;
                    lastCurveFromSplit = null;
                    i0--;
                }

                IwCurve? additionalProfileCurve = null;
                var sweptCurve1 = sweptCurves[i1];
                // Only on the first segment: when the start curve does not end where the next
                // swept curve begins, the curve is split at that point. If no such point is found
                // within tol, the following start curve is added to this face as an additional
                // profile edge.
                if (numPrevFaces == 0 && !profileCurve.EndPoint.Equal(sweptCurve1.StartPoint, tol))
                {
                    // param is where the start curve comes closest to the next swept curve's
                    // start; a split happens only if that point lies within tol.
                    profileCurve.MinimizePoint(sweptCurve1.StartPoint, tol, out var found, out var param, out var dist);
                    if (found && dist < tol)
                    {
                        var interval = profileCurve.NaturalInterval;
                        var iv1 = new IwExtent1d(interval.Min, param);
                        profileCurve.Copy(out var profileCurveInterval1);
                        profileCurveInterval1.Trim(ref iv1);
                        
                        var iv2 = new IwExtent1d(param, interval.Max);
                        profileCurve.Copy(out var profileCurveInterval2);
                        profileCurveInterval2.Trim(ref iv2);

                        // The original curve may already bound faces in prevData. Every outer-loop
                        // edge use of it is replaced by two uses of the pieces, in reversed order
                        // for opposite-oriented uses so that the loop still runs continuously. j
                        // is advanced past the second insert so the scan resumes after the pieces.
                        List<FaceInfo> faces = prevData.Shell.Faces;
                        var cache = prevData.EdgeCache;
                        foreach (var face in faces)
                        {
                            List<EdgeUseInfo> edgeUses = face.OuterLoop.EdgeUses;
                            for (int j = 0; j < edgeUses.Count; j++)
                            {
                                EdgeUseInfo edgeUse = edgeUses[j];
                                if (ReferenceEquals(edgeUse.Edge.Curve, profileCurve))
                                {
                                    bool opposed = edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation;
                                    edgeUses.RemoveAt(j);
                                    if (opposed)
                                    {
                                        edgeUses.Insert(j, GetEdge(profileCurveInterval2, true, cache, tol));
                                        edgeUses.Insert(++j, GetEdge(profileCurveInterval1, true, cache, tol));
                                    }
                                    else
                                    {
                                        edgeUses.Insert(j, GetEdge(profileCurveInterval1, false, cache, tol));
                                        edgeUses.Insert(++j, GetEdge(profileCurveInterval2, false, cache, tol));
                                    }
                                }
                            }
                        }

                        // The first piece bounds this face and the second goes to the next face.
                        // At the last curve, the wrap to index 0 means both pieces belong to this
                        // face. In a single-curve loop, where i and i1 are both 0, the pieces swap
                        // roles.
                        profileCurve = profileCurveInterval1;
                        if (i1 == 0)
                        {
                            if (i == 0)
                            {
                                profileCurve = profileCurveInterval2;
                                additionalProfileCurve = profileCurveInterval1;
                            }
                            else
                                additionalProfileCurve = profileCurveInterval2;
                        }
                        else
                            lastCurveFromSplit = profileCurveInterval2;
                    }
                    else
                        additionalProfileCurve = startLoop[++i0];
                }
                
                // A straight profile curve whose two ends stay in place (both swept edges collapse
                // to points) lies on a revolution axis: it sweeps no area and bounds no face.
                if (profileCurve is IwLine && sweptCurves[i].ApproximateLength(3) < tol && sweptCurve1.ApproximateLength(3) < tol)
                {
                    i++;
                    i0++;
                    continue;
                }
                // The start profile side and the end profile side get opposite reversal flags, so
                // the two profile edges run opposite ways round the face; all its edges are
                // registered in nextData's cache.
                var newFace = GetSweptFace(sweptCurves[i], sweptCurve1, profileCurve, additionalProfileCurve, endLoop[i], reverseStartProfile,
                !reverseStartProfile, loopSurfaces[i], loopSurfaceOrientations[i], nextData.EdgeCache, tol);
                if (newFace == null)
                    return result;

                // From the second segment on, new faces are paired by index with the previous
                // shell's faces for this loop; more new faces than previous ones is a failure.
                if (numPrevFaces > 0)
                {
                    if (i >= numPrevFaces)
                        return result;

                    var miterEnds = CreateMiterBetweenFaces(prevData.Shell.Faces[prevOffset + i], prevData.EdgeCache,
                        newFace.Value, nextData.EdgeCache, reverseStartProfile, miterPlane, linearMiters, tol);
                    if (miterEnds == null)
                        return result;

                    // j 0 is the previous face's side and j 1 the new face's side. Each side's
                    // extension face, miter curves and extension miter curves go to that side's
                    // own lists.
                    for (int j = 0; j < 2; j++)
                    {
                        if (miterEnds[j].ExtensionFace.HasValue)
                            (j == 0 ? extFacesA : extFacesB).Add(miterEnds[j].ExtensionFace!.Value);
                        var miters = miterEnds[j].MiterCurves.Concat(miterEnds[j].ExtMiterCurves);
                        foreach (var miterCurve in miters)
                        {
                            if (miterCurve == null) continue;
                            var curves = j == 0 ? loopCurves : otherLoopCurves;
                            // Inserts the miter curve right after the last collected curve whose
                            // end meets its start, searching from the back; if none meets it, the
                            // curve goes to the end of the list. Example: with curves A and B and
                            // a miter starting at A's end, the result is A, miter, B.
                            for (int k = curves.Count; k >= 0; k--)
                            {
                                if (k == 0 || curves[k - 1].EndPoint.DistanceBetween(miterCurve.StartPoint) < tol)
                                {
                                    if (k == 0 && curves.Count != 0)
                                        k = curves.Count;

                                    curves.Insert(k, miterCurve);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without miters the profile curves themselves close the loop, so the same
                    // curves go to both lists.
                    AddCurve(profileCurve);
                    AddCurve(additionalProfileCurve);
                }

                newFaces.Add(newFace.Value);
                i++;
                i0++;
            }

            return (newFaces, extFacesA, extFacesB, loopCurves, otherLoopCurves);
        }
        
        /// <returns><see langword="null"/> if no face could be created.</returns>
        private static FaceInfo? GetSweptFace(IwCurve startSweptCurve, IwCurve endSweptCurve, IwCurve startProfileCurve,
            IwCurve? additionalStartProfileCurve, IwCurve endProfileCurve, bool reverseStartProfile, bool reverseEndProfile,
            IwSurface surface, IwOrientationType surfaceOrientation, EdgeInfoCache<IwCurve, IwVertex> cache, double tol)
        {
            // Orders the face's outer loop as start profile, swept edge, end profile, swept edge.
            // Direction and edge reversals follow from reverseStartProfile and the surface
            // orientation, so the loop runs the way the oriented surface expects. An additional
            // start profile curve is placed next to the start profile curve: before it when that
            // curve's use is reversed, after it when it is forward.
            List<EdgeUseInfo> edgeUses;
            if (reverseStartProfile)
            {
                if (surfaceOrientation == IwOrientationType.SameOrientation)
                {
                    edgeUses = [GetEdge(startProfileCurve, true, cache, tol), GetEdge(startSweptCurve, false, cache, tol),
                        GetEdge(endProfileCurve, reverseEndProfile, cache, tol), GetEdge(endSweptCurve, true, cache, tol)];
                    if (additionalStartProfileCurve != null)
                        edgeUses.Insert(0, GetEdge(additionalStartProfileCurve, true, cache, tol));
                }
                else
                {
                    edgeUses = [GetEdge(startProfileCurve, false, cache, tol), GetEdge(endSweptCurve, false, cache, tol),
                        GetEdge(endProfileCurve, !reverseEndProfile, cache, tol), GetEdge(startSweptCurve, true, cache, tol)];
                    if (additionalStartProfileCurve != null)
                        edgeUses.Insert(1, GetEdge(additionalStartProfileCurve, false, cache, tol));
                }
            }
            else
            {
                if (surfaceOrientation == IwOrientationType.SameOrientation)
                {
                    edgeUses = [GetEdge(startProfileCurve, false, cache, tol), GetEdge(endSweptCurve, false, cache, tol),
                        GetEdge(endProfileCurve, reverseEndProfile, cache, tol), GetEdge(startSweptCurve, true, cache, tol)];
                    if (additionalStartProfileCurve != null)
                        edgeUses.Insert(1, GetEdge(additionalStartProfileCurve, false, cache, tol));
                }
                else
                {
                    edgeUses = [GetEdge(startProfileCurve, true, cache, tol), GetEdge(startSweptCurve, false, cache, tol),
                        GetEdge(endProfileCurve, !reverseEndProfile, cache, tol), GetEdge(endSweptCurve, true, cache, tol)];
                    if (additionalStartProfileCurve != null)
                        edgeUses.Insert(0, GetEdge(additionalStartProfileCurve, true, cache, tol));
                }
            }

            // A swept edge from a profile point on a revolution axis collapses to that point (an
            // apex): the loop runs through the point without it, as the cone primitive's does.
            edgeUses.RemoveAll(use => use.Edge.Curve.ApproximateLength(3) < tol);
            LoopInfo outerLoop = new(edgeUses, false);
            return new FaceInfo(surfaceOrientation, surface, outerLoop, []);
        }
        
        /// <summary>
        /// Reads the edge use at index 0 or the second-to-last one. For the four-edge loops laid
        /// out by GetSweptFace, these are the start and end profile edges that miters replace.
        /// </summary>
        private static IwCurve GetLoopCurve(in this FaceInfo face, bool start)
        {
            List<EdgeUseInfo> edgeUses = face.OuterLoop.EdgeUses;
            return edgeUses[(start ? 0 : ^2).GetOffset(edgeUses.Count)].Edge.Curve;
        }

        /// <summary>
        /// Returns the two swept edges beside the chosen profile edge: the last edge use and the
        /// one at index 1 (start) or third from last (end). The pair is swapped for the two layouts
        /// where GetSweptFace lists them the other way round. For four-edge loops the result is
        /// therefore always (swept curve i, swept curve i+1), whatever the layout.
        /// </summary>
        private static (IwCurve startCurve, IwCurve endCurve) GetSweptCurves(
            in this FaceInfo face, bool reverseStartProfile, bool start)
        {
            List<EdgeUseInfo> edgeUses = face.OuterLoop.EdgeUses;
            EdgeUseInfo edgeUse0 = edgeUses[^1];
            EdgeUseInfo edgeUse1 = edgeUses[(start ? 1 : ^3).GetOffset(edgeUses.Count)];
            if ((reverseStartProfile && face.SurfaceOrientation == IwOrientationType.SameOrientation) ||
                (!reverseStartProfile && face.SurfaceOrientation == IwOrientationType.OppositeOrientation))
                Std.Swap(ref edgeUse0, ref edgeUse1);
            return (edgeUse0.Edge.Curve, edgeUse1.Edge.Curve);
        }

        /// <returns><see langword="null"/> if the miter cannot be constructed
        /// or trimmed back satisfactorily.</returns>
        private static MiterData[]? CreateMiterBetweenFaces(in FaceInfo prevFace,
            EdgeInfoCache<IwCurve, IwVertex> prevCache, in FaceInfo nextFace,
            EdgeInfoCache<IwCurve, IwVertex> nextCache, bool reverseStartProfile,
            IwAxis2Placement? miterPlane, bool linearMiter, double distTol)
        {
            // Joins the end of a previous-segment face to the start of the matching next-segment
            // face. Each side is described by its surface, the profile edge being replaced and its
            // two swept edges, and CreateMiterGeometry must succeed in filling in the miter data.
            // With linear miters, each side that got an extension surface also gets an extension
            // face, whose loop must pass ValidateLoop. Finally UpdateFace swaps each face's
            // profile edge for the miter curves, and the extension faces are attached to the
            // returned pair.
            FaceInfo? extFaceA = null, extFaceB = null;
            
            var (sweptCurve10, sweptCurve11) = GetSweptCurves(prevFace, reverseStartProfile, false);
            IwCurve endCurve0 = GetLoopCurve(prevFace, false);
            var (sweptCurve20, sweptCurve21) = GetSweptCurves(nextFace, reverseStartProfile, true);
            IwCurve endCurve1 = GetLoopCurve(nextFace, true);

            var miterEnds = new[]
            {
                new MiterData(prevFace.Surface, endCurve0, sweptCurve10, sweptCurve11),
                new MiterData(nextFace.Surface, endCurve1, sweptCurve20, sweptCurve21)
            };

            if (!CreateMiterGeometry(miterEnds, miterPlane, linearMiter, distTol))
                return null;

            if (linearMiter)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (miterEnds[i].ExtensionSurface != null)
                    {
                        EdgeInfoCache<IwCurve, IwVertex> cache;
                        IwOrientationType orient;
                        if (i == 0)
                        {                        
                            cache = prevCache;
                            orient = prevFace.SurfaceOrientation;
                        }
                        else
                        {                        
                            cache = nextCache;
                            orient = nextFace.SurfaceOrientation;
                        }

                        List<EdgeUseInfo> edgeUses = new();
                        // AddEdges walks the array backwards when reversing, so the chain is
                        // reversed as a whole; AddEdge skips empty slots.
                        void AddEdges(IwCurve[] curves, bool rev)
                        {
                            foreach (IwCurve curve in rev ? curves.Reverse() : curves)
                                AddEdge(curve, rev);
                        }
                        void AddEdge(IwCurve curve, bool rev)
                        {
                            if (curve != null)
                                edgeUses.Add(GetEdge(curve, rev, cache, distTol));
                        }
                        // The next side (i 1) gets the opposite flags from the previous side,
                        // matching how GetSweptFace gives start and end profile edges opposite
                        // flags. In every case the loop visits the extension curves, one extension
                        // swept edge, the extension miter curves and the other extension swept
                        // edge.
                        if (reverseStartProfile ^ (i == 1))
                        {
                            if (orient == IwOrientationType.SameOrientation)
                            {                            
                                AddEdges(miterEnds[i].ExtCurves, true);
                                AddEdge(miterEnds[i].ExtSweptCurves[0], true);
                                AddEdges(miterEnds[i].ExtMiterCurves, false);
                                AddEdge(miterEnds[i].ExtSweptCurves[1], false);
                            }
                            else
                            {                            
                                AddEdges(miterEnds[i].ExtCurves, false);
                                AddEdge(miterEnds[i].ExtSweptCurves[1], true);
                                AddEdges(miterEnds[i].ExtMiterCurves, true);
                                AddEdge(miterEnds[i].ExtSweptCurves[0], false);
                            }
                        }
                        else
                        {
                            if (orient == IwOrientationType.SameOrientation)
                            {                            
                                AddEdges(miterEnds[i].ExtCurves, false);
                                AddEdge(miterEnds[i].ExtSweptCurves[1], false);
                                AddEdges(miterEnds[i].ExtMiterCurves, true);
                                AddEdge(miterEnds[i].ExtSweptCurves[0], true);
                            }
                            else
                            {                            
                                AddEdges(miterEnds[i].ExtCurves, true);
                                AddEdge(miterEnds[i].ExtSweptCurves[0], false);
                                AddEdges(miterEnds[i].ExtMiterCurves, false);
                                AddEdge(miterEnds[i].ExtSweptCurves[1], true);
                            }
                        }
                        if (!ValidateLoop(edgeUses, distTol))
                            return null;

                        var face = new FaceInfo(orient, miterEnds[i].ExtensionSurface!, new LoopInfo(edgeUses, false), null);
                        if (i == 0)
                            extFaceA = face;
                        else
                            extFaceB = face;
                    }
                }
            }

            // The swept curves were handed to CreateMiterGeometry through miterEnds; their cached
            // edge records are refreshed through ChangeCurve before the face loops are rebuilt.
            UpdateEdge(sweptCurve10, prevCache);
            UpdateEdge(sweptCurve11, prevCache);
            UpdateEdge(sweptCurve20, nextCache);
            UpdateEdge(sweptCurve21, nextCache);
            // The previous face's end profile edge sits second to last and the next face's start
            // profile edge first, matching what GetLoopCurve read.
            if (!UpdateFace(prevFace, prevFace.OuterLoop.EdgeUses.Count - 2, prevCache, miterEnds[0], distTol, reverseStartProfile) ||
                !UpdateFace(nextFace, 0, nextCache, miterEnds[1], distTol, reverseStartProfile))
                return null;

            miterEnds[0].ExtensionFace = extFaceA;
            miterEnds[1].ExtensionFace = extFaceB;
            
            return miterEnds;
        }
        
        /// <summary>
        /// Removes the edge use at index and fills the gap with this side's miter curves. It adds
        /// the extension curves when an extension surface exists and the extension miter curves
        /// otherwise. The chain is built backwards from the edge that now follows the gap. Each
        /// round picks the remaining curve whose matching end lies nearest the current point,
        /// inserts it at index ahead of those already placed, and moves the point to the curve's
        /// other end. The rebuilt loop must then pass ValidateLoop.
        /// </summary>
        private static bool UpdateFace(FaceInfo face, int index, EdgeInfoCache<IwCurve, IwVertex> cache,
            MiterData end, double distTol, bool reverseStartProfile)
        {
            List<EdgeUseInfo> edgeUses = face.OuterLoop.EdgeUses;

            IwOrientationType orient = edgeUses[index].OrientationInLoop;
            // opposed tells whether the miter curves run against the loop, derived from the
            // removed edge's orientation and the profile reversal. It decides both which curve end
            // is matched and the orientation of the new edge uses.
            bool opposed = (reverseStartProfile && orient == IwOrientationType.SameOrientation)
                || (!reverseStartProfile && orient == IwOrientationType.OppositeOrientation);
            edgeUses.RemoveAt(index);

            List<IwCurve> curves = end.MiterCurves.Concat(end.ExtensionSurface == null ? end.ExtMiterCurves : end.ExtCurves)
                .Where(c => c != null).ToList();
            IwVector3d startPoint = edgeUses[index].Edge.Curve.GetEndPoint(edgeUses[index].OrientationInLoop == IwOrientationType.SameOrientation);
            while (curves.Any())
            {
                IwCurve closest = null!;
                // Starts from a very large distance so that the first curve measured becomes the
                // first candidate.
                double closestDist = 1.7976931348623158e+307;
                foreach (IwCurve curve in curves)
                {
                    double dist = curve.GetEndPoint(opposed).DistanceBetween(startPoint);
                    if (dist < closestDist)
                    {
                        closest = curve;
                        closestDist = dist;
                    }
                }

                curves.Remove(closest);
                edgeUses.Insert(index, GetEdge(closest, opposed, cache, distTol));
                startPoint = closest.GetEndPoint(!opposed);
            }

            return ValidateLoop(edgeUses, distTol);
        }
        
        /// <summary>
        /// Requires a non-empty loop with no edge shorter than distTol, closed end to end. Each
        /// edge's oriented start must meet the oriented end of the edge before it, starting from
        /// the last edge. Gaps above distTol but below 10 times distTol are closed by editing an
        /// endpoint, and larger gaps fail. Example: with distTol 0.01, a gap of 0.05 is closed and
        /// a gap of 0.2 returns false.
        /// </summary>
        private static bool ValidateLoop(List<EdgeUseInfo> edgeUses, double distTol)
        {
            if (!edgeUses.Any())
                return false;

            EdgeUseInfo lastEdgeUse = edgeUses.Last();
            IwVector3d currEndPoint = lastEdgeUse.OrientationInLoop == IwOrientationType.SameOrientation
                ? lastEdgeUse.Edge.Curve.EndPoint : lastEdgeUse.Edge.Curve.StartPoint;
            foreach (var edgeUse in edgeUses)
            {
                if (edgeUse.Edge.Curve.ApproximateLength(3) < distTol)
                    return false;

                bool opposed = edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation;
                IwVector3d edgeStart = opposed ? edgeUse.Edge.Curve.EndPoint : edgeUse.Edge.Curve.StartPoint;
                double dist = edgeStart.DistanceBetween(currEndPoint);
                if (dist > distTol)
                {
                    if (dist < 10 * distTol)
                    {
                        // A B-spline edge is reshaped to begin at the previous end; for other edge
                        // types the previous edge is reshaped to end at this edge's start instead.
                        bool isBSpline = edgeUse.Edge.Curve is IwBSplineCurve;
                        var changedCurve = isBSpline ? edgeUse.Edge.Curve : lastEdgeUse.Edge.Curve;
                        var fixedEdgeStart = isBSpline ? currEndPoint : edgeStart;
                        var keepStartFixed = isBSpline ? !opposed
                            : lastEdgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation;
                        changedCurve.EditEndPoint(fixedEdgeStart, keepStartFixed);
                    }
                    else
                        return false;
                }

                lastEdgeUse = edgeUse;
                currEndPoint = opposed ? lastEdgeUse.Edge.Curve.StartPoint : lastEdgeUse.Edge.Curve.EndPoint;
            }

            return true;
        }
        
        /// <summary>
        /// Miters every face pair where the previous segment meets the next for the given loops.
        /// The previous shell's last faces, as many as the loops have edge uses, are paired in
        /// order with the next shell's faces. Extension faces are appended to the previous shell
        /// and inserted into the next one. Miter curves are gathered per loop, with previous and
        /// next sides kept apart, and with multiShells set they become the intermediate cap faces
        /// between the shells.
        /// </summary>
        private static bool CreateMitersForLoops(in BrepConstructionData prevData, in BrepConstructionData nextData,
            IEnumerable<LoopInfo> loops, bool reverseStartProfile, bool multiShells, IwAxis2Placement? miterPlane,
            bool linearMiters, double tol)
        {
            List<FaceInfo> prevFaces = prevData.Shell.Faces;
            EdgeInfoCache<IwCurve, IwVertex> prevCache = prevData.EdgeCache;
            List<FaceInfo> nextFaces = nextData.Shell.Faces;
            EdgeInfoCache<IwCurve, IwVertex> nextCache = nextData.EdgeCache;
            List<(List<FaceInfo>, List<IwCurve>)> faceAndCurveLoops = new();
            List<List<IwCurve>> nextCurveLoops = new();
            
            int outerLoopEdgeCount = loops.Sum(loop => loop.EdgeUses.Count);
            // Example: a previous shell of 12 faces with loops of 4 and 3 edge uses gives j 5, so
            // faces 5 to 11 are the ones mitered.
            int j = prevFaces.Count - outerLoopEdgeCount;

            int k = 0;
            foreach (LoopInfo loop in loops)
            {
                List<FaceInfo> faces = new();
                List<IwCurve> curves = new();
                List<IwCurve> otherCurves = new();
                int n = loop.EdgeUses.Count;
                for (int i = 0; i < n; i++)
                {
                    var prevFace = prevFaces[j + i];
                    var nextFace = nextFaces[k + i];
                    var ends = CreateMiterBetweenFaces(prevFace, prevCache, nextFace, nextCache,
                        reverseStartProfile, miterPlane, linearMiters, tol);
                    if (ends == null)
                        return false;

                    if (ends[0].ExtensionFace != null)
                        prevFaces.Add(ends[0].ExtensionFace!.Value);
                    if (ends[1].ExtensionFace != null)
                    {
                        // k is advanced for each inserted extension face, so the later pairs index
                        // past it.
                        nextFaces.Insert(i, ends[1].ExtensionFace!.Value);
                        k++;
                    }
                    
                    faces.Add(nextFace);
                    if (ends[1].ExtensionFace != null)
                        faces.Add(ends[1].ExtensionFace!.Value);
                    for (int o = 0; o < 2; o++)
                    {
                        var miters = ends[o].MiterCurves.Concat(ends[o].ExtMiterCurves);
                        foreach (var miterCurve in miters)
                        {
                            if (miterCurve == null) continue;
                            var curveLoop = o == 0 ? curves : otherCurves;
                            for (int l = curveLoop.Count; l >= 0; l--)
                            {
                                if (l == 0 || curveLoop[l - 1].EndPoint.DistanceBetween(miterCurve.StartPoint) < tol)
                                {
                                    if (l == 0 && curveLoop.Count != 0)
                                        l = curveLoop.Count;

                                    curveLoop.Insert(l, miterCurve);
                                    break;
                                }
                            }
                        }
                    }
                }

                // The next faces and previous-side miter curves of each loop go together, because
                // the cap surface fallback needs to know which face each curve bounds.
                faceAndCurveLoops.Add((faces, curves));
                nextCurveLoops.Add(otherCurves);
                j += n;
                k += n;
            }

            if (multiShells && !CreateIntermediateCapFaces(faceAndCurveLoops, nextCurveLoops, reverseStartProfile,
                miterPlane, prevData, nextData, tol))
                return false;

            return true;
        }
        
        private static FaceInfo? GetCapFace([DisallowNull] Profile3D profile, bool reverse,
            EdgeInfoCache<IwCurve, IwVertex> cache, double tol)
        {
            // Copies each loop into a new list, outer loop first, then builds a face on the
            // profile's plane; a profile with no plane gets no cap face.
            List<List<IwCurve>> curveLoops = new();
            List<IwCurve> outerLoopCurves = [];
            foreach (var c in profile.OuterLoop)
                outerLoopCurves.Add(c);
            curveLoops.Add(outerLoopCurves);

            foreach (var innerLoop in profile.InnerLoops)
            {
                List<IwCurve> innerLoopCurves = [];
                foreach (var c in innerLoop)
                    innerLoopCurves.Add(c);
                curveLoops.Add(innerLoopCurves);
            }
            
            IwPlane? plane = profile.GetProfilePlane();
            if (plane == null)
                return null;
            return GetCapFace(curveLoops, plane, reverse, cache, tol);
        }

        /// <returns><see langword="null"/> if no cap face could be created.</returns>
        private static FaceInfo? GetCapFace(List<List<IwCurve>> curveLoops, IwSurface surface, bool reverse,
            EdgeInfoCache<IwCurve, IwVertex> cache, double tol)
        {
            // Every edge use is forward, the first list becomes the outer loop and the rest inner
            // loops; reverse only flips the face's orientation against its surface.
            List<EdgeUseInfo> outerLoopEdgeUses = new();
            foreach (IwCurve curve in curveLoops.First())
                outerLoopEdgeUses.Add(GetEdge(curve, false, cache, tol));
            List<LoopInfo> innerLoopInfos = new();
            foreach (var innerLoop in curveLoops.Skip(1))
            {
                List<EdgeUseInfo> loopEdgeUses = new();
                foreach (IwCurve curve in innerLoop)
                    loopEdgeUses.Add(GetEdge(curve, false, cache, tol));
                innerLoopInfos.Add(new LoopInfo(loopEdgeUses, false));
            }

            LoopInfo outerLoop = new(outerLoopEdgeUses, false);
            return new FaceInfo(reverse ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation,
                surface, outerLoop, innerLoopInfos);
        }
        
        /// <summary>
        /// Reuses the edge registered for this curve object, or for a line the cache's
        /// straight-edge lookup within distTol. Otherwise it creates a new edge spanning the
        /// curve's natural interval and registers it. Faces that pass the same curve object
        /// therefore share one edge, and reverse only sets the orientation of this use.
        /// </summary>
        private static EdgeUseInfo GetEdge(IwCurve curve, bool reverse, EdgeInfoCache<IwCurve, IwVertex> cache,
            double distTol)
        {
            var edgeInfo = cache.GetEdgeInfo(curve);
            if (edgeInfo == null)
            {
                if (curve is IwLine line)
                    edgeInfo = cache.GetStraightEdgeInfo(line, distTol);

                if (edgeInfo == null)
                {
                    var interval = curve.NaturalInterval;
                    edgeInfo = new EdgeInfo(IwOrientationType.SameOrientation, curve, curve.StartPoint, curve.EndPoint, interval.Min, interval.Max);
                    cache.AddEdgeInfo(curve, edgeInfo);
                }
            }
            return new EdgeUseInfo(reverse ? IwOrientationType.OppositeOrientation :
                IwOrientationType.SameOrientation, edgeInfo);
        } 
        
        /// <summary>
        /// Refreshes the cached edge of a curve through ChangeCurve; a curve with no edge in the
        /// cache is ignored.
        /// </summary>
        private static void UpdateEdge([DisallowNull] IwCurve curve,
            EdgeInfoCache<IwCurve, IwVertex> cache)
        {
            var edgeInfo = cache.GetEdgeInfo(curve);
            edgeInfo?.ChangeCurve(curve);
        }
        
        /// <summary>
        /// Joins the curves into composites and returns one plain curve. A single composite is used
        /// directly. With several, a composite is skipped when it has a plane normal whose dot
        /// product with normal has an absolute value of at most 0.1. Of the rest, the one whose
        /// bounding-box middle is nearest point wins; for example, middles 1 and 3 units away pick
        /// the first. A failed conversion or box returns null, and so does an empty composite list.
        /// </summary>
        private static IwCurve? GetBestFittingCurve(List<IwCurve> curves, in IwVector3d point, IwVector3d? normal, double tol)
        {
            IwCurve? res = null;
            List<IwCompositeCurve> compositeCurves = [];
            IwCompositeCurve.BuildCompositesFromCurves(curves, true, tol,
                15 * tol, 0, 0, 0, 0, compositeCurves, 0.2);

            if (compositeCurves.Count == 1)
                res = compositeCurves.First().GetNonCompositeCurve(tol);
            else
            {
                double dist = 1.7976931348623158e+307;
                foreach (var c in compositeCurves)
                {
                    var curve = c.GetNonCompositeCurve(tol);
                    if (curve == null)
                        return null;
                    if (curve.ApproximateQuasiPlanarCurvePlaneNormal(out var curveNormal)
                        && normal.HasValue && Math.Abs(normal.Value.Dot(curveNormal)) <= 0.1)
                    {
                        continue;
                    }

                    var box = curve.CalculateBoundingBox(false);
                    if (box == null)
                        return null;
                    var midPoint = box.Value.Mid;
                    // Squared distances keep the same order as distances, so the comparison needs
                    // no square root.
                    var candidateDist = midPoint.DistanceBetweenSquared(in point);
                    if (candidateDist < dist)
                    {
                        dist = candidateDist;
                        res = curve;
                    }
                }
            }

            return res;
        }
        
        /// <summary>
        /// Connects the eventually adjusted <paramref name="curve"/> to <paramref name="otherCurve"/>
        /// by extending or trimming <paramref name="otherCurve"/> to <paramref name="curve"/>. If
        /// <paramref name="curve"/> is split at the connection point, the subcurve is returned at
        /// <paramref name="additionalCurve"/>.
        /// </summary>
        /// <param name="additionalCurve">The sub curve of <paramref name="curve"/> if it was split.
        /// <see langword="null"/> if a sub curve was not created.</param>
        /// <param name="splitClosed">If <see langword="true"/> and <paramref name="curve"/> is closed,
        /// <paramref name="curve"/> is re-parametrized to start at the connection point. If <see langword="false"/>,
        /// closed curves are handled like open ones, and <paramref name="curve"/> takes over the connection point
        /// or is split there.</param>
        /// <returns><see langword="false"/> if
        /// <paramref name="curve"/> cannot be re-connected to <paramref name="otherCurve"/>.</returns>
        private static bool ConnectAndTrimCurves(ref IwCurve curve, IwCurve otherCurve,
            bool start, double tol, out IwCurve? additionalCurve, bool splitClosed)
        {
            // Extends or trims otherCurve to meet curve and uses the returned parameter on curve
            // as the connection. If one of curve's ends already lies within tol of the connection
            // point, nothing more happens. A closed curve with splitClosed set is re-started at
            // that point, and closed types other than ellipses and B-splines fail. Otherwise an
            // end between tol and twice tol away is pulled to param. If the point is still off
            // both ends, curve is cut there: curve keeps the part up to param and additionalCurve
            // gets the rest.
            additionalCurve = null;
            double param = otherCurve.ExtendOrTrimToCurve(curve, tol, start);
            // This exact return value from ExtendOrTrimToCurve is treated as no possible
            // connection.
            if(param == 1.234567e6)
                return false;

            var connectPoint = start ? otherCurve.StartPoint : otherCurve.EndPoint;
            if (connectPoint.DistanceBetween(curve.StartPoint) > tol
                && connectPoint.DistanceBetween(curve.EndPoint) > tol)
            {
                if (splitClosed && curve.IsClosed())
                {
                    if (curve is IwEllipse ellipse)
                    {
                        ellipse.STEPInversion(connectPoint, out double cutAngleDegree);
                        // The ellipse gets a full 360-degree interval starting at the connection
                        // angle, so both its start and its end fall on the connection point.
                        ellipse.AdjustSTEPInterval(new IwExtent1d(cutAngleDegree, cutAngleDegree + 360));
                    }
                    else if (curve is IwBSplineCurve bSpline)
                        curve = bSpline.CreateBySplitAndJoinClosed(param);
                    else
                        return false;
                }
                else
                {
                    // Example with tol 0.1: a start point 0.15 away is moved to param, while one
                    // 0.3 away is left as is, and the curve is cut instead if its end is also far.
                    double distTol2 = tol * 2;
                    if (connectPoint.DistanceBetween(curve.StartPoint) > tol
                        && connectPoint.DistanceBetween(curve.StartPoint) < distTol2)
                    {
                        var interval = curve.STEPInterval;
                        curve.AdjustSTEPInterval(new IwExtent1d(param, interval.Max));
                    }
                    if (connectPoint.DistanceBetween(curve.EndPoint) > tol
                        && connectPoint.DistanceBetween(curve.EndPoint) < distTol2)
                    {
                        var interval = curve.STEPInterval;
                        curve.AdjustSTEPInterval(new IwExtent1d(interval.Min, param));
                    }
                    if (connectPoint.DistanceBetween(curve.StartPoint) > tol
                        && connectPoint.DistanceBetween(curve.EndPoint) > tol)
                    {
                        var interval = curve.NaturalInterval;
                        var iv1 = new IwExtent1d(interval.Min, param);
                        var iv2 = new IwExtent1d(param, interval.Max);
                        curve.Copy(out additionalCurve);
                        curve.Trim(ref iv1);
                        additionalCurve.Trim(ref iv2);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reduces a composite to one curve. A single segment gives its parent curve. An elliptic
        /// composite is joined arc by arc with a tolerance of 20 times distTol. Anything else
        /// becomes one NURBS, whose end is snapped onto its start when the gap lies between distTol
        /// and twice distTol.
        /// </summary>
        private static IwCurve? GetNonCompositeCurve(this IwCompositeCurve compositeCurve, double distTol)
        {
            if (compositeCurve.GetNumSegments() == 1)
                return compositeCurve.GetCurveSegment(0).m_pParentCurve;

            if (compositeCurve.CompositeCurveIsEllipse())
            {
                IwCurve res = compositeCurve.GetCurveSegment(0).m_pParentCurve;
                if (compositeCurve.GetNumSegments() > 1)
                {
                    for (int i = 1; i < compositeCurve.GetNumSegments(); i++)
                    {
                        if (res is IwEllipse ellipse
                            && compositeCurve.GetCurveSegment(i).m_pParentCurve is IwEllipse ellipse2)
                        {
                            // A pair that is not two ellipses is skipped and leaves res unchanged.
                            res = ellipse.JoinWith(ellipse.NaturalInterval, ellipse2, ellipse2.NaturalInterval,
                                null, 20 * distTol);
                        }
                    }
                }
                return res;
            }

            compositeCurve.MakeCompositeNurb(out IwBSplineCurve nurb);
            var dist = nurb.EndPoint.DistanceBetween(nurb.StartPoint);
            if (distTol < dist && dist < distTol * 2)
                nurb.EditEndPoint(nurb.StartPoint, false);
            return nurb;
        }
        
        private static bool CreateIntermediateCapFaces(
            List<(List<FaceInfo> faces, List<IwCurve>)> faceAndCurveLoops, List<List<IwCurve>> nextCurveLoops,
            bool reverseStartProfile, IwAxis2Placement? miterPlane, in BrepConstructionData prevData, in BrepConstructionData nextData, double tol)
        {
            // Makes one cap surface from the previous-side miter curve loops. With a miter plane
            // it is that plane, sized to the curves' bounding box expanded by a relative factor of
            // 1.01. Otherwise it is a planar patch through the loops. If no planar patch can be
            // made, it is a B-spline patch fitted to each curve together with the surface and
            // orientation of the face that curve bounds.
            List<List<IwCurve>> curveLoops = faceAndCurveLoops.Select(e => e.Item2).ToList();
            
            IwSurface? capSurface = null;
            if (miterPlane != null)
            {
                var b = new IwExtent3dBuilder();
                foreach (var loop in curveLoops)
                {
                    foreach (var curve in loop)
                    {
                        var box = curve.CalculateBoundingBox(false);
                        b.AddExtent(in box);
                    }
                }

                var extent = b.ToExtent(0);
                if (extent == null)
                    return false;
                var extRel = extent.Value.GetRelativeExpanded(1.01);
                capSurface = IwPlane.CreatePlaneUsingBoundingBox(miterPlane.Value, extRel);
            }
            else
            {
                capSurface = GeometryUtilities.CreatePlanarPatchSurface(curveLoops, tol);
                if (capSurface == null)
                {
                    // Each curve must belong to exactly one face of its loop, found through its
                    // edge in nextData's cache, with the straight-edge lookup for lines; zero or
                    // several matching faces fail.
                    List<List<(IwCurve, IwSurface, IwOrientationType)>> curvesAndSurfaces = [];
                    foreach (var (faces, curves) in faceAndCurveLoops)
                    {
                        List<(IwCurve curve, IwSurface srf, IwOrientationType orient)> cs = [];
                        foreach (var curve in curves)
                        {
                            var edge = nextData.EdgeCache.GetEdgeInfo(curve);
                            if (edge == null && curve is IwLine line)
                                edge = nextData.EdgeCache.GetStraightEdgeInfo(line, tol);

                            static bool FaceContainsCurve(FaceInfo face, EdgeInfo edge)
                                => face.OuterLoop.EdgeUses.Where(edgeUse => edgeUse.Edge == edge).Any();
                            var edgeFaces = faces.Where(face => FaceContainsCurve(face, edge));
                            if (edgeFaces.Count() != 1)
                                return false;
                            cs.Add((curve, edgeFaces.Single().Surface, edgeFaces.Single().SurfaceOrientation));
                        }
                        curvesAndSurfaces.Add(cs);
                    }
                    capSurface = curvesAndSurfaces.CreateBSplinePatchSurface(tol);
                    if (capSurface == null)
                    {
                        IwAssert.Fails("Cannot create a BSpline patch surface");
                        return false;
                    }
                }
            }

            // The previous shell gets the cap appended, built from the previous-side curves with
            // the orientation set by reverseStartProfile. The next shell gets a copy of the
            // surface inserted at its front, built from the next-side curves and oriented the
            // other way. Each shell thus has its own cap surface, and each cap's edges sit in that
            // shell's cache.
            var prevCapFace = GetCapFace(curveLoops, capSurface, reverseStartProfile, prevData.EdgeCache, tol);
            if (prevCapFace == null)
                return false;
            prevData.Shell.Faces.Add(prevCapFace.Value);
            capSurface.Copy(out IwSurface oppositeCapSurface);
            var nextCapFace = GetCapFace(nextCurveLoops, oppositeCapSurface, !reverseStartProfile, nextData.EdgeCache, tol);
            if (nextCapFace == null)
                return false;
            nextData.Shell.Faces.Insert(0, nextCapFace.Value);

            return true;
        }
        
        /// <summary>
        /// Replaces, in place in the outer loop and every inner loop, each curve that IsLine
        /// reports as straight but that is not an IwLine, using an IwLine between the same end
        /// points. Loop lengths and order stay the same, so indices into the loops remain valid.
        /// </summary>
        private static void ConvertToAnalytic(this Profile2D profile)
        {
            foreach (var loop in profile.InnerLoops.Prepend(profile.OuterLoop))
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    IwCurve curve = loop[i];
                    if (curve.IsLine() && curve is not IwLine)
                    {
                        IwLine.CreateLineSegment(3, curve.StartPoint, curve.EndPoint, out IwLine line);
                        loop[i] = line;
                    }
                }
            }
        }
        
        /// <summary>
        /// Side surfaces and sweep directions per profile curve, indexed like the outer loop and
        /// inner loops. The fields are readonly references to mutable lists, so copies of the
        /// struct share the lists and the Replace methods change what every copy sees.
        /// </summary>
        private struct SideSurfaces(List<IwSurface> outerLoopSurfaces, List<List<IwSurface>> innerLoopSurfaces,
            List<IwSrfParamType> outerLoopSweepDirs, List<List<IwSrfParamType>> innerLoopSweepDirs)
        {
            public readonly List<IwSurface> OuterLoopSurfaces = outerLoopSurfaces;
            public readonly List<List<IwSurface>> InnerLoopSurfaces = innerLoopSurfaces;

            public readonly List<IwSrfParamType> OuterLoopSweepDirs = outerLoopSweepDirs;
            public readonly List<List<IwSrfParamType>> InnerLoopSweepDirs = innerLoopSweepDirs;

            public void ReplaceOuterSurface(int surfIndex, IwSurface replacement)
                => OuterLoopSurfaces[surfIndex] = replacement;

            public void ReplaceInnerSurface(int loopIndex, int surfIndex, IwSurface replacement)
                => InnerLoopSurfaces[loopIndex][surfIndex] = replacement;
        }

        /// <summary>
        /// Swept edge curves and their orientations for the outer loop and for each inner loop, in
        /// the order given by the per-loop derivation.
        /// </summary>
        private struct SweptCurvesAndOrientations(List<IwCurve> outerLoopSweptCurves, List<IwOrientationType> outerLoopOrientations,
            List<List<IwCurve>> innerLoopSweptCurves, List<List<IwOrientationType>> innerLoopOrientations)
        {
            public readonly List<IwCurve> OuterLoopSweptCurves = outerLoopSweptCurves;
            public readonly List<List<IwCurve>> InnerLoopSweptCurves = innerLoopSweptCurves;

            public readonly List<IwOrientationType> OuterLoopOrientations = outerLoopOrientations;
            public readonly List<List<IwOrientationType>> InnerLoopOrientations = innerLoopOrientations;
        }
        
        /// <summary>
        /// Working data for one side of a miter: the face surface, the profile edge being replaced
        /// and its swept edges, which collapse to one entry when both are the same curve object.
        /// The arrays are shared between copies of the struct, so curves filled in through a copy
        /// show in the original; ExtensionSurface and ExtensionFace are plain fields and do not.
        /// </summary>
        private struct MiterData(IwSurface surface, IwCurve endCurve, IwCurve sweptCurve0, IwCurve sweptCurve1)
        {
            public readonly IwSurface Surface = surface;
            public readonly IwCurve EndCurve = endCurve;
            public readonly IwCurve[] SweptCurves = ReferenceEquals(sweptCurve0, sweptCurve1) ? [sweptCurve0]
                : [sweptCurve0, sweptCurve1];
            /// <summary>
            /// Up to three miter curves; the two-slot arrays hold the curves for an optional
            /// extension face.
            /// </summary>
            public readonly IwCurve[] MiterCurves = new IwCurve[3];
            public IwSurface? ExtensionSurface = null;
            public readonly IwCurve[] ExtCurves = new IwCurve[2];
            public readonly IwCurve[] ExtMiterCurves = new IwCurve[2];
            public readonly IwCurve[] ExtSweptCurves = new IwCurve[2];
            public FaceInfo? ExtensionFace = null;

            /// <summary>
            /// Sets the first miter curve to a straight line between the swept edges' start or end
            /// points, and widens Surface to contain both points.
            /// </summary>
            public readonly void CreateMiterLine(bool start)
            {
                var ends = SweptCurves.Select(c => start ? c.StartPoint : c.EndPoint).ToList();
                IwLine.CreateLineSegment(3, ends[0], ends[1], out IwLine line);
                MiterCurves[0] = line;

                GeometryUtilities.ExtendToIncludePoints(Surface, ends);
            }

            /// <summary>
            /// Fills the first empty slot of the chosen array; when every slot is taken the curve
            /// is dropped.
            /// </summary>
            public readonly void AddMiterCurve(IwCurve curve, bool ext)
            {
                IwCurve[] curves = ext ? ExtMiterCurves : MiterCurves;
                for (int i = 0; i < curves.Length; i++)
                {
                    if (curves[i] == null)
                    {
                        curves[i] = curve;
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only cones give a direction, U when the end curve is straight and V otherwise; any other
        /// surface gives null.
        /// </summary>
        internal static IwSrfParamType? GetConeIsoDirection(IwSurface surface, IwCurve endCurve)
        {
            if (surface is not IwCone)
                return null;
            
            return endCurve.IsLine() ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
        }

        /// <summary>
        /// reverse swaps the end points, so the line then runs from end to start.
        /// </summary>
        internal static IwCurve CreateLine(IwVector3d start, IwVector3d end, bool reverse)
        {
            if (reverse)
                Std.Swap(ref start, ref end);
            return IwCurve.CreateLineSegment(3, true, start,
                end);
        }
        
        /// <summary>
        /// Builds a line between the two points that GetEndPoint gives for the same flag on each
        /// curve.
        /// </summary>
        internal static IwCurve ConnectCurveEnds(IwCurve curve0, IwCurve curve1, bool connectStarts)
            => IwCurve.CreateLineSegment(3, true, curve0.GetEndPoint(connectStarts),
                curve1.GetEndPoint(connectStarts));
    }
}
