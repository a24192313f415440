/*
 * Builds trimmed faces on a B-rep from model-space trim curves, then repairs their UV trim data,
 * loop order and loop orientation. TrimSurfaceWithModelSpaceCurves is the core path. It checks the
 * flag combinations and builds one face on a G1 surface or several faces otherwise. It then
 * optionally cuts the faces at seams, recreates missing UV trims, reorders or reorients loops and
 * runs CheckFaces. TrimSurfaceWithModelSpaceCurvesRotateSeam wraps it for closed surfaces: it runs
 * trial trims on copied curves into throwaway breps to choose the surface orientation and the
 * re-seamed surface that yields the fewest faces. SplitAtSeams and SplitAtTouchingCorners cut a
 * face with isoparametric curves while temporarily switching the brep's EditingEnabled and
 * MakeComposites flags; the remaining helpers read UV endpoints, measure curves through the
 * surface, detect iso curves and mirror control points.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
	/// <summary>
	/// Stateless helper class: every member is static and works only on the breps, faces, loops and
	/// curves passed in.
	/// </summary>
	public class IwTrimmingTools
	{
		/// <summary>
		/// Returns a new list holding a copy of each curve, in the same order (empty in, empty
		/// out). Every trial trim below takes its curves from here, so trials never receive the
		/// caller's curve objects.
		/// </summary>
		public static List<IwCurve> Copy3DTrimCUrves(List<IwCurve> curves)
		{
			var out_curves = new List<IwCurve>();
			foreach (var curve in curves)
			{
				curve.Copy(out var copyOfCurve);
				out_curves.Add(copyOfCurve);
			}
			return out_curves;
		}

		/// <summary>
		/// Only used when the surface is closed in U or V: trial trims on copies choose the
		/// orientation and the seam placement, and then one real trim goes into pRegion. Every trim
		/// in this method uses the tolerance of pRegion's brep.
		/// </summary>
		public static void TrimSurfaceWithModelSpaceCurvesRotateSeam(
			IwRegion pRegion,
			double d3DTolerance,
			List<int> curveLoops,
			List<IwCurve> curves3D,
			List<IwOrientationType> curveOrientations,
			List<IwVector3d>? loopPoints,
			IwSurface pSurface,
			IwExtent2d crUVDomain,
			IwOrientationType surfOrientation,
			bool bFirstLoopIsOuterLoop,
			bool bLoopsAreOrientedCorrectly,
			bool bLoopMayCrossASeam,
			bool bSkipAdvancedChecks,
			out IwSurface? resultingSurface)
		{
			// Starts as the caller's surface and is replaced by whatever surface the seam search
			// returns.
			IwSurface loc_surf = pSurface;
			var brep = pRegion.Brep;
			// Closedness is tested over the full natural domain. When neither direction is closed,
			// control skips straight to the final trim with the caller's surface and orientation
			// unchanged.
			bool isUClosed = loc_surf.IsClosed(loc_surf.NaturalUVDomain, IwSrfParamType.UDirection);
			bool isVClosed = loc_surf.IsClosed(loc_surf.NaturalUVDomain, IwSrfParamType.VDirection);
			if (isUClosed || isVClosed)
			{
				// The trial runs on a surface copy and on curve copies, so it does not touch the
				// caller's surface or curves.
				loc_surf.Copy(out var workingCopyOfSurface);
				List<IwCurve> curveCopy = Copy3DTrimCUrves(curves3D);

				// The union of the input curves' boxes is the reference size that the trial result
				// is compared against.
				IwExtent3dBuilder builder = new IwExtent3dBuilder();
				foreach (var curve in curves3D)
				{
					var extent = curve.CalculateBoundingBox(false);
					builder.AddExtent(in extent);
				}
				IwExtent3d? originalBBox = builder.ToExtent(0);

				// An empty curve list produces no box; the method then returns a null surface
				// without trimming anything.
				if (!originalBBox.HasValue)
				{
					resultingSurface = null;
					return;
				}

				// The throwaway brep takes the real brep's tolerance so the trial behaves like the
				// final trim; advanced checks are skipped in the trial.
				var tempBrep = new IwBrep();
				tempBrep.SetTolerance(brep.Tolerance);
				TrimSurfaceWithModelSpaceCurves(
					tempBrep.InfiniteRegion,
					tempBrep.Tolerance,
					curveLoops,
					curveCopy,
					curveOrientations,
					loopPoints,
					workingCopyOfSurface,
					workingCopyOfSurface.NaturalUVDomain,
					surfOrientation,
					bFirstLoopIsOuterLoop,
					bLoopsAreOrientedCorrectly,
					bLoopMayCrossASeam,
					true);

				var bbox = tempBrep.CalculateBoundingBox(true);

				// A trial that produced no geometry also ends the method with a null surface and
				// no real trim.
				if (!bbox.HasValue)
				{
					resultingSurface = null;
					return;
				}

				IwExtent3d tempBrepExtent = bbox.Value;
				List<IwEdge> edges = new List<IwEdge>();
				tempBrep.GetEdges(edges);

				// A trial result that is much larger than the curves and has more edges than there
				// are curves is taken as the wrong side having been kept, so the orientation is
				// flipped. Example: curves' diagonal 10, trial diagonal 25 (more than 20) with 6
				// edges against 4 curves flips Same to Opposite. Any value other than Opposite,
				// Unknown included, becomes Opposite.
				if (tempBrepExtent.DiagonalVector.Length() > 2 * originalBBox.Value.DiagonalVector.Length() && edges.Count > curves3D.Count)
				{
					if (surfOrientation == IwOrientationType.OppositeOrientation)
						surfOrientation = IwOrientationType.SameOrientation;
					else
						surfOrientation = IwOrientationType.OppositeOrientation;
				}
			}

			// Can we find a better trim surface that does not have a seam?
			if (isUClosed)
			{
				// The U search runs first, and the V search then starts from whatever surface the
				// U search picked.
				SelectBestTrimSurfaceToRemoveSeam(brep.Tolerance, curveLoops, curves3D, curveOrientations, loopPoints, loc_surf, crUVDomain, surfOrientation, IwSrfParamType.UDirection, out var rBetterSurface); loc_surf = rBetterSurface;
			}
			if (isVClosed)
			{
				SelectBestTrimSurfaceToRemoveSeam(brep.Tolerance, curveLoops, curves3D, curveOrientations, loopPoints, loc_surf, crUVDomain, surfOrientation, IwSrfParamType.VDirection, out var rBetterSurface); loc_surf = rBetterSurface;
			}

			// set the out surface
			resultingSurface = loc_surf;

			// now call the normal one
			TrimSurfaceWithModelSpaceCurves(
					pRegion,
					brep.Tolerance,
					curveLoops,
					curves3D,
					curveOrientations,
					loopPoints,
					loc_surf,
					loc_surf.NaturalUVDomain,
					surfOrientation,
					bFirstLoopIsOuterLoop,
					bLoopsAreOrientedCorrectly,
					bLoopMayCrossASeam,
					bSkipAdvancedChecks);

		}

		/// <summary>
		/// Sets resultingSurface to a copy of baseSurface and measures, with a trial trim, how many
		/// faces that surface produces. For B-spline bases it then re-seams copies at each slice
		/// position and keeps the copy giving the fewest faces. If the baseline trial leaves no
		/// IwCFace owner, the plain copy is returned.
		/// </summary>
		private static void SelectBestTrimSurfaceToRemoveSeam(
			double tolerance,
			List<int> curveLoops,
			List<IwCurve> curves3D,
			List<IwOrientationType> curveOrientations,
			List<IwVector3d>? loopPoints,
			IwSurface baseSurface,
			IwExtent2d crUVDomain,
			IwOrientationType surfOrientation,
			IwSrfParamType direction,
			out IwSurface? resultingSurface
		)
		{

			// Slice positions passed to CreateBySplitAndJoinClosed, tried in this order.
			List<double> locations = new List<double>
			{
				0.25, 0.5, 0.75,
			};

			IwSurface testSurface;
			var tempBrep = new IwBrep();
			tempBrep.SetTolerance(tolerance);
			// Two separate copies: one is the default result and the other is consumed by the
			// baseline trial.
			baseSurface.Copy(out var workingCopyOfSurface);
			resultingSurface = workingCopyOfSurface;
			baseSurface.Copy(out testSurface);

			List<IwCurve> curveCopy = Copy3DTrimCUrves(curves3D);

			// All four flags are true, so the trial treats the first loop as outer and the loops
			// as oriented, cuts at seams, and skips advanced checks.
			TrimSurfaceWithModelSpaceCurves(
					tempBrep.InfiniteRegion,
					tempBrep.Tolerance,
					curveLoops,
					curveCopy,
					curveOrientations,
					loopPoints,
					testSurface,
					testSurface.NaturalUVDomain,
					surfOrientation,
					true,
					true,
					true,
					true);

			if (testSurface.OwningFace is IwCFace)
			{
				// The face count of the baseline trial is the number that every re-seamed
				// candidate has to beat.
				int minFaces = ((IwCFace)testSurface.OwningFace).GetNumberOfFaces();
				if (baseSurface is IwBSplineSurface)
				{
					foreach (double sliceLocation in locations)
					{
						// Each slice starts from a fresh copy of the base surface; the
						// intermediate spline representation is unlinked once the re-seamed
						// surface exists.
						baseSurface.Copy(out testSurface);
						IwBSplineSurface sliceSurface = testSurface.GetSplineRepresentation();
						sliceSurface.CreateBySplitAndJoinClosed(direction, sliceLocation, out IwBSplineSurface newSurface);
						sliceSurface.Unlink();
						// Fresh curve copies are made for every trial.
						curveCopy = Copy3DTrimCUrves(curves3D);
						TrimSurfaceWithModelSpaceCurves(
							tempBrep.InfiniteRegion,
							tempBrep.Tolerance,
							curveLoops,
							curveCopy,
							curveOrientations,
							loopPoints,
							newSurface,
							newSurface.NaturalUVDomain,
							surfOrientation,
							true,
							true,
							true,
							true);

						IwCFace face = newSurface.OwningFace as IwCFace;
						int numFaces = 0;
						if (face != null)
						{
							numFaces = face.GetNumberOfFaces();

						}
						// A candidate wins when it gives strictly fewer faces, or when it leaves
						// no IwCFace owner (counted as 0). Example: baseline 3, slice 0.25 gives 2
						// and is kept, slice 0.5 gives 2 and is not kept, slice 0.75 gives 1 and
						// is kept. The result held before is unlinked before the copy replaces it.
						if (face == null || numFaces < minFaces)
						{
							minFaces = numFaces;
							newSurface.Copy(out var c1);
							if (resultingSurface != null)
							{
								resultingSurface.Unlink();
							}

							resultingSurface = c1;
						}
						// Zero faces cannot be beaten, so the remaining slices are not tried.
						if (minFaces == 0)
						{
							break;
						}
					}
				}

			}
		}

		/// <summary>
		/// Preconditions: pRegion belongs to a brep; the loops are oriented or the first loop is
		/// outer; and a loop that may cross a seam requires oriented loops. The brep's tolerance is
		/// overwritten with d3DTolerance and left that way.
		/// </summary>
		public static void TrimSurfaceWithModelSpaceCurves(
			IwRegion pRegion,
			double d3DTolerance,
			List<int> crCurveLoops,
			List<IwCurve> cp3DCurves,
			List<IwOrientationType> crCurveOrientations,
			List<IwVector3d>? crLoopPoints,
			IwSurface pSurface,
			IwExtent2d crUVDomain,
			IwOrientationType eSurfaceOrientation,
			bool bFirstLoopIsOuterLoop,
			bool bLoopsAreOrientedCorrectly,
			bool bLoopMayCrossASeam,
			bool bSkipAdvancedChecks)
		{
			IwAssert.NotNull(pRegion);
			IwBrep brep = pRegion.Brep;
			IwAssert.NotNull(brep);
			IwAssert.IsTrue(bLoopsAreOrientedCorrectly || bFirstLoopIsOuterLoop);
			if (bLoopMayCrossASeam)
			{
				IwAssert.IsTrue(bLoopsAreOrientedCorrectly);
			}
			// force our computations to use the veritfy tolerance
			brep.SetTolerance(d3DTolerance);
			bool isSurfaceAtLeast_G1;
			SurfaceContinuityCheck(pSurface, out isSurfaceAtLeast_G1);
			// A surface that is not at least G1 gives no orientation to compute loop orientation
			// from, so the caller must supply oriented loops.
			if (!isSurfaceAtLeast_G1 && !bLoopsAreOrientedCorrectly)
			{
				IwAssert.Fails();  // can't compute orientation without surface differentation
			}

			var faces = new List<IwFace>();

			IwRegion newRegion;
			IwShell newShell;

			if (isSurfaceAtLeast_G1)
			{
				// build topology
				IwFace newFace;

				// On a G1 surface the brep builds a single face from all the loops.
				brep.MakeFaceWithCurves(
					pRegion,
					crCurveLoops,
					cp3DCurves,
					null,
					crCurveOrientations,
					crLoopPoints,
					pSurface,
					crUVDomain,
					eSurfaceOrientation,
					out newRegion,
					out newShell,
					out newFace);
				// A null face ends the method at once, with no seam splitting and no checks.
				if (newFace == null)
					return;
				faces.Add(newFace);
			}
			else
			{
				// On a surface that is not G1, the brep may build several faces into the list.
				brep.MakeFacesWithCurves(
					pRegion,
					crCurveLoops,
					cp3DCurves,
					null,
					crCurveOrientations,
					crLoopPoints,
					pSurface,
					crUVDomain,
					eSurfaceOrientation,
					out newRegion,
					out newShell,
					faces);

				// Clearing here makes AreUVCurvesPresent report false later, so the advanced
				// checks recreate the UV trims, but only when bSkipAdvancedChecks is false.
				for (int i = 0; i < faces.Count; i++)
					//New uv trim curves have been computed.
					ClearUVTrimCurves(faces[i]);
			}

			if (bLoopMayCrossASeam)
			{
				List<IwFace> checkFaces = new List<IwFace>();
				// The loop walks a snapshot because pieces split off are appended to faces.
				// Appended pieces are not split again, but the later checks do see them.
				foreach (IwFace face in new List<IwFace>(faces))
				{
					if (face != null)
					{
						checkFaces.Clear();
						SplitAtSeams(face.Tolerance, face, checkFaces, false);
						if (checkFaces.Count > 0)
						{
							faces.AddRange(checkFaces);
						}
					}
				}
			}


			// Runs on every face, split pieces included: UV trims are created if missing, then the
			// loops are reordered (oriented input) or seam-repaired and reoriented, and finally
			// every face is checked.
			if (!bSkipAdvancedChecks)
			{
				// after we make these faces, we need to see that UV booklets make sense
				for (int i = 0; i < faces.Count; i++)
				{
					if (!AreUVCurvesPresent(faces[i]))
						CreateUVTrimCurves(faces[i]);

					if (bLoopsAreOrientedCorrectly)
						FixTrimLoopOrder(faces[i], out var b);
					else
					{
						// The following calls are needed because the orienting algorithm used below
						// does not work if the trim curves stop exactly at either end of a seam.
						FixBackwardsOuterLoopOnSeam(faces[i], out var b);

						// Treats loop 0 of the face as the outer loop.
						FixTrimLoopOrientation(faces[i], out var number_loops_fixed);
					}
				}

				// check that the faces are closed with the orientation correct
				CheckFaces(faces, d3DTolerance);
			}
		}

		/// <summary>
		/// Checks only the primary loopuse's edgeuses and returns false at the first one without a
		/// UV trim; a loop without edgeuses counts as present.
		/// </summary>
		private static bool AreUVCurvesPresent(IwLoop pLoop)
		{

			// we only have to look at one of the uses
			pLoop.GetLoopuses(out var primary_loopuse, out var other_use);
			var edgeuses = new List<IwEdgeuse>();
			primary_loopuse.GetEdgeuses(edgeuses);

			for (int i = 0; i < edgeuses.Count; i++)
			{
				if (edgeuses[i].UVTrimCurve == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True only if every loop has all its UV trims; a face with no loops gives true.
		/// </summary>
		private static bool AreUVCurvesPresent(IwFace pFace)
		{
			var loops = new List<IwLoop>();
			pFace.GetLoops(loops);

			for (int i = 0; i < loops.Count; i++)
			{
				if (!AreUVCurvesPresent(loops[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Recreates the face's UV trims; all error figures reported by the face are discarded.
		/// </summary>
		public static void CreateUVTrimCurves(IwFace pFace)
		{
			pFace.CreateTrimCurves(
					false,
					null,
					null,
					out var dCurveParametricSpaceWorstErrorFound,
					out var dCurveSpaceErrorFound,
					out var dLargestCurveModelSpaceErrorFound,
					out var dLargestParametricSpaceError,
					out var dLargestModelSpaceError,
					out var dRecommended3DTolerance);
		}

		/// <summary>
		/// Each face that is not disposed gets new UV trims and its naturally-trimmed flag. Faces
		/// whose trim creation fails or throws are deleted only after the loop, so the face list is
		/// never changed while it is being walked.
		/// </summary>
		public static void CreateUVTrimCurves(IwBrep pBrep)
		{
			var faces = new List<IwFace>();
			pBrep.GetFaces(faces);
			int numFaces = faces.Count;
			if (numFaces == 0)
				return;
			var badFaces = new List<IwFace>();
			for (int i = 0; i < numFaces; i++)
			{
				IwFace pFace = faces[i];
				if (pFace.IsDisposed)
					continue;

				IwStatus eTrim;
				try
				{
					eTrim = pFace.CreateTrimCurvesWithError(
						true,
						null,
						null,
						out double dCurveParametricSpaceWorstErrorFound,
						out _ /*dCurveSpaceErrorFound*/,
						out _ /*dLargestCurveModelSpaceErrorFound*/,
						out _ /*dLargestParametricSpaceError*/,
						out _ /*dLargestModelSpaceError*/,
						out _ /*dRecommended3DTolerance*/);
					if (eTrim != IwStatus.Success)
					{
						//Invalid get rid of the face as it is probably a sliver.
						badFaces.Add(pFace);
						continue;
					}
				}
				catch
				{
					badFaces.Add(pFace);
					continue;
				}

				// we may be able to tag the face as naturally trimmed
				bool bNaturallyTrimmed;
				// The value read here is overwritten by the out argument of the next call.
				IwExtent2d naturallyTrimmedUVDomain = pFace.UVDomain;
				pFace.FindIfNaturallyTrimmed(out naturallyTrimmedUVDomain,
					out bNaturallyTrimmed);
				// A naturally trimmed face also takes the domain that was found as its UV domain.
				if (bNaturallyTrimmed)
				{
					pFace.SetIsNaturallyTrimmed(true);
					pFace.UVDomain = naturallyTrimmedUVDomain;
				}
				else
					pFace.SetIsNaturallyTrimmed(false);
				// The surface cache is cleared for every face that got new UV trims.
				pFace.Surface.ClearCache();
			}
			if (badFaces.Count > 0)
				foreach (IwFace badFace in badFaces)
				{
					pBrep.DeleteFace(badFace);
				}
		}

		/// <summary>
		/// Nulls the UV trim of every upward edgeuse of the face so that it is rebuilt later.
		/// </summary>
		private static void ClearUVTrimCurves(IwFace pFace)
		{
			var edgeuses = pFace.EnumerateUpwardEdgeuses();
			foreach (var edgeuse in edgeuses)
			{
				edgeuse.SetUVTrimCurve(null);
			}
		}
		public static void ClearUVTrimCurves(IwBrep pBrep)
		{
			var faces = new List<IwFace>();
			pBrep.GetFaces(faces);
			for (int i = 0; i < faces.Count; i++)
				ClearUVTrimCurves(faces[i]);
		}

		/// <summary>
		/// Clear and then recreate; for a whole brep, faces whose recreation fails are deleted.
		/// </summary>
		public static void RedropUVTrimCurves(IwFace pFace)
		{
			ClearUVTrimCurves(pFace);
			CreateUVTrimCurves(pFace);
		}
		public static void RedropUVTrimCurves(IwBrep pBrep)
		{
			ClearUVTrimCurves(pBrep);
			CreateUVTrimCurves(pBrep);
		}

		/// <summary>
		/// Tests the two opposite corners of the surface's natural domain for singularities. Each
		/// face edge that passes through such a pole without ending there is split at the pole. The
		/// brep's editing flag is restored even if an exception is thrown.
		/// </summary>
		public static void SplitFaceEdgesAtPoles(IwFace pFace)
		{

			double dTolerance = pFace.Tolerance;
			IwBrep pBrep = pFace.Brep;
			bool bWasEditing = pBrep.EditingEnabled;
			pBrep.EditingEnabled = true;
			try
			{
				IwSurface pSurface = pFace.Surface;
				IwAssert.NotNull(pSurface);
				IwExtent2d oUVDomain = pSurface.NaturalUVDomain;
				// Normalized corners (min,min) and (max,max); the other two corners are not
				// tested.
				var loc_vertices = new[] { oUVDomain.Evaluate(0, 0), oUVDomain.Evaluate(1, 1) };

				for (int i = 0; i < 2; i++)
				{
					if (pSurface.IsSingularity(loc_vertices[i], pFace.Tolerance, out _))
					{
						pSurface.EvaluatePoint(loc_vertices[i], out IwVector3d crPoint);
						var edges = new List<IwEdge>();
						// Edges are fetched again for each pole because the first pole may already
						// have split some.
						pFace.GetEdges(edges);
						for (int j = 0; j < edges.Count; j++)
						{
							IwEdge pEdge = edges[j];
							IwCurve pCurve = pEdge.Curve;
							IwAssert.NotNull(pCurve);
							IwVertex pVertexStart = pEdge.Vertex;
							IwVertex pVertexEnd = pEdge.GetOtherVertex(pVertexStart);

							// An edge that already has a vertex at the pole, within that vertex's
							// tolerance, needs no split.
							if (crPoint.DistanceBetween(pVertexStart.Point) < pVertexStart.Tolerance)
								continue;
							if (crPoint.DistanceBetween(pVertexEnd.Point) < pVertexEnd.Tolerance)
								continue;

							IwExtent1d oInterval = pEdge.Interval;
							pCurve.DropPoint(oInterval,
								crPoint,
								null,
								dTolerance,
								null,
								out bool bPointProjected,
								out double dParam,
								out double dDisplacement);
							// The 1e-5 boundary test prevents a split at, or almost at, an
							// existing end of the edge.
							if (bPointProjected && !oInterval.IsValueOnBoundary(dParam, 1.0E-05))
							{
								pBrep.MakeVertexSplitEdge(pEdge,
									dParam,
									out _,
									out _,
									out _);
							}
						}
					}
				}
			}
			finally
			{
				pBrep.EditingEnabled = bWasEditing;
			}
		}
		/// <summary>
		/// Raises the edge tolerance to the largest sample-to-surface distance found, and never
		/// lowers it. Example: start 0.01, sample distances 0.03 then 0.02 give 0.03. Samples whose
		/// closest point lies on the face's UV boundary but far off that point's normal line are
		/// skipped instead.
		/// </summary>
		public static void my_adjust_edge_tolerance(IwEdge pE, IwFace pFace)
		{
			var samples = new List<IwVector3d>(100);
			IwCurve pCurve = pE.Curve;

			// A degenerate curve gets one sample, at the start of the edge interval.
			if (pCurve.IsDegenerate())
			{
				pCurve.EvaluatePoint(pE.Interval.Min, out IwVector3d btemp);
				samples.Add(btemp);
			}
			else
				// tessellate the curve, take the greater of the 2 calculations
				pCurve.Tessellate(pE.Interval,
					0.0,
					20.0,
					3,
					null,
					samples);

			double dMyTol = pE.Tolerance;
			IwSurface pSurface = pFace.Surface;

			// now estimate on the surface

			int counter = 0;

			for (int i = 0; i < samples.Count; i++)
			{
				pSurface.ClosestPoint(
						samples[i],
						out bool b_found,
						out double d_dist,
						out IwVector2d cr_UV_found);

				if (b_found && (d_dist > dMyTol))
				{
					// A closest point on the UV boundary may mean the sample lies beyond the
					// surface edge. Its distance to the normal line through that point decides: if
					// it is within the current tolerance the sample still raises the tolerance,
					// otherwise it is skipped.
					if (pFace.UVDomain.IsPoint2dOnBoundary(cr_UV_found, 1.0e-10))
					{
						pSurface.EvaluateNormal(cr_UV_found, true, true, out IwVector3d normal);
						pSurface.EvaluatePoint(cr_UV_found, out IwVector3d location);
						IwGeometryUtilities.LinePointDistance(location, normal, samples[i], out double distance);
						if (distance > dMyTol)
						{
							// The counter limits the message to the first skipped sample.
							if (counter > 0)
								continue;
							counter++;
							IwAssert.Message("Possible Edge outside of surface boundary");
							continue;
						}
					}

					dMyTol = d_dist;
				}
			}

			bool bFinally = true;
			pE.SetTolerance(dMyTol, bFinally);
		}
		/// <summary>
		/// Cuts the face at the seam of each closed direction, and also at the middle when
		/// requested, using isoparametric splitters. Each splitter is clipped and classified
		/// against the face boundary, and one loop is chosen to keep with Same orientation. The
		/// splitters are then merged onto the surface, adding the new faces to rpNewFaces. Finally
		/// the original face and every face in rpNewFaces are split at poles and get new UV trims.
		/// </summary>
		public static void SplitAtSeams(
			double d3DTolerance,
			IwFace pFace,
			List<IwFace> rpNewFaces,
			bool bAlsoSplitAtMiddleOfClosedSurfaces)
		{
			IwBrep pBrep = pFace.Brep;

			// Example: a brep tolerance of 0.001 gives a closedness tolerance of 0.01.
			double dParametricTolerance = pBrep.Tolerance * 10; // for now
			pBrep.EditingEnabled = true;

			IwSurface pSurface = pFace.Surface;
			if (pSurface == null)
			{
				IwAssert.Fails();
			}

			var splitCurves = new List<IwCurve>();
			var isEdge = new List<bool>();

			IwExtent2d oUVDomain = pSurface.NaturalUVDomain;

			if (pSurface.IsClosed(oUVDomain, IwSrfParamType.UDirection, dParametricTolerance))
			{
				// Splitter along the seam at the U minimum, reversed. Its isEdge entry starts
				// false and turns true once one of its pieces ends on this face's edge or vertex.
				pSurface.CreateIsoParametricCurve(
					IwSrfParamType.UDirection,
					oUVDomain.Min[0],
					d3DTolerance,
					out IwCurve pSplitter);
				var interval = pSplitter.NaturalInterval;
				pSplitter.ReverseParameterization(interval, ref interval);
				splitCurves.Add(pSplitter);
				isEdge.Add(false);

				if (bAlsoSplitAtMiddleOfClosedSurfaces)
				{
					pSurface.CreateIsoParametricCurve(
						IwSrfParamType.UDirection,
						oUVDomain.Mid[0],
						d3DTolerance,
						out pSplitter);
					interval = pSplitter.NaturalInterval;
					pSplitter.ReverseParameterization(interval, ref interval);
					splitCurves.Add(pSplitter);
					isEdge.Add(false);
				}
			}

			if (pSurface.IsClosed(oUVDomain, IwSrfParamType.VDirection, dParametricTolerance))
			{
				pSurface.CreateIsoParametricCurve(
					IwSrfParamType.VDirection,
					oUVDomain.Min[1],
					d3DTolerance,
					out IwCurve pSplitter);
				var interval = pSplitter.NaturalInterval;
				pSplitter.ReverseParameterization(interval, ref interval);
				splitCurves.Add(pSplitter);
				isEdge.Add(false);

				if (bAlsoSplitAtMiddleOfClosedSurfaces)
				{
					pSurface.CreateIsoParametricCurve(
						IwSrfParamType.VDirection,
						oUVDomain.Mid[1],
						d3DTolerance,
						out pSplitter);
					interval = pSplitter.NaturalInterval;
					pSplitter.ReverseParameterization(interval, ref interval);
					splitCurves.Add(pSplitter);
					isEdge.Add(false);
				}
			}

			// A face on a surface closed in neither direction is left unchanged.
			if (splitCurves.Count > 0)
			{
				IwTopology.NewMark();

				var vertices = new List<IwVertex>(30);
				var edges = new List<IwEdge>(30);
				pFace.GetVertices(vertices);
				pFace.GetEdges(edges);

				// Each edge tolerance is adjusted before the boxes are combined. The expanded box
				// is later used to discard splitter end pieces that lie away from the face.
				IwExtent3dBuilder builder = new IwExtent3dBuilder();
				for (int i = 0; i < edges.Count; i++)
				{
					my_adjust_edge_tolerance(edges[i], pFace);
					var extent = edges[i].Curve.CalculateBoundingBox(false);
					builder.AddExtent(in extent);
				}

				var originalBBox = builder.ToExtent(0);

				// A face without edges produces no box and is not split.
				if (!originalBBox.HasValue)
				{
					return;
				}
				var bbox = originalBBox.Value.GetRelativeExpanded(1);

				IwLoop pKeepLoop = null;
				for (int i = 0; i < splitCurves.Count; i++)
				{
					IwCurve pSplitter = splitCurves[i];
					// Classification tolerance is a tenth of the 3D tolerance, e.g. 0.01 gives
					// 0.001.
					var ccSplitter = new IwCurveClass(pSplitter, pSplitter.NaturalInterval, null, d3DTolerance / 10);

					IwSurface surface = pFace.Surface;
					ccSplitter.IntersectVertices(vertices, surface);
					ccSplitter.IntersectEdges(edges, surface);

					// Only straight splitters with at least two pieces have their end pieces
					// tested. Example: pieces [0,0.2], [0.2,0.7] and [0.7,1] where the midpoint of
					// the first lies outside the box: that piece is dropped and the splitter is
					// trimmed to [0.2,1].
					if (ccSplitter.Intervals.Count >= 2 &&
					pSplitter.IsApproxLine(10,
						pFace.Tolerance,
						out _,
						out _))
					{
						bool bRemoved = false;
						IwCurveInterval first_ivl = ccSplitter.Intervals[0];
						pSplitter.EvaluatePoint(first_ivl.Interval.Evaluate(0.5), out IwVector3d pt1);

						IwCurveInterval last_ivl = ccSplitter.Intervals[ccSplitter.Intervals.Count - 1];
						pSplitter.EvaluatePoint(last_ivl.Interval.Evaluate(0.5), out IwVector3d pt2);

						if (!bbox.ContainsPoint3d(pt1, pFace.Tolerance))
						{
							ccSplitter.Intervals.RemoveAt(0);
							bRemoved = true;
						}
						if (!bbox.ContainsPoint3d(pt2, pFace.Tolerance))
						{
							ccSplitter.Intervals.RemoveAt(ccSplitter.Intervals.Count - 1);
							bRemoved = true;
						}
						if (ccSplitter.Intervals.Count == 0)
							continue;

						if (bRemoved)
						{
							var newInterval = new IwExtent1d(ccSplitter.Intervals[0].Interval.Min, ccSplitter.Intervals[ccSplitter.Intervals.Count - 1].Interval.Max);
							pSplitter.Trim(ref newInterval);
							ccSplitter.Interval = newInterval;
						}
					}

					// Every piece end that lands on an edge or vertex of this face marks the loop
					// it touches and flags the splitter. The last loop hit becomes the keep loop.
					using (pSplitter.CreateEditScope())
					{
						for (int j = 0; j < ccSplitter.Intervals.Count; j++)
						{
							var interval = ccSplitter.Intervals[j];

							if (interval.StartPointClass.PointClass == IwPointClassType.Edge)
							{
								// An edge belongs to two faces, so the radial edgeuse is taken
								// when the primary one is on the other face.
								IwEdgeuse pSplittingEdgeuse = ((IwEdge)interval.StartPointClass.ObjectUsed).PrimaryEdgeuse;
								if (pSplittingEdgeuse.Face != pFace)
								{
									pSplittingEdgeuse = pSplittingEdgeuse.Radial;
									// I want to be sure that we say what's going on...
									if (pSplittingEdgeuse.Face != pFace)
									{
										IwAssert.Fails();
									}
								}
								pKeepLoop = pSplittingEdgeuse.Loopuse.Loop;
								pKeepLoop.Mark();
								isEdge[i] = true;
							}
							else if (interval.StartPointClass.PointClass == IwPointClassType.Vertex)
							{
								var pVertex = (IwVertex)interval.StartPointClass.ObjectUsed;
								var vertexUses = new List<IwVertexuse>();
								pVertex.GetVertexuses(vertexUses);
								for (int k = 0; k < vertexUses.Count; k++)
								{
									IwVertexuse pVertexUse = vertexUses[k];
									// The first vertexuse lying on this face decides which loop is
									// touched.
									if (pVertexUse.Faceuse != null && pVertexUse.Faceuse.Face == pFace)
									{
										pKeepLoop = pVertexUse.Loopuse.Loop;
										pKeepLoop.Mark();
										isEdge[i] = true;
										break;
									}
								}
							}
							if (interval.EndPointClass.PointClass == IwPointClassType.Edge)
							{
								IwEdgeuse pSplittingEdgeuse = ((IwEdge)interval.EndPointClass.ObjectUsed).PrimaryEdgeuse;
								if (pSplittingEdgeuse.Face != pFace)
								{
									pSplittingEdgeuse = pSplittingEdgeuse.Radial;
									// I want to be sure that we say what's going on...
									if (pSplittingEdgeuse.Face != pFace)
									{
										IwAssert.Fails();
									}
								}
								pKeepLoop = pSplittingEdgeuse.Loopuse.Loop;
								pKeepLoop.Mark();
								isEdge[i] = true;
							}
							else if (interval.EndPointClass.PointClass == IwPointClassType.Vertex)
							{
								var pVertex = (IwVertex)interval.EndPointClass.ObjectUsed;
								var vertexUses = new List<IwVertexuse>();
								pVertex.GetVertexuses(vertexUses);
								for (int k = 0; k < vertexUses.Count; k++)
								{
									IwVertexuse pVertexUse = vertexUses[k];
									if (pVertexUse.Faceuse != null && pVertexUse.Faceuse.Face == pFace)
									{
										pKeepLoop = pVertexUse.Loopuse.Loop;
										pKeepLoop.Mark();
										isEdge[i] = true;
										break;
									}
								}
							}
						}
					}
				}
				var crpLoops = new List<IwLoop>(16);
				pFace.GetLoops(crpLoops);
				// No splitter reached the boundary. The single Same-oriented loop becomes the keep
				// loop, and a face with only that loop needs no cut. A loop of Unknown orientation
				// is remembered instead.
				if (pKeepLoop == null) //We didn't find a valid keep loop.
				{
					IwLoop pOuterLoop = null;

					for (int i = 0; i < crpLoops.Count; i++)
					{
						IwLoop pLoop = crpLoops[i];
						// get two orientations, check the outer
						pFace.ComputeLoopOrientation(
							pLoop,
							out var out_ori,
							out var _);
						if (out_ori == IwOrientationType.SameOrientation)
						{
							if (pKeepLoop == null)
							{
								pKeepLoop = pLoop;
								if (crpLoops.Count == 1)
									//Only one loop, no split of parameterization necessary.
									return;
							}
							else
							{
								IwAssert.Fails();  // don't know what's legal or hright here
							}
						}
						if (out_ori == IwOrientationType.UnknownOrientation)
						{
							pOuterLoop = pLoop;
						}
					}
					// Neither kind was found, so a helper face is built on a copy of the whole
					// surface domain. Its first loop is moved into this face as the keep loop, and
					// the helper face is deleted.
					if (pKeepLoop == null && pOuterLoop == null)
					{
						//Get a new trip topology built by triming with the parameterization polygon.
						pSurface.Copy(out var polygonSurface);
						pBrep.CreateFaceFromSurface(polygonSurface, polygonSurface.NaturalUVDomain, out IwFace polygonFace);
						polygonFace.GetLoops(crpLoops);
						pKeepLoop = crpLoops[0];
						polygonFace.RemoveLoop(pKeepLoop);
						pFace.InsertLoop(pKeepLoop, false);
						pBrep.DeleteFace(polygonFace);
					}

				}
				// The keep loop gets Same on both uses. Every other loop gets Opposite and is
				// removed and inserted again.
				if (pKeepLoop != null)
				{
					pKeepLoop.GetLoopuses(out IwLoopuse primaryUse, out IwLoopuse radialUse);
					primaryUse.SetOrientation(IwOrientationType.SameOrientation);
					radialUse.SetOrientation(IwOrientationType.SameOrientation);

					pFace.GetLoops(crpLoops);
					for (int i = 0; i < crpLoops.Count; i++)
					{
						IwLoop pLoop = crpLoops[i];
						if (pLoop != pKeepLoop)
						{
							pLoop.GetLoopuses(out primaryUse, out radialUse);
							primaryUse.SetOrientation(IwOrientationType.OppositeOrientation);
							radialUse.SetOrientation(IwOrientationType.OppositeOrientation);
							pFace.RemoveLoop(pLoop);
							pFace.InsertLoop(pLoop, false);
						}
					}
				}

				// Both flags are forced for the merge and restored in the finally block, even when
				// an exception is thrown. Here composites are enabled, unlike in
				// SplitAtTouchingCorners.
				bool bStashEditing = pBrep.EditingEnabled;
				pBrep.EditingEnabled = true;
				var stashMake = pBrep.MakeComposites;
				pBrep.MakeComposites = true;

				try
				{
					var gluingEdges = new List<IwEdge>();
					List<IwCurve> toNonEdgeSplittingCurves = new List<IwCurve>();
					List<IwCurve> toEdgeSplittingCurves = new List<IwCurve>();

					// Splitters that touch the boundary are merged first, straight into
					// rpNewFaces. Those that do not are merged afterwards into a separate list
					// that is then appended.
					for (int i = 0; i < splitCurves.Count; i++)
					{
						if (isEdge[i])
						{
							toEdgeSplittingCurves.Add(splitCurves[i]);
						}
						else
						{
							toNonEdgeSplittingCurves.Add(splitCurves[i]);
						}
					}

					pBrep.MergeCurvesOnSurface(pSurface, d3DTolerance, toEdgeSplittingCurves, null, rpNewFaces, gluingEdges, true, false, false);
					var newFacesList = new List<IwFace>();
					pBrep.MergeCurvesOnSurface(pSurface, d3DTolerance, toNonEdgeSplittingCurves, null, newFacesList, gluingEdges, true, false, false);
					rpNewFaces.AddRange(newFacesList);
					// Poles and UV trims are handled for the original face and for every face in
					// rpNewFaces, including any the caller had placed there before.
					SplitFaceEdgesAtPoles(pFace);
					CreateUVTrimCurves(pFace);
					for (int i = 0; i < rpNewFaces.Count; i++)
					{
						SplitFaceEdgesAtPoles(rpNewFaces[i]);
						CreateUVTrimCurves(rpNewFaces[i]);
					}
				}
				finally
				{
					pBrep.EditingEnabled = bStashEditing;
					pBrep.MakeComposites = stashMake;
				}
			}
		}

		/// <summary>
		/// All faces share one list of new faces, so each later call also recreates the UV trims of
		/// pieces made by earlier calls.
		/// </summary>
		public static void SplitAtTouchingCorners(IwBrep brep)
		{
			var faces = brep.GetFaces();
			var rpNewFaces = new List<IwFace>();
			foreach (var face in faces)
			{
				SplitAtTouchingCorners(brep.Tolerance, face, rpNewFaces);
			}
		}

		/// <summary>
		/// Cuts a face whose natural-domain corners meet in 3D. Matching corners across U add a
		/// splitter at the middle of U, across V one at the middle of V, and diagonal corners add
		/// both. Only splitters that reach the face boundary are merged, with composites disabled.
		/// </summary>
		public static void SplitAtTouchingCorners(
			double d3DTolerance,
			IwFace pFace,
			List<IwFace> rpNewFaces)
		{
			IwBrep pBrep = pFace.Brep;

			double dParametricTolerance = pBrep.Tolerance * 10; // for now
			pBrep.EditingEnabled = true;

			IwSurface pSurface = pFace.Surface;
			if (pSurface == null)
			{
				IwAssert.Fails();
			}

			var splitCurves = new List<IwCurve>();
			var isEdge = new List<bool>();

			IwExtent2d oUVDomain = pSurface.NaturalUVDomain;
			pSurface.EvaluatePoint(oUVDomain.Evaluate(0, 0), out IwVector3d p1);
			pSurface.EvaluatePoint(oUVDomain.Evaluate(1, 0), out IwVector3d p2);
			pSurface.EvaluatePoint(oUVDomain.Evaluate(0, 1), out IwVector3d p3);
			pSurface.EvaluatePoint(oUVDomain.Evaluate(1, 1), out IwVector3d p4);

			bool bCylindUCrossing = false;
			bool bCylindVCrossing = false;
			// Example: brep tolerance 0.001 gives a tolerance of 0.01. Corners (0,0) and (1,0)
			// lying 0.005 apart set the U crossing.
			if (p1.DistanceBetween(p2) < dParametricTolerance ||
			p3.DistanceBetween(p4) < dParametricTolerance)
				bCylindUCrossing = true;
			if (p1.DistanceBetween(p3) < dParametricTolerance ||
			p2.DistanceBetween(p4) < dParametricTolerance)
				bCylindVCrossing = true;
			if (p1.DistanceBetween(p4) < dParametricTolerance ||
			p2.DistanceBetween(p3) < dParametricTolerance)
			{
				bCylindUCrossing = true;
				bCylindVCrossing = true;
			}
			if (!bCylindUCrossing && !bCylindVCrossing)
				return;

			// UV trims are cleared only once it is known that a split will be attempted.
			ClearUVTrimCurves(pFace);
			if (bCylindUCrossing)
			{
				pSurface.CreateIsoParametricCurve(
					IwSrfParamType.UDirection,
					oUVDomain.Mid[0],
					d3DTolerance,
					out IwCurve pSplitter);
				var interval = pSplitter.NaturalInterval;
				pSplitter.ReverseParameterization(interval, ref interval);
				splitCurves.Add(pSplitter);
				isEdge.Add(false);
			}
			if (bCylindVCrossing)
			{
				pSurface.CreateIsoParametricCurve(
					IwSrfParamType.VDirection,
					oUVDomain.Mid[1],
					d3DTolerance,
					out IwCurve pSplitter);
				var interval = pSplitter.NaturalInterval;
				pSplitter.ReverseParameterization(interval, ref interval);
				splitCurves.Add(pSplitter);
				isEdge.Add(false);
			}

			if (splitCurves.Count > 0)
			{
				var vertices = new List<IwVertex>(30);
				var edges = new List<IwEdge>(30);
				pFace.GetVertices(vertices);
				pFace.GetEdges(edges);

				IwExtent3dBuilder builder = new IwExtent3dBuilder();
				for (int i = 0; i < edges.Count; i++)
				{
					my_adjust_edge_tolerance(edges[i], pFace);
					var extent = edges[i].Curve.CalculateBoundingBox(false);
					builder.AddExtent(in extent);
				}

				var originalBBox = builder.ToExtent(0);

				if (!originalBBox.HasValue)
				{
					return;
				}
				var bbox = originalBBox.Value.GetRelativeExpanded(1);

				// Unlike SplitAtSeams, no keep loop is chosen and loop orientation is not touched;
				// only the isEdge flags are set.
				for (int i = 0; i < splitCurves.Count; i++)
				{
					IwCurve pSplitter = splitCurves[i];
					var ccSplitter = new IwCurveClass(pSplitter, pSplitter.NaturalInterval, null, d3DTolerance / 10);

					IwSurface surface = pFace.Surface;
					ccSplitter.IntersectVertices(vertices, surface, false);
					ccSplitter.IntersectEdges(edges, surface, false);

					// Unlike SplitAtSeams, end pieces are trimmed here for any splitter shape.
					// Removing both of two pieces leaves an empty list, and such a splitter is
					// skipped.
					if (ccSplitter.Intervals.Count >= 2)
					{
						bool bRemoved = false;
						IwCurveInterval first_ivl = ccSplitter.Intervals[0];
						pSplitter.EvaluatePoint(first_ivl.Interval.Evaluate(0.5), out IwVector3d pt1);

						IwCurveInterval last_ivl = ccSplitter.Intervals[ccSplitter.Intervals.Count - 1];
						pSplitter.EvaluatePoint(last_ivl.Interval.Evaluate(0.5), out IwVector3d pt2);

						if (!bbox.ContainsPoint3d(pt1, pFace.Tolerance))
						{
							ccSplitter.Intervals.RemoveAt(0);
							bRemoved = true;
						}
						if (!bbox.ContainsPoint3d(pt2, pFace.Tolerance))
						{
							ccSplitter.Intervals.RemoveAt(ccSplitter.Intervals.Count - 1);
							bRemoved = true;
						}
						if (ccSplitter.Intervals.Count == 0)
							continue;

						if (bRemoved)
						{
							var newInterval = new IwExtent1d(ccSplitter.Intervals[0].Interval.Min, ccSplitter.Intervals[ccSplitter.Intervals.Count - 1].Interval.Max);
							pSplitter.Trim(ref newInterval);
							ccSplitter.Interval = newInterval;
						}
					}

					using (pSplitter.CreateEditScope())
					{
						for (int j = 0; j < ccSplitter.Intervals.Count; j++)
						{
							var interval = ccSplitter.Intervals[j];

							if (interval.StartPointClass.PointClass == IwPointClassType.Edge)
							{
								IwEdgeuse pSplittingEdgeuse = ((IwEdge)interval.StartPointClass.ObjectUsed).PrimaryEdgeuse;
								if (pSplittingEdgeuse.Face != pFace)
								{
									pSplittingEdgeuse = pSplittingEdgeuse.Radial;
									if (pSplittingEdgeuse.Face != pFace)
									{
										IwAssert.Fails();
									}
								}
								isEdge[i] = true;
							}
							else if (interval.StartPointClass.PointClass == IwPointClassType.Vertex)
							{
								var pVertex = (IwVertex)interval.StartPointClass.ObjectUsed;
								var vertexUses = new List<IwVertexuse>();
								pVertex.GetVertexuses(vertexUses);
								for (int k = 0; k < vertexUses.Count; k++)
								{
									IwVertexuse pVertexUse = vertexUses[k];
									if (pVertexUse.Faceuse != null && pVertexUse.Faceuse.Face == pFace)
									{
										isEdge[i] = true;
										break;
									}
								}
							}
							if (interval.EndPointClass.PointClass == IwPointClassType.Edge)
							{
								IwEdgeuse pSplittingEdgeuse = ((IwEdge)interval.EndPointClass.ObjectUsed).PrimaryEdgeuse;
								if (pSplittingEdgeuse.Face != pFace)
								{
									pSplittingEdgeuse = pSplittingEdgeuse.Radial;
									// I want to be sure that we say what's going on...
									if (pSplittingEdgeuse.Face != pFace)
									{
										IwAssert.Fails();
									}
								}
								isEdge[i] = true;
							}
							else if (interval.EndPointClass.PointClass == IwPointClassType.Vertex)
							{
								var pVertex = (IwVertex)interval.EndPointClass.ObjectUsed;
								var vertexUses = new List<IwVertexuse>();
								pVertex.GetVertexuses(vertexUses);
								for (int k = 0; k < vertexUses.Count; k++)
								{
									IwVertexuse pVertexUse = vertexUses[k];
									if (pVertexUse.Faceuse != null && pVertexUse.Faceuse.Face == pFace)
									{
										isEdge[i] = true;
										break;
									}
								}
							}
						}
					}
				}

				bool bStashEditing = pBrep.EditingEnabled;
				pBrep.EditingEnabled = true;
				var stashMake = pBrep.MakeComposites;
				// Splitters that never reach the face boundary are not merged at all.
				pBrep.MakeComposites = false;

				try
				{
					var gluingEdges = new List<IwEdge>();
					var toEdgeSplittingCurves = new List<IwCurve>();

					for (int i = 0; i < splitCurves.Count; i++)
					{
						if (isEdge[i])
						{
							toEdgeSplittingCurves.Add(splitCurves[i]);
						}
					}

					pBrep.MergeCurvesOnSurface(pSurface, d3DTolerance, toEdgeSplittingCurves, null, rpNewFaces, gluingEdges, false, true, false);
					// UV trims are recreated for the original face and for every face in
					// rpNewFaces.
					CreateUVTrimCurves(pFace);
					for (int i = 0; i < rpNewFaces.Count; i++)
					{
						CreateUVTrimCurves(rpNewFaces[i]);
					}
				}
				finally
				{
					pBrep.EditingEnabled = bStashEditing;
					pBrep.MakeComposites = stashMake;
				}
			}
		}

		/// <summary>
		/// Clears the UV trims of every face and then delegates the split to the brep.
		/// </summary>
		public static void SplitAtSeams(double d3DTolerance, IwBrep pBrep, List<IwFace> rpNewFaces, bool bAlsoSplitAtMiddleOfClosedSurfaces)
		{
			ClearUVTrimCurves(pBrep);
			pBrep.SplitAtSeams(
				bAlsoSplitAtMiddleOfClosedSurfaces,
				rpNewFaces,
				false,
				false,
				null);
		}
		/// <summary>
		/// Asserts on a discontinuous surface. The surface counts as at least G1 unless either
		/// direction reports MathContinuity0. The per-span list is shared by both calls, and its
		/// contents are not read.
		/// </summary>
		public static void SurfaceContinuityCheck(
			IwSurface pSurface,
			out bool rbSurfaceIsAtLeastG1)
		{
			List<IwContinuityType> arrType = new List<IwContinuityType>();
			pSurface.CalculateContinuities(
				IwSrfParamType.UDirection,
				out IwContinuityType GeometricContinuityType_u,
				arrType);
			pSurface.CalculateContinuities(
				IwSrfParamType.VDirection,
				out IwContinuityType GeometricContinuityType_v,
				arrType);

			if (GeometricContinuityType_u == IwContinuityType.Discontinuous ||
				GeometricContinuityType_v == IwContinuityType.Discontinuous)
			{
				IwAssert.Fails(); // we don't trim discontinuos surfaces
			}

			rbSurfaceIsAtLeastG1 = GeometricContinuityType_u != IwContinuityType.MathContinuity0 &&
				GeometricContinuityType_v != IwContinuityType.MathContinuity0;
		}

		/// <summary>
		/// Only for surfaces closed in U or V, and only the first loop's primary edgeuses are
		/// examined. It looks for consecutive edgeuses whose UV ends jump across the seam. Where an
		/// iso trim lying on the seam caused the jump, that trim is mirrored to the opposite side
		/// and rbRepairMade is set.
		/// </summary>
		public static void FixBackwardsOuterLoopOnSeam(
			IwFace pFace,
			out bool rbRepairMade)
		{
			rbRepairMade = false;

			IwSurface pSurface = pFace.Surface;
			IwExtent2d oDomain = pSurface.NaturalUVDomain;

			var pbClosed = new[]
			{
				pSurface.IsClosed(oDomain, IwSrfParamType.UDirection) ? true : false,
				pSurface.IsClosed(oDomain, IwSrfParamType.VDirection) ? true : false
			};

			if (!pbClosed[0] && !pbClosed[1])
				return;

			IwVector2d vMin = oDomain.Min;
			IwVector2d vMax = oDomain.Max;

			// this could fail if we had uv trims that did not already exist.
			// we check this pretty rigorously at tight tolerances.
			double dMinDist = Math.Min(vMax[0] - vMin[0], vMax[1] - vMin[1]) / 2.0;

			var crSmallOffset = new IwVector2d(
				(vMax[0] - vMin[0]) / 1000.0,
				(vMax[1] - vMin[1]) / 1000.0);

			var crpLoops = new List<IwLoop>();
			pFace.GetLoops(crpLoops);

			// we only have to look at one of the uses
			crpLoops[0].GetLoopuses(out IwLoopuse pUse, out IwLoopuse _);
			var crpEdgeuses = new List<IwEdgeuse>();
			pUse.GetEdgeuses(crpEdgeuses);

			// ********************
			// before we do any processing, make sure that the first edgeuse in the list
			// is NOT on a seam
			EnsureLastEdgeuseUVCorrect(
				pSurface,
				crpEdgeuses,
				out bool edgeUVOK);

			// Returns when the edgeuse scan reports that no rotation was needed.
			if (edgeUVOK)
				return;

			// look for an edgeuse with numbers out of orientation by comparing
			// the the beginning of this one and the end of the prev one.  The prev
			// end will be okay but the beginning of this one will be < 0 or > 1.
			for (int i = 0; i < crpEdgeuses.Count; i++)
			{
				// The previous index wraps, so the last edgeuse precedes the first one.
				int j = i == 0 ?
					crpEdgeuses.Count - 1 : i - 1;

				var v1PrevStart = default(IwVector2d);
				var v1PrevEnd = default(IwVector2d);
				GetEdgeUVExtremes(
					crpEdgeuses[j],
					ref v1PrevStart,
					ref v1PrevEnd);

				var v1Start = default(IwVector2d);
				var v1End = default(IwVector2d);
				GetEdgeUVExtremes(
					crpEdgeuses[i],
					ref v1Start,
					ref v1End);

				if (v1PrevEnd.DistanceBetween(v1Start) > dMinDist)
				{
					for (int k = 0; k < 2; k++)
					{
						// An edgeuse whose coordinate k hardly changes in a closed direction is an
						// iso curve along the seam side.
						if (pbClosed[k] && Math.Abs(v1Start[k] - v1End[k]) < crSmallOffset[k])
						{
							// ok, we have an isocurve on the seam
							// move the start of the curve slightly away from the seam so that
							// it doesn't appear to be a possibly reversed trim
							if (Math.Abs(v1Start[k] - vMax[k]) < crSmallOffset[k])
							{
								// we need to pull the start away from the seam so that
								// we don't confuse the reversed trim logic.
								(vMax[k], vMin[k]) = (vMin[k], vMax[k]);
							}
							if (Math.Abs(v1Start[k] - vMin[k]) < crSmallOffset[k])
							{
								// we need to pull the start away from the seam so that
								// we don't confuse the reversed trim logic.
								var crTemp = v1Start;
								// The start is moved to the opposite seam side; if the previous
								// end meets it there, the trim was drawn on the wrong side.
								crTemp[k] = vMax[k];

								if (v1PrevEnd.DistanceBetween(crTemp) < crSmallOffset[k])
								{
									if (IsIsoCurve(crpEdgeuses[i].UVTrimCurve, k == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, vMin[k], crSmallOffset[k]))
									{
										// check to see if we have an iso curve, at some point exact solutions for iso curves
										// will not have this protection, the user could want to trim here...
										MirrorCurve(crpEdgeuses[i].UVTrimCurve.GetNURBS(true), k == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, vMin[k], vMax[k], crSmallOffset[k]);
										rbRepairMade = true;
									}
								}
							}
							// Undoes the temporary swap of min and max so the next direction and
							// edgeuse see the true domain.
							if (vMax[k] < vMin[k]) // put them back if you moved them
							{
								(vMax[k], vMin[k]) = (vMin[k], vMax[k]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The outer loop should be Same and any other loop Opposite; Unknown also counts as a
		/// mismatch. A wrong outer loop flips the whole face, while a wrong inner loop flips only
		/// itself.
		/// </summary>
		public static void FixTrimLoopOrientation(
			IwFace pFace,
			IwLoop pLoop,
			bool bOuterLoop,
			out bool rbLoopReoriented)
		{
			rbLoopReoriented = false;
			// This is what we want
			var eOriWant = bOuterLoop ?
				IwOrientationType.SameOrientation :
				IwOrientationType.OppositeOrientation;

			pFace.ComputeLoopOrientation(
				pLoop,
				out var eOrientation,
				out _);
			if (eOrientation != eOriWant)
			{
				if (bOuterLoop)
				{
					pFace.FlipFaceOrientation();
				}
				else
				{
					pLoop.FlipLoopOrientation();
				}
				rbLoopReoriented = true;
			}
		}
		/// <summary>
		/// Loop 0 is treated as the outer loop. Because it is handled first, a face flip is already
		/// in place when the inner loops are tested.
		/// </summary>
		public static void FixTrimLoopOrientation(
			IwFace pFace,
			out int iNumberLoopsReoriented)
		{
			iNumberLoopsReoriented = 0;
			List<IwLoop> crpLoops = new List<IwLoop>();
			pFace.GetLoops(crpLoops);

			for (int i = 0; i < crpLoops.Count; i++)
			{
				FixTrimLoopOrientation(pFace,
					crpLoops[i],
					i == 0,
					out bool rbLoopReoriented);
				if (rbLoopReoriented)
					iNumberLoopsReoriented++;
			}
		}

		/// <summary>
		/// Makes sure the outer (Same) loop comes first. When loop 0 is already Same, nothing
		/// changes. Otherwise the Same loop found among the rest is moved to the front, all loops
		/// are set Opposite and then that loop is set Same.
		/// </summary>
		public static void FixTrimLoopOrder(
			IwFace pFace,
			out bool rbLoopsReordered)
		{
			rbLoopsReordered = false;

			List<IwLoop> loops = new List<IwLoop>();
			pFace.GetLoops(loops);

			if (loops.Count == 0)
			{
				IwAssert.Fails(); // all faces must have at least one loop!
			}

			pFace.ComputeLoopOrientation(
				loops[0],
				out IwOrientationType orientationType,
				out bool _);

			if (orientationType == IwOrientationType.SameOrientation)
			{
				return;
			}

			IwLoop outerLoop = null;

			int numOuterLoops = 0;

			for (int i = 1; i < loops.Count; i++)
			{
				pFace.ComputeLoopOrientation(
					loops[i],
					out orientationType,
					out var _);

				if (orientationType == IwOrientationType.SameOrientation)
				{
					outerLoop = loops[i];
					numOuterLoops++;
				}
			}

			// With several Same loops the last one found is used after the assertion.
			if (numOuterLoops > 1)
			{
				IwAssert.Fails(); // lots of assumptions here
			}

			if (outerLoop == null)
			{
				// A face with one loop and no Same loop is repaired by flipping it as an outer
				// loop; if nothing was flipped the assertion follows.
				if (loops.Count == 1)
				{
					FixTrimLoopOrientation(
						pFace,
						loops[0],
						true,
						out bool rbLoopReoriented);
					if (rbLoopReoriented)
						return;
				}

				IwAssert.Fails();  //  there should always be an outer loop
				return;
			}

			// take the outer loop out and insert it first
			outerLoop.GetLoopuses(out IwLoopuse prim, out IwLoopuse rad);
			var faceuse = prim.Faceuse;
			IwAssert.NotNull(faceuse);
			var radialFace = rad.Faceuse;
			IwAssert.NotNull(radialFace);

			// Both the primary and the radial loopuse move to the front, so the two faceuses keep
			// the same loop order.
			faceuse.LoopuseList.Remove(prim);
			radialFace.LoopuseList.Remove(rad);
			faceuse.LoopuseList.PreInsert(prim);
			radialFace.LoopuseList.PreInsert(rad);

			// All loops are set Opposite first so that the outer loop, set last, is the only Same
			// one.
			for (int i = 0; i < loops.Count; i++)
			{
				loops[i].GetLoopuses(out prim, out rad);
				prim.SetOrientation(IwOrientationType.OppositeOrientation);
				rad.SetOrientation(IwOrientationType.OppositeOrientation);
			}

			outerLoop.GetLoopuses(out prim, out rad);
			prim.SetOrientation(IwOrientationType.SameOrientation);
			rad.SetOrientation(IwOrientationType.SameOrientation);

			rbLoopsReordered = true;
		}

		/// <summary>
		/// Asserts when a loop with more than one edge has a closed edge (both ends on one vertex)
		/// whose length, from 11 samples, is below 0.001. Example: such an edge of length 0.0004
		/// asserts.
		/// </summary>
		public static void CheckLoopForMiniHourglass(IwLoop pLoop)
		{
			var edges = new List<IwEdge>();
			pLoop.GetEdges(edges);

			if (edges.Count > 1)
			{
				double best_length = 10000000;

				for (int i = 0; i < edges.Count; i++)
				{
					IwVertex v0 = edges[i].Vertex;
					IwVertex v1 = edges[i].GetOtherVertex(v0);
					if (v0 == v1)
					{
						// found a degenerate edge, check for a pole if it is longer than 10 % of the
						// largest
						double length = edges[i].Curve.ApproximateLength(edges[i].Interval, 11);
						if (best_length > length)
							best_length = length;
						if (length < 0.001)
							IwAssert.Fails(); // we need to fix this
					}
				}
			}
		}

		/// <summary>
		/// Ensures UV trims exist, checks that each loop is continuous in 3D, and classifies each
		/// loop as Same or Opposite. The expected pattern is loop 0 Same and all others Opposite,
		/// and a mismatch triggers the repairs below. A single zero-area loop made of two straight
		/// edges makes the face be deleted and the neighbouring edges be glued instead.
		/// </summary>
		public static void CheckFace(IwFace pFace, double d3DTolerance)
		{
			if (!AreUVCurvesPresent(pFace))
				CreateUVTrimCurves(pFace);

			var loops = new List<IwLoop>();
			pFace.GetLoops(loops);
			if (loops.Count == 0)
			{
				IwAssert.Fails(); // we have lost all the loops.  How did this happen?
			}

			var sameLoops = new List<int>();
			var reversedLoops = new List<int>();

			bool bReverseLoopsFound = false;

			for (int i = 0; i < loops.Count; i++)
			{
				CheckLoop(pFace.Surface, loops[i], d3DTolerance);
				pFace.ComputeLoopOrientation(
					loops[i],
					out IwOrientationType orientationType,
					out bool out_shrunk_to_point);
				if (out_shrunk_to_point)
				{
					IwAssert.Message("Warning Zero Area Loop");
					if (loops.Count == 1)
					{
						// The two edgeuses come from the first loopuse of the upward faceuse.
						var edges = pFace.UpwardFaceuse.LoopuseList.ListHead.GetEdgeuses();
						if (edges.Count == 2 && edges[0].Edge.Curve.IsApproxLine(10, pFace.Tolerance, out _, out _) &&
							edges[1].Edge.Curve.IsApproxLine(10, pFace.Tolerance, out _, out _))
						{
							// we have a degenerate edge trim curve
							// glue the edges together and remove the face
							IwEdgeuse edge1 = null,
								edge2 = null;
							// Radial partners are recorded only if both edges are manifold;
							// otherwise the face is deleted without gluing.
							if (edges[0].Edge.IsManifold() && edges[1].Edge.IsManifold())
							{
								edge1 = edges[0].Radial;
								edge2 = edges[1].Radial;
							}
							var pBrep = pFace.Brep;
							pBrep.DeleteFaceAdvanced(pFace, true);
							IwAssert.Message("Fixing Zero Area Loop by deleting face");
							if (edge1 != null && edge2 != null)
							{
								// The glue orientation is Same when both neighbour edges start at
								// the same vertex, otherwise Opposite; the glue tolerance is 0.
								IwOrientationType ori = IwOrientationType.OppositeOrientation;
								if (edge1.Edge.StartVertex == edge2.Edge.StartVertex)
									ori = IwOrientationType.SameOrientation;
								pBrep.GlueEdges(edge1.Edge, ori, 0.0, edge2.Edge);
							}

							return;
						}
					}
				}

				// Loops of Unknown orientation go into neither list but still count as a mismatch
				// below.
				if (orientationType == IwOrientationType.SameOrientation)
				{
					sameLoops.Add(i);
				}
				else if (orientationType == IwOrientationType.OppositeOrientation)
				{
					reversedLoops.Add(i);
				}

				// compare this value and the value of the prev loop, flag it if we have a reversed trim
				// do this only if we had a repair made so that we can fix any mis-oriented trims
				if (orientationType != (i == 0 ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation))
				{
					bReverseLoopsFound = true;
				}
			}

			// before assuming a mistake, we should do a sanity check... there are cases that
			// exist now that were not caught without mitre on the majority of the loops.
			if (bReverseLoopsFound)
			{
				// Example: orientations Opposite, Same, Same give one reversed loop and two Same
				// loops. The face is flipped, the reversed loop becomes the first, Same loop, and
				// the two others become Opposite.
				if (sameLoops.Count > 0 &&
					reversedLoops.Count == 1)
				{
					// most loops are correct, make outer loop the one not to be changed
					pFace.FlipFaceOrientation();
					var forcedLoop = loops[reversedLoops[0]];
					pFace.RemoveLoop(forcedLoop);
					pFace.InsertLoop(forcedLoop, true);
					forcedLoop.SetLoopOrientation(IwOrientationType.SameOrientation);
					for (int i = 0; i < sameLoops.Count; i++)
						loops[sameLoops[i]].SetLoopOrientation(IwOrientationType.OppositeOrientation);
				}
				else if (sameLoops.Count > 1)
				{
					// man it really sucks here!
					// flip them all around to the faces orientation direction according to lengths
					IwLoop pLargestLength = null;
					int largest = 0;
					var loop_edges = new List<IwEdge>();
					// The Same loop with the most edges is kept; on a tie the earlier loop is
					// kept.
					for (int i = 0; i < sameLoops.Count; i++)
					{
						var loop = loops[sameLoops[i]];
						loop.GetEdges(loop_edges);
						int len = loop_edges.Count;
						if (len > largest)
						{
							largest = len;
							pLargestLength = loop;
						}
					}
					for (int i = 0; i < sameLoops.Count; i++)
					{
						if (pLargestLength == loops[sameLoops[i]])
						{
							// don't change this one it's the longest
							if (sameLoops[i] > 0)
							{
								pFace.RemoveLoop(pLargestLength);
								pFace.InsertLoop(pLargestLength, true);
								pLargestLength.SetLoopOrientation(IwOrientationType.SameOrientation);
							}
							pFace.ComputeLoopOrientation(
								loops[i],
								out IwOrientationType _,
								out bool _);
						}
						else
						{
							var pLoop = loops[sameLoops[i]];
							pLoop.FlipLoopOrientation();
							pLoop.SetLoopOrientation(IwOrientationType.OppositeOrientation);
							pFace.ComputeLoopOrientation(
								loops[i],
								out IwOrientationType _,
								out bool _);
						}
					}
				}
				else
				{
					IwAssert.Message("Loop Orientation Failure");
				}
			}
		}

		/// <summary>
		/// Checks faces in enumeration order; CheckFace may delete a face it is checking.
		/// </summary>
		public static void CheckFaces(IEnumerable<IwFace> crpFaces, double d3DTolerance)
		{
			foreach (var face in crpFaces)
			{
				CheckFace(face, d3DTolerance);
			}
		}

		/// <summary>
		/// Each edgeuse's UV start is compared with the previous edgeuse's UV end, wrapping around.
		/// A UV gap larger than 1e-10 only asserts when the two points are also farther apart than
		/// d3DTolerance on the surface, so a jump across a seam onto the same 3D point passes.
		/// </summary>
		public static void CheckLoop(IwSurface pSurface, IwLoop pLoop, double d3DTolerance)
		{
			pLoop.GetLoopuses(out IwLoopuse pLoopUse, out IwLoopuse _);
			var crpEdgeuses = new List<IwEdgeuse>();
			pLoopUse.GetEdgeuses(crpEdgeuses);
			for (int i = 0; i < crpEdgeuses.Count; i++)
			{
				int j = i == 0 ?
					crpEdgeuses.Count - 1 : i - 1;

				var v1PrevStart = default(IwVector2d);
				var v1PrevEnd = default(IwVector2d);
				GetEdgeUVExtremes(
					crpEdgeuses[j],
					ref v1PrevStart,
					ref v1PrevEnd);

				var v1Start = default(IwVector2d);
				var v1End = default(IwVector2d);
				GetEdgeUVExtremes(
					crpEdgeuses[i],
					ref v1Start,
					ref v1End);

				if (v1PrevEnd.DistanceBetween(v1Start) > 1.0E-10)
				{
					IwVector3d vA;
					IwVector3d vB;

					pSurface.EvaluatePoint(v1PrevEnd, out vA);
					pSurface.EvaluatePoint(v1Start, out vB);

					if (vA.DistanceBetween(vB) > d3DTolerance)
					{
						IwAssert.Fails();
					}
				}
			}
		}

		/// <summary>
		/// Reads the UV trim's end points and weights in the direction the edgeuse travels: for an
		/// Opposite edgeuse the ends and their weights are swapped. The third coordinate is
		/// dropped. The edgeuse must have a UV trim.
		/// </summary>
		public static void GetEdgeUVExtremes(
			IwEdgeuse pEdgeuse,
			ref IwVector2d rStart,
			out double rdStartWeight,
			ref IwVector2d rEnd,
			out double rdEndWeight)
		{
			bool bReverse = false;
			if (pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
			{
				bReverse = true;
			}

			IwCurve pUV = pEdgeuse.UVTrimCurve;
			IwAssert.IsTrue(pUV != null);
			pUV.GetEndsWithWeights(
				out IwVector3d start3d,
				out IwVector3d end3d,
				out rdStartWeight,
				out rdEndWeight);
			rStart = new IwVector2d(start3d[0], start3d[1]);
			rEnd = new IwVector2d(end3d[0], end3d[1]);

			if (bReverse)
			{
				var swapV = rEnd;
				var swapW = rdEndWeight;
				rEnd = rStart;
				rStart = swapV;
				rdEndWeight = rdStartWeight;
				rdStartWeight = swapW;
			}
		}

		/// <summary>
		/// The same as above with the end weights discarded.
		/// </summary>
		public static void GetEdgeUVExtremes(
			IwEdgeuse pEdgeuse,
			ref IwVector2d rStart,
			ref IwVector2d rEnd)
		{
			GetEdgeUVExtremes(
				pEdgeuse,
				ref rStart,
				out _,
				ref rEnd,
				out _);
		}

		/// <summary>
		/// Sums the chords between iNumberSamples evenly spaced points, mapped through the surface.
		/// Example: 3 samples evaluate at 0, 0.5 and 1 and add two chords. At least two samples are
		/// required, since the step divides by iNumberSamples minus 1.
		/// </summary>
		public static void ApproximateLengthThroughSurface(
			IwCurve cpUVCurve,
			IwSurface pSurface,
			int iNumberSamples,
			out double rdApproximateLength)
		{
			IwAssert.IsTrue(iNumberSamples > 1);

			rdApproximateLength = 0;

			IwExtent1d oInterval = cpUVCurve.NaturalInterval;
			double dParameterStep = 1.0 / (iNumberSamples - 1);
			double dParam = 0;

			IwVector3d vec;
			cpUVCurve.EvaluatePoint(
				oInterval.Evaluate(dParam),
				out vec);

			IwVector3d v1;
			pSurface.EvaluatePoint(
				new IwVector2d(vec[0], vec[1]),
				out v1);

			dParam += dParameterStep;

			for (int i = 1; i < iNumberSamples; i++)
			{
				cpUVCurve.EvaluatePoint(
					oInterval.Evaluate(dParam),
					out vec);
				IwVector3d v2;

				pSurface.EvaluatePoint(
					new IwVector2d(vec[0], vec[1]),
					out v2);

				rdApproximateLength += v1.DistanceBetween(v2);

				dParam += dParameterStep;
				v1 = v2;
			}
		}

		/// <summary>
		/// A coarse 3-sample length above 10× tolerance settles "not degenerate" quickly; otherwise
		/// a 7-sample length is compared with 1× tolerance. Example with tolerance 0.01: a coarse
		/// length of 0.08 is not above 0.1, and a fine length of 0.012 exceeds 0.01, so the curve
		/// is not degenerate.
		/// </summary>
		public static void IsCurveOnSurfaceDegenerate(
			IwCurve cpUVCurve,
			IwSurface pSurface,
			double d3DTolerance,
			out bool rbCurveisDegenerate)
		{
			ApproximateLengthThroughSurface(
				cpUVCurve,
				pSurface,
				3,
				out double dApproximateLength);
			if (dApproximateLength > 10 * d3DTolerance)
			{
				rbCurveisDegenerate = false;
				return;
			}

			ApproximateLengthThroughSurface(
				cpUVCurve,
				pSurface,
				7,
				out dApproximateLength);
			if (dApproximateLength > d3DTolerance)
			{
				rbCurveisDegenerate = false;
				return;
			}

			rbCurveisDegenerate = true;
		}

		/// <summary>
		/// Tests U and then V: when a coordinate matches at both ends within 1e-6, the average is
		/// checked as the iso parameter for the whole curve. The first match wins; when none
		/// matches, the outputs may still hold the last values tested.
		/// </summary>
		private static bool IsIsoCurve(
	IwCurve cpUVCurve,
	out IwSrfParamType rSide,
	out double rdParameter)
		{
			rSide = IwSrfParamType.UDirection;
			rdParameter = 0;

			// arbitrary value
			double dTolerance = 1.0E-6;
			cpUVCurve.GetEndsWithWeights(
				out IwVector3d v1,
				out IwVector3d v2,
				out _,
				out _);
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(v1[i] - v2[i]) < dTolerance)
				{
					rSide = i == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
					rdParameter = (v1[i] + v2[i]) / 2;
					if (IsIsoCurve(
							cpUVCurve,
							rSide,
							rdParameter,
							dTolerance))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// For a B-spline, every control point must lie within tolerance of dLow in the chosen
		/// coordinate. A line only needs either coordinate to match at its two ends, whatever eSide
		/// and dLow are. Any other curve type counts as iso.
		/// </summary>
		private static bool IsIsoCurve(
			IwCurve cpUVCurve,
			IwSrfParamType eSide,
			double dLow,
			double d2DTolerance)
		{
			if (cpUVCurve is IwBSplineCurve)
			{
				var pNURBS = cpUVCurve as IwBSplineCurve;

				var crControls = new List<IwVector3d>();

				pNURBS.GetCanonical(
					out _,
					out _,
					crControls,
					out _,
					new List<int>(),
					new List<double>(),
					out _,
					new List<double>());

				int a = eSide == IwSrfParamType.UDirection ? 0 : 1;
				for (int i = 0; i < crControls.Count; i++)
				{
					// is iso curve?
					if (Math.Abs(crControls[i][a] - dLow) > d2DTolerance)
					{
						return false;
					}
				}
			}
			else if (cpUVCurve is IwLine)
			{
				cpUVCurve.GetEnds(out IwVector3d v1, out IwVector3d v2);

				return IwMath.AreSame(v1.x, v2.x, d2DTolerance) ||
					IwMath.AreSame(v1.y, v2.y, d2DTolerance);
			}

			return true;
		}

		/// <summary>
		/// True when the curve is iso and the surface is closed in that side, with the parameter
		/// within 1/1000 of the domain length of either domain end. Example: a domain of [0,6]
		/// gives 0.006, so 5.997 qualifies.
		/// </summary>
		private static bool IsIsoCurveOnSeam(
			IwSurface cpSurface,
			IwCurve cpUVCurve,
			out IwSrfParamType rSide,
			out double rdParameter)
		{
			rSide = IwSrfParamType.UDirection;
			rdParameter = 0;

			if (!IsIsoCurve(cpUVCurve,
			out rSide,
			out rdParameter))
				return false;

			int iab = rSide == IwSrfParamType.UDirection ? 0 : 1;

			IwExtent2d oDomain = cpSurface.NaturalUVDomain;

			bool bClosed = cpSurface.IsClosed(oDomain, rSide) ? true : false;

			var oInterval = new IwExtent1d(
				oDomain.Min[iab],
				oDomain.Max[iab]);

			double dTolerance = oInterval.Length / 1000;

			return bClosed && (Math.Abs(rdParameter - oInterval.Min) < dTolerance ||
				Math.Abs(rdParameter - oInterval.Max) < dTolerance);
		}

		/// <summary>
		/// crCurveLoops holds the number of curves in each loop, and the curves are walked in
		/// chunks of those sizes. Degenerate curves are unlinked and set to null in the caller's
		/// list; each loop must keep at least one curve. Example: counts [3,2] with curve 1
		/// degenerate give 4 curves and counts [2,2].
		/// </summary>
		public static void CopyNonDegenerate(
			List<int> crCurveLoops,
			List<IwCurve> cpUVCurves,
			List<IwOrientationType> crCurveOrientations,
			IwSurface pSurface,
			double d3DTolerance,
			List<int> loop_curve_counts,
			List<IwCurve> uv_curves,
			List<IwOrientationType> curve_orientations)
		{
			int index = 0;

			for (int i = 0; i < crCurveLoops.Count; i++)
			{
				int saveCount = uv_curves.Count;
				int end = index + crCurveLoops[i];
				for (int j = index; j < end; j++)
				{
					IsCurveOnSurfaceDegenerate(
						cpUVCurves[j],
						pSurface,
						d3DTolerance,
						out bool bDegen);
					if (!bDegen)
					{
						uv_curves.Add(cpUVCurves[j]);
						curve_orientations.Add(crCurveOrientations[j]);
					}
					else
					{
						cpUVCurves[j].Unlink();
						cpUVCurves[j] = null;
					}
				}
				if (saveCount == uv_curves.Count)
				{
					IwAssert.Fails();  // we must have a non degenerate curve in every loop!
				}
				loop_curve_counts.Add(uv_curves.Count - saveCount);
				index = end;
			}
		}

		/// <summary>
		/// Scans until it has seen both a seam iso edgeuse and a non-seam one; moveIndex is the
		/// latest non-seam index seen at that point. The list is then rotated by moveIndex + 1, or
		/// by 0 past the end. Example: [seam, other, …] stops at index 1 and rotates by 2. The
		/// result is false after a rotation, and true when there is no seam edgeuse or only seam
		/// edgeuses.
		/// </summary>
		public static void EnsureLastEdgeuseUVCorrect(
			IwSurface pSurface,
			List<IwEdgeuse> rpEdgeuses,
			out bool rbAllEdgeusesCorrect)
		{
			rbAllEdgeusesCorrect = false;

			int moveIndex = rpEdgeuses.Count;
			bool bFoundEdgeOnSeam = false;

			for (int i = 0; i < rpEdgeuses.Count; i++)
			{
				var uvcurve = rpEdgeuses[i].UVTrimCurve;

				if (IsIsoCurveOnSeam(pSurface, uvcurve, out _, out _))
				{
					bFoundEdgeOnSeam = true;
				}
				else
				{
					moveIndex = i;
				}
				if (bFoundEdgeOnSeam && moveIndex < rpEdgeuses.Count)
					break;
			}

			if (!bFoundEdgeOnSeam)
			{
				rbAllEdgeusesCorrect = true;
				return;
			}

			if (moveIndex == rpEdgeuses.Count)
			{
				// we never found it
				rbAllEdgeusesCorrect = true;
				return;
			}

			ArrayListUtils.RotateArray(rpEdgeuses,
				moveIndex + 1 < rpEdgeuses.Count ? moveIndex + 1 : 0);
			// now moveIndex would have the edge on the seam, this is okay
			// to do with our code but is not okay to do with IwFace::ComputeLoopOrientation
			// because the sum of this edges weights can be larger than 1.0
		}

		/// <summary>
		/// Reflects coordinate a of each control point inside [low, high] using high minus (x minus
		/// low). Example with low 0 and high 1: 0.2 becomes 0.8. Points are divided by their weight
		/// when weights exist, written back with the original knots and form, and the curve is then
		/// converted to 2D.
		/// </summary>
		public static void MirrorCurve(
			IwBSplineCurve curve,
			IwSrfParamType side,
			double low,
			double high,
			double tolerance)
		{
			int a = side == IwSrfParamType.UDirection ? 0 : 1;

			var controlPoints = new List<IwVector3d>();
			var multiplicities = new List<int>();
			var knots = new List<double>();
			var weights = new List<double>();
			curve.GetCanonical(
				out byte dimension,
				out int rational,
				controlPoints,
				out var form,
				multiplicities,
				knots,
				out var knotType,
				weights);

			for (int i = 0; i < controlPoints.Count; i++)
			{
				var v = controlPoints[i];
				v[a] = high - (controlPoints[i][a] - low);
				if (i < weights.Count)
				{
					v /= weights[i];
				}
				controlPoints[i] = v;
			}

			curve.SetCanonical(
				dimension,
				rational,
				controlPoints,
				form,
				multiplicities,
				knots,
				knotType,
				weights.Count > 0 ? weights : null);

			curve.ConvertTo2D();
		}
	}
}
