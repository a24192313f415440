using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
	/// <summary>
	/// Automatically find two parallel surfaces defining a constant thickness.
	/// </summary>
	public static partial class LeadSurfaceDetection
	{
		#region Private fields
		/// <summary>
		/// Optimizes computation speed. All faces with area smaller than threshold are ignored.
		/// </summary>
		private const double _accFaceArea = 0.0001; // 1cm²


		/// <summary>
		/// Optimizes computation speed. If the number of guide surface candidates is smaller than this, a more accurate but slower calculation is used.
		/// </summary>
		private const int _maxNumberCandidateSurfaces = 1000;

		/// <summary>
		/// Optimizes computation speed. If the fitting regression through the oou points is more than x times worse than the optimal guess, the calculation is stopped.
		/// </summary>
		private const double _maxFitRegressionFactor = 1.5;

		/// <summary>
		/// Optimizes computation speed. If no reference surface is provided by the user, and the best fitting surface is checked to be a plane, it is verified whether this plane is within an acceptable orientation before fitting (expensive to compute).
		/// </summary>
		private const double _maxAngleFromBestFitPlaneDegrees = 5;

		#endregion Private fields


		#region Public methods

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="breps">Breps to detect lead surfaces in.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <param name="angleTolDeg">Angular tolerance to verify that geometry is parallel.</param>
		/// <returns>Detected lead surfaces. Null if none were detected, or multiple valid detection exist. </returns>
		public static LeadSurfaces DetectLeadSurfaces(this IEnumerable<LabeledBrep> breps, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol, double angleTolDeg)
		{
			var result = CalculationBasis.LeadSurfaceCalc.Method == CalculationBasis.LeadSurfaceCalc.EMethod.FaceClustering ?
				LeadSurfaceDetectionMI.DetectLeadSurfacesMI(breps, optPointsOnRefSurface, distTol, angleTolDeg) :
				DetectLeadSurfaces(breps, optPointsOnRefSurface, null, distTol, angleTolDeg).ToEnumerable().ToList();
			// The MPhi method can return several candidate results; this entry point only accepts
			// an unambiguous single result and returns null otherwise, including when the list
			// itself is null.
			if (result is { Count: 1 })
			{
				return result.First();
			}

			return null;
		}

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="brep">Breps to detect lead surfaces in.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <param name="angleTolDeg">Angular tolerance to verify that geometry is parallel.</param>
		/// <returns>Detected lead surfaces. Null if none were detected, or multiple valid detection exist. </returns>
		public static LeadSurfaces DetectLeadSurfaces(this LabeledBrep brep, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol, double angleTolDeg)
			=> DetectLeadSurfaces(new List<LabeledBrep> { brep }, optPointsOnRefSurface, distTol, angleTolDeg);


		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="breps">Breps to detect lead surfaces in.</param>
		/// <param name="knownThickness">Known thickness of the lead surface.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <returns>Detected lead surfaces. Null if none were detected, or multiple valid detection exist. </returns>
		public static LeadSurfaces DetectLeadSurfaces(this IEnumerable<LabeledBrep> breps, double knownThickness, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol)
		{
			var result = CalculationBasis.LeadSurfaceCalc.Method == CalculationBasis.LeadSurfaceCalc.EMethod.FaceClustering ?
				LeadSurfaceDetectionMI.DetectLeadSurfacesMI(breps, knownThickness, optPointsOnRefSurface, distTol) :
				DetectLeadSurfaces(breps, optPointsOnRefSurface, knownThickness, distTol, 0.01).ToEnumerable().ToList();
			if (result is { Count: 1 })
			{
				return result.First();
			}

			return null;
		}

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="brep">Brep to detect lead surfaces in.</param>
		/// <param name="knownThickness">Known thickness of the lead surface.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <returns>Detected lead surfaces. Null if none were detected, or multiple valid detection exist. </returns>
		public static LeadSurfaces DetectLeadSurfaces(this LabeledBrep brep, double knownThickness, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol)
			=> DetectLeadSurfaces(new List<LabeledBrep> { brep }, knownThickness, optPointsOnRefSurface, distTol);


		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="breps">Breps to detect lead surfaces in.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <param name="angleTolDeg">Angular tolerance to verify that geometry is parallel.</param>
		/// <returns>All detected composite face sets for all possible combinations of first and second surfaces.</returns>
		public static List<LeadSurfaces> DetectCompositeLeadSurfaces(this IEnumerable<LabeledBrep> breps, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol, double angleTolDeg)
		{
			if (CalculationBasis.LeadSurfaceCalc.Method == CalculationBasis.LeadSurfaceCalc.EMethod.FaceClustering)
			{
				return LeadSurfaceDetectionMI.DetectLeadSurfacesMI(breps, optPointsOnRefSurface, distTol, angleTolDeg);
			}
			// Outside the MPhi method at most one pair is found, so the list has one entry or the
			// method returns null.
			var result = DetectLeadSurfaces(breps, optPointsOnRefSurface, null, distTol, angleTolDeg);
			if (result != null)
			{
				return new List<LeadSurfaces> { result };
			}
			return null;
		}

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="breps">Breps to detect lead surfaces in.</param>
		/// <param name="knownThickness">Known thickness of the lead surface.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <returns>All detected composite face sets for all possible combinations of first and second surfaces.</returns>
		public static List<LeadSurfaces> DetectCompositeLeadSurfaces(this IEnumerable<LabeledBrep> breps, double knownThickness, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol)
		{
			if (CalculationBasis.LeadSurfaceCalc.Method == CalculationBasis.LeadSurfaceCalc.EMethod.FaceClustering)
			{
				return LeadSurfaceDetectionMI.DetectLeadSurfacesMI(breps, knownThickness, optPointsOnRefSurface, distTol);
			}
			var result = DetectLeadSurfaces(breps, optPointsOnRefSurface, knownThickness, distTol, 0.01);
			if (result != null)
			{
				return new List<LeadSurfaces> { result };
			}
			return null;
		}

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="brep">Brep to detect lead surfaces in.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <param name="angleTolDeg">Angular tolerance to verify that geometry is parallel.</param>
		/// <returns>All detected composite face sets for all possible combinations of first and second surfaces.</returns>
		public static List<LeadSurfaces> DetectCompositeLeadSurfaces(this LabeledBrep brep, IEnumerable<IwVector3d> optPointsOnRefSurface, double distTol, double angleTolDeg)
			=> DetectCompositeLeadSurfaces(new List<LabeledBrep> { brep }, optPointsOnRefSurface, distTol, angleTolDeg);

		#endregion Public methods


		#region Private methods

		/// <summary>
		/// Automatically find two parallel surfaces defining a constant thickness.
		/// </summary>
		/// <param name="breps">Breps to detect lead surfaces in.</param>
		/// <param name="optPointsOnRefSurface">Points expected on first reference surface. Can be null if unknown.</param>
		/// <param name="optThickness">Known thickness of the lead surface.</param>
		/// <param name="distTol">Distance tolerance to verify that geometry belongs to the same surface.</param>
		/// <param name="angleTolDeg">Angular tolerance to verify that geometry is parallel.</param>
		/// <returns>Composite face set for the detected parallel surface pair.</returns>
		private static LeadSurfaces DetectLeadSurfaces(this IEnumerable<LabeledBrep> breps, IEnumerable<IwVector3d> optPointsOnRefSurface, double? optThickness, double distTol, double angleTolDeg)
		{
			var facesToIgnore = new List<Face>();
			LeadSurfaces result = null;
			double? maxFitCost = null;
			IwPlane bestFitPlane = null;
			// Edge samples are computed once, in world coordinates via each brep's transformation,
			// and reused for every guide surface tried in the loop below; each sample carries a
			// weight that scales its distance in the fit cost.
			var edgeSamples = breps.SelectMany(b => DetectionUtilities.SampleEdges(b.Brep).Select(pw => (b.Transformation.TransformPoint(pw.point), pw.weight))).ToList();
			// Each pass picks the best remaining guide surface; if no lead pair is found for it,
			// that guide face is excluded and the search repeats, so the loop ends when a result
			// is found, candidates run out, or a cutoff returns null.
			while (result == null)
			{
				var (guideSurface, guideFaceToIgnore, fitCost) = DetectGuideSurface(breps, edgeSamples, optPointsOnRefSurface, facesToIgnore, distTol);
				if (guideSurface == null)
				{
					return null;
				}
				// The cost bound is fixed only on the first pass, from the best guide surface
				// found then, so later passes (with more faces excluded) are measured against that
				// first baseline rather than a drifting one.
				if (maxFitCost == null)
				{
					if (optPointsOnRefSurface == null && guideSurface is IwPlane)
					{
						// If no ref surface is provided, compute the best fitting plane to the oou points and discard regressions that are too far off to speed up calculation significantly.
						// This calculation uses notably more runtime than the reference surface evaluation and all guide surface candidate computation.
						bestFitPlane = DetectionUtilities.FitPlaneToEdgeSamples(edgeSamples);
						var currentFit = GetFitCost(bestFitPlane, edgeSamples);
						maxFitCost = Math.Min(currentFit, fitCost);
					}
					else
					{
						maxFitCost = fitCost;
					}
				}
				// Example: with a first-pass bound of 2.0, a later guide surface with fit cost 3.1
				// exceeds 1.5 x 2.0 = 3.0 and ends the search with null.
				if (fitCost > _maxFitRegressionFactor * maxFitCost.Value)
				{
					// Always take the best guide surface for the calculation. Return null if this is worse than 1.5 x the best guideface fit.
					return null;
				}
				if (optPointsOnRefSurface.IsNullOrEmpty() && !optThickness.HasValue && bestFitPlane != null)
				{
					// No reference surface is provided and no thickness is known.
					// We can conclude that if the guide surface is more than 5° off from the best fit plane (max fit error computed above) it cannot be correct.
					// This speeds up the algorithm significantly, but of course does not always provide the correct answer.
					if (guideSurface is IwPlane guidePlane)
					{
						var angle = bestFitPlane.Normal.AngleBetweenInDegrees(guidePlane.Normal);

						// The normals may point either way, so an angle of 177 degrees counts as 3
						// degrees off and passes the 5 degree limit.
						if (DoubleCompare.Greater(Math.Min(angle, 180 - angle), _maxAngleFromBestFitPlaneDegrees)) // Angular tolerance has to be larger than best fit evaluation.
						{
							return null;
						}
					}
				}
				var leadFaceSets = breps.GetCandidateLeadFaceSets(guideSurface, distTol, angleTolDeg);
				// A truthy reference flag here means only that points were passed, even an empty
				// collection, while the guide search above treats null and empty alike.
				result = LeadSurfacesFromCandidates(breps, leadFaceSets, optPointsOnRefSurface != null, optThickness, distTol);
				if (result == null)
				{
					facesToIgnore.Add(guideFaceToIgnore);
				}
			}
			return result;
		}

		/// <summary>
		/// Detect the guide surface with optimal goodness of fit out of all surfaces within the geometry.
		/// </summary>
		private static (IwSurface guideSurface, Face faceToIgnore, double fitError) DetectGuideSurface(this IEnumerable<LabeledBrep> breps, List<(IwVector3d point, double weight)> edgeSamples, IEnumerable<IwVector3d> optRefSurfaceSamples
			, List<Face> facesToIgnore, double distTol)
		{
			if (edgeSamples == null || !edgeSamples.Any())
			{
				return (null, Face.Empty(), double.MaxValue);
			}
			var guideSurfaceCandidates = breps.SelectMany(b => b.GetCandidateGuideSurfaces(facesToIgnore)).ToList();
			// The candidate limit is only enforced when no face has 10 or more loops; if any face
			// is that heavily looped, all candidates are still evaluated.
			if (guideSurfaceCandidates.Count > _maxNumberCandidateSurfaces) // // If there are to many candidated, to discard is already sufficient.
			{
				int manyLoopsOnFaceThreshold = 10; // Some edge cases contain a fixed surface with > 2000 loops in a single face. This takes nearly 10 mins to compute, hence the check.
				if (guideSurfaceCandidates.All(cs => cs.face.LoopsCount() < manyLoopsOnFaceThreshold))
				{
					return (null, Face.Empty(), double.MaxValue);
				}
			}

			double finalFitCost = double.MaxValue;
			double finalRefCost = double.MaxValue;
			IwSurface resultSurface = null;
			Face faceToIgnore = Face.Empty();
			foreach (var (surface, face) in guideSurfaceCandidates)
			{
				// When no reference points are given every candidate has reference cost 0, so the
				// choice falls entirely to the fit cost.
				var refCost = optRefSurfaceSamples.IsNullOrEmpty() ? 0 : GetRefSurfaceCost(surface, optRefSurfaceSamples, distTol); // Check first because cheaper than fit cost.
				// Passing the current best fit cost lets the sum stop early once a candidate can
				// no longer win; the returned partial cost is then only a lower bound.
				var fitCost = GetFitCost(surface, edgeSamples, finalFitCost);
				if (BetterGuideSurface(refCost, fitCost))
				{
					finalRefCost = refCost;
					finalFitCost = fitCost >= finalFitCost ? GetFitCost(surface, edgeSamples) : fitCost;
					resultSurface = surface;
					faceToIgnore = face;
				}
				// Reference cost ranks first; fit cost decides only when reference costs are equal
				// within a relative tolerance of 1e-10 of the larger value.
				bool BetterGuideSurface(double refCost, double fitCost)
				{
					// The tolerance is relative: for costs around 1000 it is about 1e-7, so
					// near-identical fits do not replace the earlier candidate.
					var offsetFit = Math.Max(fitCost, finalFitCost) * 1e-10;
					if (DoubleCompare.Equal(refCost, finalRefCost, 1e-10))
					{
						return DoubleCompare.Less(fitCost, finalFitCost, offsetFit);
					}
					else
					{
						var offsetRef = Math.Max(refCost, finalRefCost) * 1e-10;
						return DoubleCompare.Less(refCost, finalRefCost, offsetRef);
					}
				}
			}
			return (resultSurface, faceToIgnore, finalFitCost);
		}

		private static double GetFitCost(IwSurface surface, List<(IwVector3d point, double weight)> edgeSamples, double maxCost = double.MaxValue)
		{
			// Weighted sum of absolute distances from each edge sample to the surface; zero means
			// every sample lies on it.
			double finalFitError = 0;
			foreach (var (point, weight) in edgeSamples)
			{
				finalFitError += weight * surface.DistanceToPoint(point);
				if (finalFitError >= maxCost)
				{
					// break early if surfaces are not close anyway.
					return finalFitError;
				}
			}
			return finalFitError;
		}

		private static double GetRefSurfaceCost(IwSurface surface, IEnumerable<IwVector3d> refSurfaceSamples, double distTol)
		{
			double finalCost = 0;
			foreach (var point in refSurfaceSamples)
			{
				var d = surface.DistanceToPoint(point);
				// A single point outside the distance tolerance disqualifies the surface outright
				// with the maximum cost.
				if (!DoubleCompare.Zero(d, distTol))
				{
					// Guide surface has to touch all reference points.
					return double.MaxValue;
				}
				finalCost += d;
			}
			return finalCost;
		}

		/// <summary>
		/// Compute the possible guide surface to test
		/// </summary>
		private static List<(IwSurface surface, Face face)> GetCandidateGuideSurfaces(this LabeledBrep brep, List<Face> facesToIgnore)
			=> brep.Brep.EnumerateFaces().Where(f => facesToIgnore.Contains(f) == false).Select(f => (f.GetSurface().GetTransformed(brep.Transformation), f)).ToList();

		/// <summary>
		/// Compute all the candidates used to find the lead and opposing surface.
		/// </summary>
		private static List<LeadFaceSet> GetCandidateLeadFaceSets(this IEnumerable<LabeledBrep> breps, IwSurface guideSurface, double distanceTol, double angleTolDeg)
		{
			List<LeadFaceSet> faceSets = new List<LeadFaceSet>();
			foreach (var brep in breps)
			{
				var faces = brep.Brep.GetFaces();
				// Face area is measured in the brep's own coordinates, so it is multiplied by the
				// absolute transformation scale to compare areas across breps.
				var scating = Math.Abs(brep.Transformation.Scale);
				for (int i = 0; i < faces.Count; i++)
				{
					var surface = faces[i].GetSurface().GetTransformed(brep.Transformation);
					var (parallel, oposing, area) = DetectionUtilities.SurfaceIsParallelTo(surface, guideSurface, distanceTol, angleTolDeg);
					if (parallel)
					{
						// Positive when the face's outward normal agrees with the opposing flag
						// from the parallel test, Negative otherwise; pairs later require
						// differing orientations.
						var orientation = (faces[i].SurfaceNormalIsOutward() == oposing) ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
						// The library's approximate area is used when available; otherwise the
						// area is computed with the 1cm² accuracy threshold.
						var a = faces[i].ApproximateArea(7) ?? BrepAnalysis.CalculateFaceArea(faces[i], _accFaceArea); // Area used in computation and result.
						AddToFaceSets(brep, i, surface, orientation, a * scating, faceSets, guideSurface, distanceTol);
					}
				}
			}
			return faceSets;
		}

		private static void AddToFaceSets(LabeledBrep brep, int faceId, IwSurface surface, IwOrientationType faceOrientationToGuide, double area, List<LeadFaceSet> faceSets, IwSurface guideSurface, double distanceTol)
		{
			for (var i = 0; i < faceSets.Count; i++)
			{
				LeadFaceSet fs = faceSets[i];
				// A face joins the first existing set it matches and is never added to two sets.
				if (BelongsToLeadFaceSet(surface, faceOrientationToGuide, in fs, guideSurface, distanceTol))
				{
					AddToFaceSet(brep, faceId, area, ref fs);
					// The set is a struct, so the modified copy must be written back into the list
					// or the added area would be lost; its dictionary and lists are shared
					// references and change in place.
					faceSets[i] = fs; //Overwrite the matched candadite face set.
					return;
				}
			}
			// No matching candidate surface found - create and add new.
			var newFaceSet = LeadFaceSet.Create();
			newFaceSet.Area = area;
			newFaceSet.FaceIdsPerBrep[brep] = new List<int> { faceId };
			if (surface is IwPlane || surface is IwCylinder) // No Offset to be computed. Surface found fits independently.
			{
				newFaceSet.SharedSurface = surface;
			}
			// The offset is the signed distance from the guide surface to the surface's midpoint
			// in its natural UV domain, so faces on opposite sides of the guide get opposite
			// signs.
			newFaceSet.SharedOffset = surface.OffsetFromGuideSurface(guideSurface);
			newFaceSet.SharedOrientation = faceOrientationToGuide;
			faceSets.Add(newFaceSet);
		}

		/// <summary>
		/// A face joins a set when it faces the guide the same way as the set and lies at the
		/// set's offset from the guide surface (within the distance tolerance).
		/// </summary>
		private static bool BelongsToLeadFaceSet(IwSurface surface, IwOrientationType faceOrientationToGuide, in LeadFaceSet faceSet, IwSurface guideSurface, double distanceTol)
		{
			if (faceSet.SharedOrientation != faceOrientationToGuide)
				return false;
			return DoubleCompare.Equal(surface.OffsetFromGuideSurface(guideSurface), faceSet.SharedOffset, distanceTol);
		}

		private static void AddToFaceSet(LabeledBrep brep, int faceId, double area, ref LeadFaceSet faceSet)
		{
			faceSet.Area += area;
			if (faceSet.FaceIdsPerBrep.TryGetValue(brep, out var existing))
			{
				existing.Add(faceId);
			}
			else
			{
				faceSet.FaceIdsPerBrep[brep] = new List<int> { faceId };
			}
		}

		private static double OffsetFromGuideSurface(this IwSurface surface, IwSurface guideSurface)
		{
			surface.EvaluatePoint(surface.NaturalUVDomain.Mid, out var point);
			return guideSurface.SignedDistanceToPoint(point);
		}

		/// <summary>
		/// Struct used in LeadSurfaceDetection for storing candidate lead and opposing faces.
		/// </summary>
		private struct LeadFaceSet
		{
			/// <summary>
			/// Face indices are positions in the list returned by the brep's GetFaces, per brep; a
			/// brep appears only if at least one of its faces is in the set.
			/// </summary>
			public Dictionary<LabeledBrep, List<int>> FaceIdsPerBrep;
			// These are the fitting paramenters to search over.
			public IwSurface SharedSurface;
			public double SharedOffset;
			public IwOrientationType SharedOrientation;
			// This is the result.
			public double Area;

			public static LeadFaceSet Create()
			{
				var faceSet = new LeadFaceSet
				{
					FaceIdsPerBrep = new Dictionary<LabeledBrep, List<int>>(),
					SharedSurface = null,
					SharedOffset = 0,
					SharedOrientation = IwOrientationType.UnknownOrientation,
					Area = 0
				};
				return faceSet;
			}
		}

		private static LeadSurfaces LeadSurfacesFromCandidates(this IEnumerable<LabeledBrep> breps, List<LeadFaceSet> candidateSets, bool refFaceIncluded
			, double? optThickness, double distTol)
		{
			// check that we have at least 2 candidate sets.
			if (candidateSets.Count < 2)
			{
				return null;
			}

			// Find the reference face set (the one close to the ref surface), if there is a reference
			int refSetIndex = refFaceIncluded ? GetRefaceIndex(candidateSets, distTol) : -1;
			// When reference points were given, one set must lie on the guide surface within
			// tolerance, otherwise no result.
			if (refFaceIncluded && refSetIndex == -1)
			{
				// If ref surface is provided, return null if no ref surface is found
				return null;
			}

			// Pairs are (i, j) with i < j, so each unordered pair appears once; for 4 sets that is
			// 6 pairs.
			var validPmatches = GetAllPairs(candidateSets.Count) // Compute all poissible combinations of candidate face sets.
				.Where(p => IsOkPair(p.Item1, p.Item2, candidateSets, refSetIndex, optThickness, distTol)).ToList(); // build all valid pair candidates

			if (!validPmatches.Any())
			{
				return null;
			}
			// Choose the candidate with the largest area if there are many good surface fits
			validPmatches.Sort((p1, p2) => (candidateSets[p2.Item1].Area + candidateSets[p2.Item2].Area)
				.CompareTo(candidateSets[p1.Item1].Area + candidateSets[p1.Item2].Area));
			var best = validPmatches.First(); // Choose the candidates to use in the result.
			int leadSurfaceIndex = best.Item1;
			int opposingSurfaceIndex = best.Item2;

			// Since pairs are stored with i < j, the reference set may be the second element; it
			// is swapped to the lead position here.
			if (refSetIndex != -1 && opposingSurfaceIndex == refSetIndex)
			{
				// If the ref plane is present, it is always used as the Lead Surface
				return breps.LeadSurfacesFromCandidatePair(candidateSets[opposingSurfaceIndex], candidateSets[leadSurfaceIndex], distTol);
			}
			// The set with the smaller absolute offset from the guide surface becomes the lead; on
			// a tie the first index of the pair is kept.
			if (Math.Abs(candidateSets[leadSurfaceIndex].SharedOffset) > Math.Abs(candidateSets[opposingSurfaceIndex].SharedOffset))
			{
				// Lead Surface defined as the closes surface visible from the outside.
				return breps.LeadSurfacesFromCandidatePair(candidateSets[opposingSurfaceIndex], candidateSets[leadSurfaceIndex], distTol);
			}
			return breps.LeadSurfacesFromCandidatePair(candidateSets[leadSurfaceIndex], candidateSets[opposingSurfaceIndex], distTol);
		}

		private static int GetRefaceIndex(List<LeadFaceSet> candidateSets, double distTol)
		{
			var minDistToRef = double.MaxValue;
			int refFaceSetIndex = -1;
			for (int i = 0; i < candidateSets.Count; i++)
			{
				// Only sets within distance tolerance of the guide surface qualify; among them the
				// one with the smallest absolute offset is taken, and -1 means none.
				if (DoubleCompare.Zero(candidateSets[i].SharedOffset, distTol))
				{
					// Check if distance from the ref surface is within tolerance.
					// And if better than any other found ref surface candidate.
					var distFromRef = Math.Abs(candidateSets[i].SharedOffset);
					if (distFromRef < minDistToRef)
					{
						refFaceSetIndex = i;
						minDistToRef = distFromRef;
					}
				}
			}
			return refFaceSetIndex;
		}

		/// <summary>
		/// Compute the Lead surface with best goodness of fit from the candidates.
		/// </summary>
		private static LeadSurfaces LeadSurfacesFromCandidatePair(this IEnumerable<LabeledBrep> breps, in LeadFaceSet refSet, in LeadFaceSet oppoSet, double distTol)
		{
			var (leadSurface, leadNormalIsOpposite) = refSet.GetSurfaceFromAllFaces(distTol);
			var (opposingSurface, opposingNormalIsOpposite) = oppoSet.GetSurfaceFromAllFaces(distTol);
			// Either fitted surface may fail to come out of its faces, in which case the whole
			// pair yields no result.
			if (leadSurface == null || opposingSurface == null)
			{
				return null;
			}
			var leadSurfaces = new LeadSurfaces(leadSurface, leadNormalIsOpposite, opposingSurface, opposingNormalIsOpposite, distTol);
			
			foreach (var brep in breps)
			{
				var leadSets = refSet.GetFacesForBrep(brep);
				var opposingSets = oppoSet.GetFacesForBrep(brep);

				// A brep may contribute faces to only one side, or none, so each side is set only
				// where that brep has faces.
				if (leadSets.Any())
				{
					leadSurfaces.SetReferenceFacesForBrep(brep, leadSets);
				}

				if (opposingSets.Any())
				{
					leadSurfaces.SetOpposingFacesForBrep(brep, opposingSets);
				}
			}

			return leadSurfaces;
		}

		private static List<int> GetFacesForBrep(this LeadFaceSet set, LabeledBrep brep)
		{
			if (set.FaceIdsPerBrep.TryGetValue(brep, out var faceIds))
			{
				return faceIds;
			}
			else
			{
				return new List<int>();
			}
		}

		private static (IwSurface surface, bool normalIsOpposite) GetSurfaceFromAllFaces(this LeadFaceSet set, double distTol)
		{
			// Identify the final surface to be the best matching of all faces by fitting.
			var faceSets = set.FaceIdsPerBrep.SelectMany(kv => kv.Key.Brep.GetFaces(kv.Value)
				.Select(f => (f, kv.Key.Transformation))).ToList();
			return LeadSurfaces.SurfaceFromLeadFaces(null, faceSets, distTol, true);
		}
		
		/// <summary>
		/// Check that two sets of faces are a valid Lead and Opposing surface.
		/// </summary>
		private static bool IsOkPair(int i, int j, List<LeadFaceSet> candidateSets, int refSetIndex, double? optThickness, double distTol)
		{
			if (refSetIndex != -1)
			{
				// With a reference set present, every valid pair must include it.
				if (i != refSetIndex && j != refSetIndex)
				{
					// One surface must definetly be the Ref Surface
					return false;
				}
			}
			if (candidateSets[i].SharedOrientation == candidateSets[j].SharedOrientation)
			{
				// Make sure that orientation of the two surfaces is opposite.
				return false;
			}
			if (!optThickness.HasValue)
			{
				return true;
			}
			// Example: offsets 0.0 and -0.24 give a distance of 0.24, which matches a known
			// thickness of 0.24 within the distance tolerance.
			return DoubleCompare.Equal(Math.Abs(candidateSets[i].SharedOffset - candidateSets[j].SharedOffset), optThickness.Value, distTol);
		}

		private static List<(int, int)> GetAllPairs(int n)
		{
			List<(int, int)> result = new List<(int, int)>();

			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					result.Add((i, j));
				}
			}

			return result;
		}

		#endregion Private methods
	}
}
