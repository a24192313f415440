using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Tessellation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obtevia.GeometryOperations
{
	/// <summary>
	/// This utility class tries to find patches between edges of planar faces.
	/// The given brep construct should be a solid and an outer shell.
	/// It classifies the loops based on convexity and whether they are inside or outside the object. 
	/// PreCondition: Does not support Breps with "islands".
	/// </summary>	
	#region PATCH_BUILDER
	public partial class OpeningsBuilder
	{
		#region FEATURES

		public struct Classification
		{
			private readonly PlanarCurveCache _planarCurveCache;
			private readonly SamplerCache _samplerCache;
			public readonly List<List<VertexClassification>> Loops;

			public Classification(List<List<VertexClassification>> vertexClassification, PlanarCurveCache planarCurveCache, SamplerCache samplerCache)
			{
				_planarCurveCache = planarCurveCache;
				_samplerCache = samplerCache;
				Loops = vertexClassification;
			}

			/// <summary>
			/// It is bad practice to do prints in a brep construct such as 'OpeningsBuilder'
			/// This method is mainly here for debugging purposes.
			/// </summary>
			/// <param name="textScale"></param>
			public void Draw(double textScale)
			{
				foreach (List<VertexClassification> loop in Loops)
				{
					foreach (VertexClassification vertexClassification in loop)
					{
						string text = string.Empty;
						switch (vertexClassification.HullResult)
						{
							case EVertexApproxHull.eInHullVertex:
								text = "IN";
								break;

							case EVertexApproxHull.eOutHullVertex:
								text = "OUT";
								break;

							case EVertexApproxHull.eBothHullVertex:
								text = "ALL";
								break;
						}
						// Vertices not on the hull (eNotHullVertex), or values not listed above, are not
						// drawn.
						if (text.Length > 0)
						{
							Gfx.Green();
							Gfx.DrawString(text, vertexClassification.Vertex.GetPoint(), textScale);
						}
					}
				}
			}

			/// <summary>
			/// for debugging purposes
			/// </summary>
			public override string ToString()
			{
				SortedDictionary<int, VertexClassification> sortedDictionary = new SortedDictionary<int, VertexClassification>();
				foreach (List<VertexClassification> loop in Loops)
				{
					foreach (VertexClassification vertexClassification in loop)
					{
						// Add throws on a duplicate key, so a vertex that appears in two loops
						// breaks this output.
						sortedDictionary.Add(vertexClassification.Vertex.GetIndex(), vertexClassification);
					}
				}
				StringBuilder stringBuilder = new StringBuilder();
				foreach (KeyValuePair<int, VertexClassification> item in sortedDictionary)
				{
					stringBuilder.Append($"V={item.Key} CONV={item.Value.ConvexityResult.ToShortString()} HULL={item.Value.HullResult.ToShortString()}\n");
				}
				return stringBuilder.ToString();
			}
		}

		#endregion FEATURES

		#region DATA MEMBERS

		private Brep _brep;

		/// <summary>
		/// Vertices where to skip closing. Vertices are owned by the outer body, but come from inner bodies.
		/// </summary>
		private HashSet<Vertex> _skipVertices;
		private IwExtent3d _boundingBox;
		private SamplerCache _samplerCache;

		/// <summary>
		/// Cached planar curves
		/// </summary>
		private PlanarCurveCache _planarCurveCache;
		/// <summary>
		/// Area smaller than this should be considered a detail. If there is an opening
		/// detail inside body.
		/// </summary>
		private double? _detailAreaThreshold;
		private double? _totalArea;

		/// <summary>
		/// The Bounding box diagonal.
		/// </summary>
		private readonly double _bigLinearSize;
		private readonly double _linearHalfSpaceTolerance;
		private readonly double _localTolerance;
		private readonly double _samplePointTolerance;

		#endregion DATA MEMBERS

		#region CONSTRUCTORS

		public double? DetailAreaThreshold
		{
			get { return _detailAreaThreshold; }
			set { _detailAreaThreshold = value; }
		}

		public SamplerCache SamplerCache => _samplerCache;

		public OpeningsBuilder(in Brep brep)
		{
			_brep = brep;

			IwExtent3d? boundingBox = brep.CalculateBoundingBox();
			if (!boundingBox.HasValue)
			{
				throw new IwException("Cannot get bbox");
			}
			_boundingBox = boundingBox.Value;

			// All tolerances scale with the bounding-box diagonal; a diagonal of 100 gives 5 for
			// half-space tests, 10 for local tests and 1.5 for sample points.
			_bigLinearSize = _boundingBox.DiagonalVector.Length();
			_linearHalfSpaceTolerance = 0.05 * _boundingBox.DiagonalVector.Length();
			_localTolerance = 0.1 * _boundingBox.DiagonalVector.Length();
			_samplePointTolerance = 0.015 * _boundingBox.DiagonalVector.Length();

			_planarCurveCache = new PlanarCurveCache();
			_samplerCache = new SamplerCache(_planarCurveCache);
		}

		/// <summary>
		/// If we skip some vertices, we can produce "prettier" results.
		/// </summary>
		public void SetSkipVertices(in HashSet<Vertex> skipVertices)
		{
			_skipVertices = skipVertices;
		}

		/// <summary>
		/// Classify loops vertices based on convexity and if they touch
		/// other body or outer concave faces.
		/// </summary>
		/// <returns></returns>
		public Classification? ClassifyLoops(EdgeIterator edgeIterator)
		{
			PointCloud pointCloud = null;

			List<List<VertexClassification>> vertexClassificationList = new List<List<VertexClassification>>();

			for (int nbLoops = 0; nbLoops < edgeIterator.NbLoops; nbLoops++)
			{
				List<VertexClassification> vertexClassification = new List<VertexClassification>();

				// Any loop that cannot be entered aborts the whole classification, and null is
				// returned rather than a partial result.
				bool res = edgeIterator.SwitchToLoop(nbLoops);
				IwAssert.IsTrue(res);
				if (!res)
				{
					return null;
				}

				foreach ((CoEdge coEdge, CoEdge nextCoEdge) in edgeIterator.EnumeratePairsLoopCoEdges())
				{
					// A skipped vertex also drops the corner it ends, so no bridge can start or
					// end there.
					if (_skipVertices != null)
					{
						// skip vertices that belong to other bodies
						if (_skipVertices.Contains(coEdge.EndVertex().Value))
						{
							continue;
						}
					}

					// Value is read without a check, so every loop coedge must have a cached
					// planar curve.
					PlanarCurve curve0 = _planarCurveCache.GetCurve(coEdge).Value;
					PlanarCurve curve1 = _planarCurveCache.GetCurve(nextCoEdge).Value;

					// The sample cloud is built once per call from the first corner's tolerance
					// and then reused for every loop.
					if (pointCloud == null)
					{
						PlanarCurve.Tolerance planarTolerance = curve0.GetTolerance(0.0, _samplePointTolerance).Value;
						SamplerCache.SetSamplePointTolerance(planarTolerance.PlanarTolerance);
						pointCloud = SamplerCache.GetSamplePoints(edgeIterator.Faces);
					}

					PlanarCurve.Tolerance defaultTolerance = curve0.GetDefaultTolerance(_brep.GetTolerance());
					PlanarCurve.Tolerance localTolerance = curve0.GetDefaultTolerance(_localTolerance);
					PlanarCurve.Tolerance halfSpaceTolerance = curve0.GetDefaultTolerance(_linearHalfSpaceTolerance);

					IwVector3d? planeNormal = curve0.GetPlaneNormal(curve0.EvaluatePlanar(1.0), defaultTolerance);
					if (!planeNormal.HasValue)
					{
						return null;
					}

					EConvexity cornerConvexity = TopologyAnalysis.ClassifyCornerConvexity(curve0, curve1, planeNormal.Value, deviationInterpolation: 2.0);

					// Concave corners are never recorded, so only non-concave corners on the hull
					// (a result other than eNotHullVertex) can bound a bridge.
					if (EConvexity.eConcave != cornerConvexity)
					{
						EVertexApproxHull cornerHull = TopologyAnalysis.ClassifyCornerHull(curve0, curve1, planeNormal.Value,
							thresholdTolerance: halfSpaceTolerance.PlanarTolerance,
							localTolerance: localTolerance.PlanarTolerance, pointCloud);

						if (EVertexApproxHull.eNotHullVertex != cornerHull)
						{
							VertexClassification vClass = new VertexClassification(coEdge.EndVertex().Value, coEdge, nextCoEdge, cornerConvexity, cornerHull);
							vertexClassification.Add(vClass);
						}
					}
				}

				// Loops with at most 3 classified vertices are kept unfiltered; the filter below
				// needs both neighbours, and in such short loops these wrap onto the same entries.
				if (vertexClassification.Count <= 3)
				{
					vertexClassificationList.Add(vertexClassification);
				}
				else
				{
					List<VertexClassification> filtered = new List<VertexClassification>();
					vertexClassificationList.Add(filtered);

					// in cases of weirdly shaped B-reps, we may have vertices that are in hull and neighbouring edges that are in hull as well.
					// we want to discard them because we will otherwise create internal patch fill.
					for (int i = 0; i < vertexClassification.Count; i++)
					{
						VertexClassification vc = vertexClassification[i];

						// An ALL vertex is dropped only when it is joined to both neighbours by
						// linear shared coedges, the previous neighbour is not OUT and the next is
						// not IN; otherwise it stays, since it can still start or end a bridge.
						bool remove = EVertexApproxHull.eBothHullVertex == vc.HullResult;
						if (remove)
						{
							// Previous index with wrap-around; adding Count before the modulo
							// keeps i = 0 from going negative.
							int prevInd = (i + vertexClassification.Count - 1) % vertexClassification.Count;
							VertexClassification prevV = vertexClassification[prevInd];

							remove = vc.PrevCoEdge.Equals(prevV.NextCoEdge) && vc.PrevCoEdge.Edge.IsLinear();
							if (remove) remove = EVertexApproxHull.eOutHullVertex != prevV.HullResult;
							if (remove)
							{
								int nextIdx = (i + 1) % vertexClassification.Count;
								VertexClassification nextV = vertexClassification[nextIdx];
								remove = vc.NextCoEdge.Equals(nextV.PrevCoEdge) && vc.NextCoEdge.Edge.IsLinear();
								if (remove) remove = EVertexApproxHull.eInHullVertex != nextV.HullResult;
							}
						}

						if (remove)
						{
							continue;
						}

						filtered.Add(vc);
					}
				}
			}

			return new Classification(vertexClassificationList, _planarCurveCache, _samplerCache);
		}

		private struct SolutionPlanarCurve
		{
			public readonly IwCurve PlanarCurve;
			public readonly Vertex? StartVertex;
			public readonly Vertex? EndVertex;

			public SolutionPlanarCurve(IwCurve curve, Vertex? startVertex, Vertex? endVertex)
			{
				PlanarCurve = curve;
				StartVertex = startVertex;
				EndVertex = endVertex;
			}
		}

		private double TotalArea()
		{
			if (_totalArea == null)
			{
				// Computed lazily once and cached; later changes to the brep do not update it.
				_totalArea= _brep.EnumerateFaces().Sum(face => face.CalculateFaceArea(0.1));
			}

			return _totalArea.Value;
		}

		/// <summary>
		/// Extrapolate the tangent of the first to the second curve.
		/// </summary>
		private SolutionPlanarCurve? CreateExtrapolationPlanarCurveTo(bool bCCWDirection, in PlanarCurve.Tolerance tolerance,
			in CoEdge coedgeFrom, in Vertex vertexFrom, in CoEdge coedgeTo, in Vertex vertexTo)
		{
			if (!coedgeFrom.Face.Equals(coedgeTo.Face))
			{
				return null;
			}

			PlanarCurve sourceCurve = _planarCurveCache.GetCurve(coedgeFrom).Value;
			IwCurve curveFrom = sourceCurve.Curve;
			IwOrientationType flipFrom = sourceCurve.Orientation;

			bool startFrom = bCCWDirection ? flipFrom == IwOrientationType.SameOrientation :
				IwOrientationType.OppositeOrientation == flipFrom;

			// When both vertices coincide, a copy of the source curve is returned untrimmed.
			if (vertexFrom.Equals(vertexTo))
			{
				IwCurve curveCopy = CloneUtils.CloneT(curveFrom);
				return bCCWDirection ? new SolutionPlanarCurve(curveCopy, vertexTo, vertexFrom)
					: new SolutionPlanarCurve(curveCopy, vertexFrom, vertexTo);
			}

			double extend = 10.0;
			IwExtent1d extent = curveFrom.NaturalInterval;
			// Extends the curve by ten times its parameter length past the end that points toward
			// the target vertex, so the trim below can reach the target.
			double newParameter = startFrom ? extent.Max + extend * extent.Length : extent.Min - extend * extent.Length;
			IwCurve extendedCurve = curveFrom.CreateExtendedCurve(newParameter, IwContinuityType.GeometricContinuity1And2, false);
			if (extendedCurve == null)
			{
				return null;
			}

			IwVector3d starterPoint = sourceCurve.DropPoint(vertexFrom.GetPoint(), _brep.GetTolerance());

			var endPoint = sourceCurve.DropPoint(vertexTo.GetPoint(), _brep.GetTolerance()); // not all points are on given plane
			// Trim expects the points in the curve's direction; when extending past the minimum
			// the points are swapped.
			if (!startFrom)
			{
				(endPoint, starterPoint) = (starterPoint, endPoint);
			}

			if (false == extendedCurve.Trim(starterPoint, endPoint, tolerance.PlanarTolerance))
			{
				return null;
			}

			// Same-orientation curves get their parameterization reversed so the result runs like
			// the original coedge.
			if (flipFrom == IwOrientationType.SameOrientation)
			{
				// new IwCurve is mirrored likewise, make it same as original
				extendedCurve.ReverseParameterization();
			}

			return bCCWDirection ? new SolutionPlanarCurve(extendedCurve, vertexTo, vertexFrom) :
				new SolutionPlanarCurve(extendedCurve, vertexFrom, vertexTo);
		}

		/// <summary>
		/// Sigh, existing interpolation methods are not good enough for difficult corners.
		/// </summary>
		private SolutionPlanarCurve? CreateCoverPlanarCurve(in PlanarCurve.Tolerance tolerance,
			in CoEdge coedgeFrom, in Vertex vertexFrom, in CoEdge coedgeTo, in Vertex vertexTo)
		{
			var face = coedgeFrom.Face;
			if (!face.Equals(coedgeTo.Face))
			{
				return null;
			}

			PlanarCurve secondCurve = _planarCurveCache.GetCurve(coedgeTo).Value;
			PlanarCurve firstCurve = _planarCurveCache.GetCurve(coedgeFrom).Value;

			// if both curves are linear, return the curve segment
			// this fix is needed because if vertices are not colinear, we cannot interpolate and cover curves
			if (firstCurve.IsLinear() && secondCurve.IsLinear())
			{
				double firstEnd = 1.0;
				double secondStart = 0.0;
				return new SolutionPlanarCurve(CurveCreation.CreateLineSegment(secondCurve.EvaluatePlanar(secondStart), firstCurve.EvaluatePlanar(firstEnd)),
					vertexTo, vertexFrom);
			}

			// Simple interpolation method is not enough for complex corners, so I use complex method here.
			// Take samples from both curves and interpolate them by B-Spline.
			int nbSamples = 6;
			double trimLength = 0.25;
			double step = trimLength / (nbSamples - 1);
			List<IwVector3d> polyLine = new List<IwVector3d>(2 * nbSamples);

			double firstTrim = 1.0 - trimLength;
			double parameter = firstTrim;
			for (int i = 0; i < nbSamples; i++)
			{
				IwVector3d pt = firstCurve.EvaluatePlanar(parameter);
				polyLine.Add(pt);
				parameter += step;
			}

			double secondTrim = trimLength;
			parameter = 0.0;
			for (int i = 0; i < nbSamples; i++)
			{
				IwVector3d pt = secondCurve.EvaluatePlanar(parameter);
				polyLine.Add(pt);
				parameter += step;
			}

			EvaluatePlanarWithDerivative(firstCurve, firstTrim, out IwVector3d _, out var startDer);
			EvaluatePlanarWithDerivative(secondCurve, secondTrim, out IwVector3d _, out var endDer);
			var curve = IwBSplineCurve.ApproximatePoints(polyLine, IwCurveParameterizationType.Centripetal,
				startDer, endDer, periodic: false, tolerance: tolerance.PlanarTolerance);
			if (curve == null)
			{
				return null;
			}

			// Reversed so the result runs from the target vertex to the source vertex, like the
			// other solutions.
			curve.ReverseParameterization();

			// project trim points on the curve
			// They will define trimmed curve
			var pointOnFirst = firstCurve.DropPoint(vertexFrom.GetPoint(), _brep.GetTolerance());             // not all points are on given plane
			// Both trim points are projected onto the first curve's plane.
			var pointOnSecond = firstCurve.DropPoint(vertexTo.GetPoint(), _brep.GetTolerance());

			if (!curve.Trim(pointOnFirst, pointOnSecond, tolerance.PlanarTolerance))
			{
				return null;
			}

			return new SolutionPlanarCurve(curve, vertexTo, vertexFrom);
		}

		private (List<IwCurve>, List<CoEdge>, Face, EBridgeType) BuildBridge(in EdgeIterator edgeIterator, VertexClassification startVertexCCW, VertexClassification endVertexCCW)
		{
			// Faster exit. No coverage.
			if (startVertexCCW.HullResult == EVertexApproxHull.eBothHullVertex && endVertexCCW.HullResult == EVertexApproxHull.eBothHullVertex)
			{
				if (startVertexCCW.NextCoEdge.Equals(endVertexCCW.PrevCoEdge))
				{
					if (startVertexCCW.NextCoEdge.Edge.IsLinear())
					{
						return (null, null, Face.Empty(), EBridgeType.eLine); // No need to cover. Covers should be created on end other side of end vertex
					}
				}
			}

			// Create list of participating coedges.
			// WARNING: The full boundary of the area should be traversed
			//          this is because the area is concave from the bridge
			//          point of view.
			List<CoEdge> coedgeList = edgeIterator.EnumerateLoopCoEdges(startVertexCCW.Vertex, endVertexCCW.Vertex).ToList();

			// extract planar curves that form the area that should be covered by a patch
			List<PlanarCurve> planarCurveList = coedgeList.Select(c => _planarCurveCache.GetCurve(c))
				.Where(c => { IwAssert.IsTrue(c.HasValue); return c.HasValue; }).Select(c => c.Value).ToList();

			if (planarCurveList.Count == 0 || coedgeList.Count != planarCurveList.Count)
			{
				IwAssert.Fails();
				return (null, null, Face.Empty(), EBridgeType.eLine);
			}

			// Tolerance and end points are taken in the plane of the first curve.
			PlanarCurve pCurve = planarCurveList.First();
			PlanarCurve.Tolerance planarTolerance = pCurve.GetDefaultTolerance(_brep.GetTolerance());
			IwVector3d planarStartPoint = pCurve.DropPoint(startVertexCCW.Vertex.GetPoint(), _brep.GetTolerance());
			IwVector3d planarEndPoint = pCurve.DropPoint(endVertexCCW.Vertex.GetPoint(), _brep.GetTolerance());
			Face face = startVertexCCW.PrevCoEdge.Face;

			// a face that has one begin at begin vertex and other applied end vertex
			if (!face.Equals(endVertexCCW.NextCoEdge.Face))
			{
				return (null, null, Face.Empty(), EBridgeType.eLine);
			}

			// Alternatives are tried in order (chamfer fills, cover, extrapolation from either
			// end, straight line) and the first one accepted wins.
			foreach ((IList<SolutionPlanarCurve> planarCurves, EBridgeType type) in EnumerateBridgeAlternative())
			{
				// both vertex in or in/all or out/all or all/all.
				if (AcceptPlanarCurves(startVertexCCW, endVertexCCW, planarCurves, planarCurveList, planarTolerance))
				{
					// Planar curves are ok
					return (planarCurves.Select(c => c.PlanarCurve).ToList(), coedgeList, face, type);
				}
			}

			return (null, null, Face.Empty(), EBridgeType.eLine);

			IEnumerable<(IList<SolutionPlanarCurve> planarCurves, EBridgeType type)> EnumerateBridgeAlternative()
			{
				// Generates fills
				if (CreateTwoPlanarCurveFills(planarTolerance, startVertexCCW.PrevCoEdge, endVertexCCW.NextCoEdge, _linearHalfSpaceTolerance) is IList<List<SolutionPlanarCurve>> pcList)
				{
					//this is CHAMFER
					foreach (var fillList in pcList)
					{
						IwAssert.IsTrue(fillList != null);
						if (fillList == null)
						{
							continue;
						}

						yield return (fillList, EBridgeType.eChamferFill);
					}
				}

				// this is COVER
				if (!(startVertexCCW.HullResult == EVertexApproxHull.eBothHullVertex && endVertexCCW.HullResult == EVertexApproxHull.eBothHullVertex))// Avoid superfluous covers
				{
					if (CreateCoverPlanarCurve(planarTolerance, startVertexCCW.PrevCoEdge, startVertexCCW.Vertex,
						endVertexCCW.NextCoEdge, endVertexCCW.Vertex) is SolutionPlanarCurve coverSolution)
					{
						yield return (Obtevia.Utils.Std.ToList(new SolutionPlanarCurve[] { coverSolution }), EBridgeType.eCover);
					}
				}

				// Extrapolate both curves with their tangents (this is very tricky because some curves are 
				// funny).
				// Warning: Make sure the curves are traversed from same direction AKA NOT MIRRORED
				if (CreateExtrapolationPlanarCurveTo(true, planarTolerance, startVertexCCW.PrevCoEdge, startVertexCCW.Vertex,
					endVertexCCW.NextCoEdge, endVertexCCW.Vertex) is SolutionPlanarCurve extrapolatedSolution)
				{
					yield return (Obtevia.Utils.Std.ToList(new SolutionPlanarCurve[] { extrapolatedSolution }), EBridgeType.eExtrapolation);
				}

				if (CreateExtrapolationPlanarCurveTo(false, planarTolerance, endVertexCCW.NextCoEdge, endVertexCCW.Vertex,
					startVertexCCW.PrevCoEdge, startVertexCCW.Vertex) is SolutionPlanarCurve extrapolation2)
				{
					yield return (Obtevia.Utils.Std.ToList(new SolutionPlanarCurve[] { extrapolation2 }), EBridgeType.eExtrapolation);
				}

				// straight line
				IwLine straightLine = CurveCreation.CreateLineSegment(planarEndPoint, planarStartPoint);
				if (straightLine != null)  // sanity
				{
					yield return (Obtevia.Utils.Std.ToList(new SolutionPlanarCurve[] { new SolutionPlanarCurve(straightLine, endVertexCCW.Vertex, startVertexCCW.Vertex) }), EBridgeType.eLine);
				}
			}
		}

		public List<BridgePatch> BuildBridges()
		{
			EdgeIterator edgeIterator = new EdgeIterator();
			IList<Face> freeEdgeIteratorFaceList = _brep.GetFaces();
			bool bRes = edgeIterator.Start(in freeEdgeIteratorFaceList, edge: null);    // null-> start from begin of current edge iterator, if exists

			if (!bRes)
			{
				return null;
			}

			HashSet<Vertex> usedCCWStartVertices = new HashSet<Vertex>();
			HashSet<Vertex> usedCCWEndVertices = new HashSet<Vertex>();

			Classification? classificationResult = ClassifyLoops(edgeIterator);
			if (!classificationResult.HasValue)
			{
				return null;
			}

			List<BridgePatch> bridgeList = new List<BridgePatch>();
			int maxItterations = 100;
			// Stages run in declaration order (eInOut, eInAll, eAllOut, eAllAll), so the strictest
			// In/Out pairs claim vertices first and the looser stages only fill what remains.
			foreach (EStage stage in (EStage[])Enum.GetValues(typeof(EStage)))
			{
				foreach (List<VertexClassification> loop in classificationResult.Value.Loops)
				{
					for (int i = 0; i < loop.Count; i++)
					{
						int startIndex = i;
						// Pairs each vertex with its successor and wraps the last one onto the
						// first; a loop with one entry pairs that vertex with itself.
						int endIndex = (i + 1) % loop.Count; // consider overlay

						BridgePatch? current = BuildPatch(in loop, stage, startIndex, endIndex);
						if (current.HasValue)
						{
							// Try to widen the patch to neighbouring vertices
							bool bImproved = true;
							// Widened candidates are always tested with the most permissive stage,
							// so an In/Out patch may grow to include vertices classified as ALL on
							// either side.
							EStage alternativeStage = EStage.eAllAll;
							int iterations = 0;
							// maxItterations bounds the growth loop even when each step keeps
							// improving the area, for example on a loop of 3 vertices where the
							// indices wrap onto each other.
							while (bImproved && iterations < maxItterations)
							{
								++iterations;
								bImproved = false;
								// Steps one vertex back with wrap-around: start index 0 becomes
								// loop.Count - 1. Together with the modulo end index, the patch
								// grows on both sides around the loop.
								int newStartIndex = ((startIndex == 0) ? loop.Count : startIndex) - 1;
								int newEndIndex = (endIndex + 1) % loop.Count; // consider overlay

								foreach ((int newIndexStart, int newIndexEnd) in Obtevia.Utils.Std.Enumerate(
									(newStartIndex, newEndIndex),
									(newStartIndex, endIndex),
									(startIndex, newEndIndex)))
								{
									BridgePatch? pbNew = BuildPatch(in loop, alternativeStage, newIndexStart, newIndexEnd);

									if (pbNew.HasValue)
									{
										// A widened candidate replaces the current patch only when
										// its area is strictly larger beyond 1e-10; equal or
										// smaller areas keep the current patch, so growth stops
										// once no neighbour pair adds area.
										if (!DoubleCompare.LessOrEqual(pbNew.Value.PatchArea.Value, current.Value.PatchArea.Value, 1e-10))
										{
											bImproved = true;
											current = pbNew;
											startIndex = newIndexStart;
											endIndex = newIndexEnd;
											break;
										}
									}
								}
							}

							// After wrap-around the end index can be below the start index, e.g.
							// start 5, end 1 in a loop of 7 vertices; adding 7 gives end 8, so the
							// loop below marks indices 6 and 0 (8 % 7 = 1 is excluded).
							if (endIndex < startIndex)
							{
								endIndex += loop.Count; // base change by loop.Count
							}

							// Vertices strictly inside the patch are marked as used for both
							// roles, so later stages and loops cannot start or end another patch
							// there.
							for (int newIndexCurrent = startIndex + 1; newIndexCurrent < endIndex; newIndexCurrent++)
							{
								int modIndex = newIndexCurrent % loop.Count;

								Vertex clcurrent = loop[modIndex].Vertex;

								usedCCWStartVertices.Add(clcurrent);
								usedCCWEndVertices.Add(clcurrent);  // just alias
							}

							// The patch's own end vertex may no longer start a patch and its start
							// vertex may no longer end one; the other role stays free, so adjacent
							// patches can still share a corner.
							usedCCWStartVertices.Add(current.Value.EndVertex);
							usedCCWEndVertices.Add(current.Value.StartVertex);

							bridgeList.Add(current.Value);
						}
					}
				}
			}

			// order by start vertex index
			return new List<BridgePatch>(bridgeList.OrderBy(b => b.StartVertex.GetIndex()));

			BridgePatch? BuildPatch(in List<VertexClassification> loop, EStage stage, int startIndex, int endIndex)
			{
				VertexClassification CCWStartVertexClassification = loop[startIndex];
				VertexClassification _CCWEndVertexClassification = loop[endIndex];

				if (!StartEndFilterClassification(true, stage, CCWStartVertexClassification))
				{
					return null;
				}
				if (!StartEndFilterClassification(false, stage, _CCWEndVertexClassification))
				{
					return null;
				}

				// BuildBridge enumerates coedges from the iterator's current position, so the
				// iterator must be moved to the start vertex first.
				bRes = edgeIterator.GoToVertex(in CCWStartVertexClassification.Vertex); // see above
				if (!bRes)
				{
					IwAssert.IsTrue(false);
					return null;
				}

				(var coedgeListCreation, var coedgeList, var face, var atype) = BuildBridge(
					edgeIterator: edgeIterator, startVertexCCW: CCWStartVertexClassification,
					endVertexCCW: _CCWEndVertexClassification);
				if (coedgeListCreation == null || face.IsNull())
				{
					return null;
				}

				// Patch curves are built on a copy of the unbounded surface, so the cached surface
				// is left unchanged.
				_planarCurveCache.GetUnboundedSurface(face).Copy(out IwSurface surfaceCopy);

				var planarCurveCreationList = coedgeListCreation.Select(c =>
					new PlanarCurve(c, c.NaturalInterval, IwOrientationType.SameOrientation, face.IsPlanar() ? c : null, face: null, surfaceCopy, face.GetTolerance())).ToList();
				var curveList = coedgeList.Select(c => _planarCurveCache.GetCurve(c).Value).ToList();

				BridgePatch newPatch = new BridgePatch(in _brep,
					_CCWEndVertexClassification.Vertex, CCWStartVertexClassification.Vertex,
					curveList, planarCurveCreationList, atype, _brep.GetTolerance());
				double? patchArea = newPatch.PatchArea;
				if (patchArea != null)
				{
					if (null != this.DetailAreaThreshold)
					{
						// A patch is dropped when its area exceeds the detail threshold or 90% of
						// the brep's total face area, whichever is smaller; e.g. threshold 50 and
						// total area 40 give a limit of 36.
						if (patchArea > Math.Min(this.DetailAreaThreshold.Value, this.TotalArea() * 0.9))
						{
							return null;
						}
					}
					return newPatch;
				}
				else
				{
					// Something went horribly wrong => this must not happen!
					IwAssert.Fails();
					return null;
				}
			}

			bool StartEndFilterClassification(bool bStartVertex, EStage stage, VertexClassification vertexClassification)
			{
				if (bStartVertex)
				{
					// One point cannot be start and at the same time end
					if (usedCCWStartVertices.Contains(vertexClassification.Vertex))
					{
						return false;
					}

					switch (stage)
					{
						case EStage.eInOut:
						case EStage.eInAll:
							return vertexClassification.HullResult == EVertexApproxHull.eInHullVertex;

						case EStage.eAllOut:
							return vertexClassification.HullResult == EVertexApproxHull.eInHullVertex || vertexClassification.HullResult == EVertexApproxHull.eBothHullVertex;

						// Values not listed fall through to the eAllAll rule.
						default:
						case EStage.eAllAll:
							return vertexClassification.HullResult == EVertexApproxHull.eInHullVertex || vertexClassification.HullResult == EVertexApproxHull.eBothHullVertex;
					}
				}
				else
				{
					if (usedCCWEndVertices.Contains(vertexClassification.Vertex))
					{
						return false;
					}

					switch (stage)
					{
						case EStage.eInOut:
						case EStage.eAllOut:
							return vertexClassification.HullResult == EVertexApproxHull.eOutHullVertex;

						case EStage.eInAll:
							return vertexClassification.HullResult == EVertexApproxHull.eOutHullVertex || vertexClassification.HullResult == EVertexApproxHull.eBothHullVertex;

						default:
						case EStage.eAllAll:
							return vertexClassification.HullResult == EVertexApproxHull.eOutHullVertex || vertexClassification.HullResult == EVertexApproxHull.eBothHullVertex;
					}
				}
			}
		}

		internal enum EStage
		{
			eInOut,
			eInAll,
			eAllOut,
			eAllAll
		}
		#endregion CONSTRUCTORS
	}
	#endregion PATCH_BUILDER
}
