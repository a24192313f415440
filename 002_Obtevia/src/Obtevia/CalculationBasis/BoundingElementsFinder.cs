/*
 * Finds the region of a selected shape that is enclosed by the elements touching or cutting it,
 * starting from a picked point. AddSelectedBrep must be called first, because both later steps
 * enumerate its faces. AddPossibleBoundingElements then drops every contact or intersection curve
 * from the model's products onto the selected faces, in their UV space, and stores them per face
 * in the shared map. FindBoundary removes duplicate curves and, unless the opening size is zero,
 * extends bounding curves to their intersections. It then floods outward from the face under the
 * point, building a trimmed region on each face and uniting the regions into one shell.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.CloneUtils;
using static Teltazo.SolidsSharp.Core.Gfx;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.Booleans;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepCompare;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.Geometry;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
	public partial class BoundingElementsFinder
	{
		/// <summary>
		/// Point used by FindContours to pick the starting face; it is dropped onto that face's
		/// surface to seed the UV loop search.
		/// </summary>
		private readonly IwVector3d _initialPoint;
		private readonly Model _model;
		public enum EdgeType { eInternal,eOuter}
		/// <summary>
		/// Keyed by a face of the selected brep; each curve lies in that face's UV space. It is
		/// cleared on each AddPossibleBoundingElements call and replaced wholesale by
		/// FilterBoundingElements.
		/// </summary>
		private Dictionary<Face, List<ExtendableCurve>> _boundingElementsMap = new();
		private Brep _selectedBrep;
		/// <summary>
		/// When null or non-zero, bounding curves are extended to their intersections; a value of
		/// zero within _tol skips that step entirely.
		/// </summary>
		private readonly double? _optOpeningSize;
		/// <summary>
		/// When false, FindBoundaryOnFace passes BehindElementsFilter to the UV boundary search.
		/// </summary>
		private readonly bool _considerElementsBehind;
		private readonly double _tol;
		/// <summary>
		/// Evaluated on the declaration of a path's top non-part product; a true result drops that
		/// path from the bounding candidates.
		/// </summary>
		private readonly ConnectedFacesFinderOpts.IsIgnoredClass? _boundingFilter; // can be null

		public BoundingElementsFinder(IwVector3d point, Model modelContext, double? optOpeningSize
			, bool considerElementsBehind, double tol, ConnectedFacesFinderOpts.IsIgnoredClass? boundingFilter = null)
		{
			_initialPoint = point;
			_model = modelContext;
			_optOpeningSize = optOpeningSize;
			_considerElementsBehind = considerElementsBehind;
			_tol = tol;
			_boundingFilter = boundingFilter;
		}

		public void AddSelectedBrep(Brep selectedFaces)
			=> _selectedBrep = selectedFaces;

		/// <summary>
		/// Works in two passes. The first sorts each product's instance paths into lead-surface
		/// paths and top-product paths. The second prefetches the geometry once and then intersects
		/// or touch-tests each path's brep against the selected faces. Cancellation is checked
		/// after each product, and an early return leaves the map partly filled.
		/// </summary>
		public async Task AddPossibleBoundingElements(IEnumerable<QGuid> products, 
			ScopeFilter scopeFilter, bool byIntersection, HashSet<GeometryTable.InstancePath>? selectedPaths,
			Dictionary<GeometryTable.InstancePath, HashSet<int>>? facesToSkip, Func<Task<bool>> isCanceledWithYield)
		{
			_boundingElementsMap.Clear();
			var geomCache = await _model.GetGeometryCache();
			var geomTable = await _model.GetGeometry();
			var geomTree = await _model.GetGeometry();
			var declarations = await _model.GetDeclarationTable();
			var relations = await _model.GetRelationTable();
			var leadSurfacePaths = new Dictionary<QGuid, List<GeometryTable.InstancePath>>();
			var topProductPaths = new Dictionary<QGuid, List<GeometryTable.InstancePath>>();
			var instancePaths = new HashSet<GeometryTable.InstancePath>();
			foreach (var product in products)
			{
				leadSurfacePaths[product] = new();
				topProductPaths[product] = new();
				var paths = await CalculationUtilities.CollectInstancePathsWithAggregates(
					product, geomTable, relations, scopeFilter);
				// Only in-scope walls, slabs, roofs, coverings, built elements and building
				// element parts can contribute lead faces. Here the lead surfaces matter only for
				// being present.
				if (IsExtendableElement(product, declarations, scopeFilter))
				{
					var (optLeadSurfaces, _) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, geomCache, scopeFilter);
					if (optLeadSurfaces != null)
					{
						foreach (var instancePath in paths)
						{
							// The shared instancePaths set gives each path to at most one list and
							// one product. A path already taken as a lead path is therefore not
							// processed again as a top-product path.
							if (instancePaths.Add(instancePath))
								leadSurfacePaths[product].Add(instancePath);
						}
					}
				}

				foreach (var instancePath in paths)
				{
					if (!TypesUtilities.IsVisible(declarations, instancePath.ProductGuid))
						continue;
					var topProduct = TypesUtilities.TopNonPartObj(instancePath.ProductGuid, declarations, relations, scopeFilter);
					// The filter is consulted only when the top product is valid, so paths with no
					// valid top product are always kept.
					if (_boundingFilter != null && topProduct.IsValid &&
					    _boundingFilter(declarations.Get(topProduct)))
						continue;
					if (instancePaths.Add(instancePath))
						topProductPaths[product].Add(instancePath);
				}
			}

			// Prefetch covers every path gathered above before the GetBrep calls in the second
			// pass.
			GeometryTableQuery.Prefetch(geomTree, instancePaths);

			foreach (var product in products)
			{
				// Stored on each resulting ExtendableCurve; FindBoundary later extends only curves
				// whose Bounding flag is set.
				bool bounding = TypesUtilities.IsConstructionElement(declarations, product);
				foreach (var path in leadSurfacePaths[product])
				{
					// The null-forgiving use below relies on this path having entered the lead
					// list only when the first pass got non-null lead surfaces for the same
					// product.
					var (leadSurfaces, _) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, geomCache, scopeFilter);
					var facesIdsToSkip = facesToSkip?.GetValueOrDefault(path);
					var labeled = await path.GetBrep();
					bool skipBackward = selectedPaths != null && selectedPaths.Contains(path);
					// Lead face indexes are taken from the labeled brep and then looked up by
					// index in the transformed clone. This keeps leadFaces referring to the
					// clone's own Face objects, which the Add methods compare against.
					var brep = labeled.Brep.GetTransformedClone(labeled.Transformation);
					var leadFacesIndexes = leadSurfaces!.GetLeadFacesIndexes(labeled);
					var leadFaces = brep.GetFaces(leadFacesIndexes).ToHashSet();
					if (byIntersection)
						AddBoundingElementsByIntersection(brep, leadFaces, bounding, path, skipBackward, facesIdsToSkip);
					else
						AddBoundingElementsByTouching(brep, leadFaces, bounding, path, skipBackward, facesIdsToSkip);
				}

				foreach (var path in topProductPaths[product])
				{
					var labeled = await path.GetBrep();
					var facesIdsToSkip = facesToSkip?.GetValueOrDefault(path);
					// The transformed clone is made only when needed; with an identity transform
					// the shared brep's faces are used directly.
					var brep = labeled.Brep;
					if (!labeled.Transformation.IsIdentity)
						brep = labeled.Brep.GetTransformedClone(labeled.Transformation);
					bool skipBackward = selectedPaths != null && selectedPaths.Contains(path);
					if (byIntersection)
						AddBoundingElementsByIntersection(brep, null, bounding, path, skipBackward, facesIdsToSkip);
					else
						AddBoundingElementsByTouching(brep, null, bounding, path, skipBackward, facesIdsToSkip);
				}

				if (await isCanceledWithYield())
					return;
			}
		}

		public async Task<Brep> FindBoundary(Func<Task<bool>> isCanceledWithYield)
		{
			// With nothing bounding the selection, the result is simply a prepared copy of the
			// whole selected brep.
			if (_boundingElementsMap.Count == 0)
				return AttributedCopy(_selectedBrep);

			FilterBoundingElements();
			// Example: an opening size of 0.0 with _tol 1e-6 counts as zero, so extension is
			// skipped and curves are used exactly as collected.
			if (_optOpeningSize == null || !DoubleCompare.Zero(_optOpeningSize.Value, _tol))
			{
				using (var intersectionsCheckout = ObjectPool.CheckoutList<CurvesIntersection>(128, out var intersections))
				{
					foreach (var (face, boundingCurves) in _boundingElementsMap)
					{
						// The face's own trim curves join the extension set with both lead flags
						// false, so bounding curves can be extended until they reach the face
						// border.
						var faceCurves = face.CreateTrimUVCurves(out _)
							.Select(c => new ExtendableCurve(c, false, false, true)).ToList();

						// Curves without the Bounding flag stay out of the extension but remain in
						// the map, so FindContours still uses them.
						var collector = new CurvesIntersectionsFinder(boundingCurves
							.Where(c => c.Bounding)
							.Concat(faceCurves).ToList(), _optOpeningSize, _tol);
						collector.FindIntersections(intersections);
						CurvesIntersectionsFinder.ExtendToIntersections(intersections);
						// A cancellation part-way through returns the plain selected brep, not a
						// partly extended result.
						if (await isCanceledWithYield())
							return AttributedCopy(_selectedBrep);
					}
				}
			}

			return FindContours(_initialPoint);
		}

		/// <summary>
		/// Once FindBoundary has run, this exposes the deduplicated map, including any extended
		/// curves.
		/// </summary>
		public IReadOnlyDictionary<Face, List<ExtendableCurve>> BoundingCurves => _boundingElementsMap;


		/// <summary>
		/// Each source edge is marked with an EdgeMark before copying and unmarked afterwards, so
		/// only the copy carries marks back to the source edges. Faces whose FaceInfoAttrib normal
		/// disagrees with their surface get their UV swapped and their orientation flipped.
		/// </summary>
		private static Brep AttributedCopy(in Brep brep)
		{
			foreach (var edge in brep.EnumerateEdges())
				edge.AddAttribute(new EdgeMark(edge));
			var result = BrepAnalysis.CopyFaces(brep, brep.EnumerateFaces());
			foreach (var edge in brep.EnumerateEdges())
				edge.RemoveAttributes<EdgeMark>();
			var regularBrep = result.GetRegularBrep();
			double tol = regularBrep.Tolerance;
			foreach (var iwFace in regularBrep.EnumerateFaces())
			{
				var surface = iwFace.Surface;
				if (NeedReverse(iwFace, surface, tol))
				{
					// Parameter-space curves are removed before SwapUV because the swap
					// invalidates their UV coordinates; RedropUVTrimCurves rebuilds them
					// afterwards.
					iwFace.RemoveParameterSpaceCurves();
					surface.SwapUV();
					iwFace.UVDomain = iwFace.UVDomain.GetSwapped();
					iwFace.FlipFaceOrientation();
					IwTrimmingTools.RedropUVTrimCurves(iwFace);
				}

				// Face attributes, FaceInfoAttrib included, are stripped after NeedReverse has
				// read them.
				iwFace.RemoveAttributes();
			}

			if (!result.Is<IwBrep>())
				return new Brep(regularBrep);
			return result;
		}

		/// <summary>
		/// Removes near-duplicate curves on each face using tolerant analytic matching, keeping the
		/// first occurrence. Example: for curves [A, B, C] where A matches C, i=0 keeps A and marks
		/// index 2, i=1 keeps B, and i=2 is skipped, giving [A, B].
		/// </summary>
		private void FilterBoundingElements()
		{
			var compare = new CurveCompare() { MatchLevel = MatchLevelType.AnalyticTolerant };
			var newBoundingElementsMap = new Dictionary<Face, List<ExtendableCurve>>();
			foreach (var (face, boundingCurves) in _boundingElementsMap)
			{
				var newBoundingCurves = new List<ExtendableCurve>();
				var skipIndexes = new HashSet<int>();
				for (int i = 0; i < boundingCurves.Count; i++)
				{
					if (skipIndexes.Contains(i)) continue;
					var curve1 = boundingCurves[i];
					for (int j = i + 1; j < boundingCurves.Count; j++)
					{
						if (skipIndexes.Contains(j)) continue;
						var curve2 = boundingCurves[j];
						if (compare.Compare(curve1.Curve, curve2.Curve))
						{
							// The discarded curve is notified of its merge into the kept one
							// before it is dropped from the list.
							curve2.Curve.MergeNotification(curve1.Curve);
							skipIndexes.Add(j);
						}
					}

					newBoundingCurves.Add(curve1);
				}

				newBoundingElementsMap[face] = newBoundingCurves;
			}

			_boundingElementsMap = newBoundingElementsMap;
		}


		/// <summary>
		/// The clone keeps the same source edge reference, so every copy of a marked object still
		/// points at the original edge.
		/// </summary>
		public class EdgeMark : IwAttribute
		{
			private readonly Edge _initialEdge;
			public Edge InitialEdge => _initialEdge;

			public EdgeMark(Edge initialEdge)
			{
				_initialEdge = initialEdge;
			}

			protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new EdgeMark(_initialEdge);
		}

		/// <summary>
		/// Tags each trim curve with an EdgeMark for its edge. BehindElementsFilter never reports a
		/// curve that carries an EdgeMark, so real face borders always stay available to the loop
		/// search.
		/// </summary>
		private static void AddAttributesToCurves(Face face, Dictionary<CoEdge, IwCurve> coedgeToCurveMap)
		{
			foreach (var edge in face.EnumerateEdges())
			{
				foreach (var coEdge in edge.GetCoEdges(face))
				{
					if (coedgeToCurveMap.TryGetValue(coEdge, out var curve) && curve != null)
					{
						var attribute = new EdgeMark(edge);
						curve.AddAttribute(attribute);
						edge.GetFirst().CopyNotification(curve);
					}
				}
			}
		}
		/// <summary>
		/// Breadth-first walk over faces. Each face gets a region built from its trims plus its
		/// bounding curves, and neighbours reached across region edges are queued with their own
		/// seed point. If any face fails, or the union fails, the whole result is empty.
		/// </summary>
		private Brep FindContours(IwVector3d point)
		{
			var face = FindSelectedFace(point, _selectedBrep, _tol);
			// A point that lies on no selected face yields an empty result.
			if (face.IsNull()) return Brep.Empty();

			using var surfaceWrapper = face.GetPooledSurface(false, out var initialSurface);
			initialSurface.DropPoint(point, out var acceptedPoint, null);
			var result = Brep.Empty();
			var facesUsed = new HashSet<Face>();
			var facesToProcess = new Queue<(Face face, IwVector3d point)>();
			facesToProcess.Enqueue((face, acceptedPoint));

			while (facesToProcess.Count != 0)
			{
				var (currentFace, acceptedPt) = facesToProcess.Dequeue();
				facesUsed.Add(currentFace);
				// Faces without collected curves are bounded by their own trims alone.
				_boundingElementsMap.TryGetValue(currentFace, out var boundingCurves);
				var curves = boundingCurves?.Select(curve => curve.Curve).ToList() ?? new List<IwCurve>();
				var faceResult = FindBoundaryOnFace(currentFace, curves, acceptedPt);
				if (faceResult.IsEmpty())
					return Brep.Empty();

				foreach (var edge in faceResult.EnumerateEdges())
				{
					// A value here gives the neighbouring face across this region edge and a point
					// on it to seed that face's search.
					var checkResult = CheckAdjacentFace(currentFace, edge, _tol);
					if (checkResult.HasValue)
					{
						var (iFace, adjacentPoint) = checkResult.Value;
						// Faces are marked used when they are queued, so a face reached through
						// several shared edges is processed once.
						if (facesUsed.Contains(iFace)) continue;
						facesUsed.Add(iFace);
						facesToProcess.Enqueue((iFace, adjacentPoint));
					}
				}

				if (result.IsEmpty())
				{
					result = faceResult;
				}
				else
				{
					// The per-face regions are sheets, so they are united as shells.
					var united = result.UniteWith(faceResult, IGBooleanMode.Shell);
					if (united == null || united.Value.IsEmpty())
						return Brep.Empty();
					result = united.Value;
				}
			}

			return result;
		}

		/// <summary>
		/// Reversing each curve and also the list order keeps the loop connected end to start while
		/// traversing it the other way.
		/// </summary>
		private static void ReverseCurves(List<IwCurve> curves)
		{
			foreach (var curve in curves)
				curve.ReverseParameterization();
			curves.Reverse();
		}

		/// <summary>
		/// Lifts each UV curve onto the surface in 3D and replaces it with an analytic curve when
		/// one is recognised within tol3d. The UV curve's notification is copied to the curve that
		/// is returned.
		/// </summary>
		public static List<IwCurve> LiftCurves(List<IwCurve> curves, IwSurface surface,
			double tol3d, double tolUV)
		{
			var retVal = new List<IwCurve>();
			foreach (var curve in curves)
			{
				surface.LiftCurve(curve, tolUV, out _, out var result);
				var analytic = CurveIdentification.ConvertToAnalyticCurve(result, tol3d, result.NaturalInterval);
				if (analytic != null)
					result = analytic;
				curve.CopyNotification(result);

				retVal.Add(result);
			}

			return retVal;
		}

		/// <summary>
		/// Debug drawing of a loop: each curve and its start point in black, plus a red point at
		/// 90% of its parameter range to show its direction.
		/// </summary>
		private static void DrawLoop(List<IwCurve> loop)
		{
			foreach (var curve in loop)
			{
				Gfx.Black();
				curve.Draw();
				curve.StartPoint.Draw();
				curve.EvaluatePointNormalized(0.9, out var point);
				Gfx.Red();
				point.Draw();
			}
		}
		/// <summary>
		/// Detects a loop that spans a closed direction end to end. It is true only when the
		/// surface is closed in U (or V) and the loop's endpoints touch both the start and the end
		/// of that range. Example: a cylinder with U in [0, 2π] and endpoints at u=0 and u=2π
		/// returns true. SwapUVFlag swaps which point coordinate counts as U.
		/// </summary>
		private bool RequireCleanUp(List<IwCurve> uvCurves, IwSurface surface, double tol)
		{
			var domain = surface.NaturalUVDomain;
			var isSwapped = surface is IwAnalyticSurface analyticSurface && analyticSurface.SwapUVFlag;
			var isUClosed = surface.IsClosed(domain, IwSrfParamType.UDirection);
			var isVClosed = surface.IsClosed(domain, IwSrfParamType.VDirection);
			if (!isUClosed && !isVClosed) return false;
			bool isOverURangeBegin = false, isOverURangeEnd = false, isOverVRangeBegin = false, isOverVRangeEnd = false;
			
			foreach (var uvCurve in uvCurves)
			{
				foreach (var point in new[] { uvCurve.StartPoint, uvCurve.EndPoint })
				{
					var u = isSwapped ? point.y : point.x;
					var v = isSwapped ? point.x : point.y;
					
					isOverURangeBegin = isOverURangeBegin || DoubleCompare.Equal(u, domain.Min.x, tol);
					isOverURangeEnd = isOverURangeEnd || DoubleCompare.Equal(u, domain.Max.x, tol);
					isOverVRangeBegin = isOverVRangeBegin || DoubleCompare.Equal(v, domain.Min.y, tol);
					isOverVRangeEnd = isOverVRangeEnd || DoubleCompare.Equal(v, domain.Max.y, tol);
				}
			}

			return (isUClosed && isOverURangeBegin && isOverURangeEnd) ||
				   (isVClosed && isOverVRangeBegin && isOverVRangeEnd);
		}

		/// <summary>
		/// Returns true for a missing edge or curve. It also returns true for a curve whose
		/// bounding attributes all come from bounding faces on the backward side (not Outward) and
		/// that has no EdgeMark, meaning it came from no original face border.
		/// </summary>
		private static bool BehindElementsFilter(IwEdge edge)
		{
			if (edge == null || edge.Curve == null)
				return true;

			var behindAttributes = edge.Curve.EnumerateAttributes<BoundingAttribute>()
				.Where(attr => attr.FromBounding && !attr.Outward);
			var otherAttributes = edge.Curve.EnumerateAttributes<BoundingAttribute>()
				.Where(attr => !attr.FromBounding || attr.Outward);
			var edgeMarks = edge.Curve.EnumerateAttributes<EdgeMark>();
			if (!behindAttributes.IsNullOrEmpty() && otherAttributes.IsNullOrEmpty() && edgeMarks.IsNullOrEmpty())
				return true;

			return false;
		}

		/// <summary>
		/// Builds a trimmed sheet for one face. The trim and bounding UV curves are searched for
		/// the loops around uvPoint, lifted to 3D, and reversed on a swapped surface copy when
		/// FaceInfoAttrib says the orientation flipped. The loops are then converted to a brep
		/// whose seam-split edges are glued back.
		/// </summary>
		private Brep FindBoundaryOnFace(Face face, List<IwCurve> boundaryCurves, IwVector3d uvPoint)
		{
			var trimCurves = face.CreateTrimUVCurves(out var coedgeToCurveMap);
			AddAttributesToCurves(face, coedgeToCurveMap);
			var allCurves = trimCurves.Concat(boundaryCurves).ToList();
			using var surfaceWrapper = face.GetPooledSurface(false, out var surface);
			var domainMid = surface.NaturalUVDomain.Mid;
			// The UV tolerance is estimated once, at the middle of the surface domain; if it
			// cannot be computed, the face yields an empty result.
			var optUVTol = SurfaceAnalysis.GetUVToleranceAtPoint(surface, in domainMid, in _tol);
			if (!optUVTol.HasValue)
				return Brep.Empty();

			var filter = _considerElementsBehind ? null : new CurvesIntersectionsFinder.FilterEdge(BehindElementsFilter);
			var (outerLoop, innerLoops) = CurvesIntersectionsFinder.FindUVBoundary(allCurves, uvPoint, optUVTol.Value, filter);
			if (outerLoop == null || innerLoops == null)
				return Brep.Empty();

			var outerCurves = LiftCurves(outerLoop, surface, _tol, optUVTol.Value);
			var innerCurves = innerLoops.Select(loop => LiftCurves(loop, surface, _tol, optUVTol.Value)).ToList();
			if (NeedReverse(face, surface, _tol))
			{
				// The copy is swapped so that the face's own pooled surface is never altered.
				surface.Copy(out var swappedSurface);
				swappedSurface.SwapUV();
				surface = swappedSurface;
				ReverseCurves(outerCurves);
				innerCurves.ForEach(curvesList => ReverseCurves(curvesList));
			}

			// Tested on the UV outer loop; a loop crossing the seam disables the converter's final
			// option.
			var requireCleanUp = RequireCleanUp(outerLoop, surface, _tol);
			var brep = ObjectsToBrepConvert.ConvertToBrep(outerCurves, innerCurves, surface, _tol, !requireCleanUp);
			CurvesIntersectionsFinder.TransferAttrsToEdges(brep);
			RemoveSeamEdges(brep);
			return new Brep(brep);
		}

		/// <summary>
		/// Gathers edges by their SeamEdgeMark index and removes the mark from each of them. A pair
		/// of edges sharing an index is glued with opposite orientation and the first one deleted;
		/// groups of any other size are left unjoined.
		/// </summary>
		private static void RemoveSeamEdges(IwBrep brep)
		{
			var seamEdges = new Dictionary<int, List<IwEdge>>();
			foreach (var edge in brep.EnumerateEdges())
			{
				var seamMark = edge.FindAttribute<CurvesIntersectionsFinder.SeamEdgeMark>();
				if (seamMark == null) continue;
				if (!seamEdges.TryGetValue(seamMark.Idx, out var edges))
					seamEdges[seamMark.Idx] = new List<IwEdge> { edge };
				else
					edges.Add(edge);
				edge.RemoveAttributes<CurvesIntersectionsFinder.SeamEdgeMark>();
			}

			foreach (var (_, edges) in seamEdges)
			{
				if (edges.Count == 2)
				{
					brep.GlueEdges(edges[0], IwOrientationType.OppositeOrientation, 0.0, edges[1]);
					brep.DeleteEdge(edges[0], false);
				}
			}
		}

		/// <summary>
		/// Origin of a bounding curve: the face path it came from, whether it came from a bounding
		/// element, and whether that face was on the upward side.
		/// </summary>
		public struct BoundingInfo
		{
			public GeometryTable.FullSubentPath Fsp;
			public bool FromBounding;
			public bool Outward;

			public BoundingInfo(GeometryTable.FullSubentPath fsp, bool fromBounding, bool outward)
			{
				Fsp = fsp;
				FromBounding = fromBounding;
				Outward = outward;
			}
		}

		/// <summary>
		/// SameData compares only the path and the endpoints, so two attributes differing just in
		/// FromBounding or Outward count as the same.
		/// </summary>
		public class BoundingAttribute : IwAttribute
		{
			private readonly BoundingInfo _info;
			private readonly IwVector3d _startPoint;
			private readonly IwVector3d _endPoint;

			public BoundingInfo BoundingInfo => _info;
			public GeometryTable.FullSubentPath Path => _info.Fsp;

			public IwVector3d StartPoint => _startPoint;
			public IwVector3d EndPoint => _endPoint;
			public bool FromBounding => _info.FromBounding;
			public bool Outward => _info.Outward;

			public BoundingAttribute(GeometryTable.FullSubentPath path, in IwVector3d startPoint, in IwVector3d endPoint,
				bool bounding, bool outward)
			{
				_info = new BoundingInfo(path, bounding, outward);
				_startPoint = startPoint;
				_endPoint = endPoint;
			}

			public override bool SameData(IwAttribute attribute)
			{
				if (!base.SameData(attribute))
					return false;

				if (attribute is not BoundingAttribute attrib)
					return false;

				if (!Path.Equals(attrib.Path))
					return false;

				if (_startPoint != attrib.StartPoint || _endPoint != attrib.EndPoint)
					return false;

				return true;
			}

			protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
				=> new BoundingAttribute(_info.Fsp, in _startPoint, in _endPoint,
					_info.FromBounding, _info.Outward);
		}

		/// <summary>
		/// Records a vertex position and the face normal there, both passed through transf, so
		/// NeedReverse can later detect a flipped surface.
		/// </summary>
		public class FaceInfoAttrib : IwAttribute
		{
			public IwVector3d? Point;
			public IwVector3d? Normal;

			public FaceInfoAttrib(Face face, in TransformSRT transf)
			{
				// A face without vertices keeps null Point and Normal, and NeedReverse then always
				// answers false for it.
				var vertex = face.EnumerateVertices().FirstOrDefault();
				if (vertex.IsNull())
				{
					Point = null;
					Normal = null;
					return;
				}

				Point = transf.TransformPoint(vertex.GetPoint());
				// The normal is evaluated at the untransformed vertex and only then transformed,
				// matching the space the face is in.
				Normal = face.GetFaceNormalInPoint(vertex.GetPoint(), face.GetTolerance());
				if (Normal != null)
					Normal = transf.TransformVector(Normal.Value);
			}

			public FaceInfoAttrib(IwVector3d? point, IwVector3d? normal)
			{
				Point = point;
				Normal = normal;
			}

			protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
				=> new FaceInfoAttrib(Point, Normal);

			/// <summary>
			/// A copy that already has a FaceInfoAttrib keeps it, so the first recorded orientation
			/// wins.
			/// </summary>
			internal override void Copy(IwAObject original, IwAObject copy)
			{
				if (copy == null || copy.FindAttribute<FaceInfoAttrib>() != null)
					return;
				var clone = CloneUtils.CloneT(this);
				copy.AddAttribute(clone);
			}
		}

		/// <summary>
		/// Compares the stored normal with the surface normal at the stored point. Example: a
		/// stored normal (0,0,1) against an actual (0,0,-1) gives a dot product of -1, which is
		/// below zero, so the answer is true. Any missing value gives false.
		/// </summary>
		private static bool NeedReverse(Face face, IwSurface surface, double tol)
		{
			var faceInfo = face.Get().FindAttribute<FaceInfoAttrib>();
			if (faceInfo == null) return false;

			var originalPoint = faceInfo.Point;
			if (originalPoint == null) return false;

			var originalNormal = faceInfo.Normal;
			if (originalNormal == null) return false;

			var actualNormal = surface.GetNormalInPoint(originalPoint.Value, tol);
			if (actualNormal == null) return false;

			return originalNormal.Value.Dot(actualNormal.Value) < 0;
		}


		private static bool IsExtendableElement(QGuid guid, DeclarationTableState declarations,
			ScopeFilter scopeFilter)
		{
			if (!scopeFilter.IsInScope(guid))
				return false;
			var declaration = declarations.Get(guid);
			return declaration.AsIfcObjectDefinitionEnum is IfcObjectDefinitionEnum.IfcWall
				or IfcObjectDefinitionEnum.IfcSlab or IfcObjectDefinitionEnum.IfcRoof
				or IfcObjectDefinitionEnum.IfcCovering or IfcObjectDefinitionEnum.IfcBuiltElement
				or IfcObjectDefinitionEnum.IfcBuildingElementPart;
		}

		/// <summary>
		/// Tags the curve with its origin, the path plus face index faceId, and appends it to the
		/// list for the selected face, creating the list on first use.
		/// </summary>
		private void AddBoundingCurves(Face face, ExtendableCurve curve, bool outward, in IwVector3d start,
			in IwVector3d end, GeometryTable.InstancePath path, int faceId)
		{
			var bounding = new BoundingAttribute(
				new GeometryTable.FullSubentPath(path, new GeometryTable.SubentId(faceId, GeometryTable.SubentId.EType.Face)),
				in start, in end, true, outward);
			curve.Curve.AddAttribute(bounding);
			if (_boundingElementsMap.TryGetValue(face, out var curves))
				curves.Add(curve);
			else
				_boundingElementsMap.Add(face, new() { curve });
		}

		/// <summary>
		/// Index i counts every face, skipped ones included, so it stays aligned with brep face
		/// order for facesIdsToSkip and for the subentity id. Each touching 3D segment is dropped
		/// onto the selected face's surface to get its UV curve.
		/// </summary>
		private void AddBoundingElementsByTouching(Brep brep, HashSet<Face>? leadFaces, bool boundingElement,
			GeometryTable.InstancePath path, bool skipBackward, HashSet<int>? facesIdsToSkip)
		{
			int i = 0;
			foreach (var face in brep.EnumerateFaces())
			{
				if (facesIdsToSkip?.Contains(i) == true)
				{
					i++;
					continue;
				}
				var isLeadFace = leadFaces?.Contains(face) == true;
				foreach (var otherFace in _selectedBrep.EnumerateFaces())
				{
					var edges = FindTouchingEdges(face, otherFace, _tol);
					if (edges.IsNullOrEmpty()) continue;
					var otherSurface = otherFace.GetSurface();
					foreach (var edge in edges)
					{
						var isUpward = UpwardFace(otherFace, face, edge, _tol);
						if (skipBackward && !isUpward)
							continue;
						otherSurface.DropCurve(edge!, _tol, out var uvCurve);
						if (uvCurve != null)
						{
							AddBoundingCurves(otherFace,
								new ExtendableCurve(uvCurve, isLeadFace, isLeadFace, boundingElement),
								isUpward, edge.StartPoint, edge.EndPoint, path, i);
						}
					}
				}

				i++;
			}
		}

		/// <summary>
		/// A line counts when both of its endpoints lie on the plane, and a planar curve when its
		/// origin lies on the plane with its axis parallel to the normal. In both cases the whole
		/// curve is returned, otherwise an empty list. Any other curve type returns null, which
		/// makes the caller use the general intersection instead.
		/// </summary>
		private static List<IwCurve> IntersectPlane(IwPlane plane, IwCurve curve, double tol)
		{
			var result = new List<IwCurve>();
			if (curve is IwLine line)
			{
				if (DoubleCompare.Zero(DistToPlane(line.StartPoint, plane.Point, plane.Normal), tol) &&
					DoubleCompare.Zero(DistToPlane(line.EndPoint, plane.Point, plane.Normal), tol))
				{
					return new List<IwCurve> { curve };
				}

				return result;
			}

			if (curve is IwPlanarCurve planarCurve)
			{
				if (DoubleCompare.Zero(DistToPlane(planarCurve.Position.Origin, plane.Point, plane.Normal), tol))
				{
					if (planarCurve.Position.ZAxis.IsParallelTo(plane.Normal, tol))
					{
						return new List<IwCurve> { curve };
					}
				}

				return result;
			}

			return null;
		}

		/// <summary>
		/// Keeps only overlapping ranges, as trimmed copies of the curve; isolated point
		/// intersections are ignored.
		/// </summary>
		private static List<IwCurve> Intersect(IwSurface surface, IwCurve curve, double tol)
		{
			if (surface is IwPlane plane)
			{
				var result = IntersectPlane(plane, curve, tol);
				if (result != null)
					return result;
			}

			using var solutionsWrapper = ObjectPool.CheckoutList<IwSolution>(6, out var solutions);
			surface.GlobalCurveIntersect(surface.NaturalUVDomain, curve, curve.NaturalInterval, tol, solutions);
			var retVal = new List<IwCurve>();
			foreach (var iwSolution in solutions)
			{
				if (iwSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
				{
					var solutionRange = new IwExtent1d(iwSolution.m_vStart[0], iwSolution.m_vEnd[0]);
					var trimmedCurve = curve.MakeTrimmedCopy(solutionRange);
					retVal.Add(trimmedCurve);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Coincident surfaces give no edges. Otherwise each face's edges are tested against the
		/// other face's full surface, in both directions, so one shared segment can be reported
		/// twice.
		/// </summary>
		public static List<IwCurve> FindTouchingEdges(Face first, Face second, double tol)
		{
			var result = new List<IwCurve>();
			var firstSurface = first.GetSurface();
			var secondSurface = second.GetSurface();
			if (firstSurface.SameGeometryWith(secondSurface, tol, out _, out _))
				return result;

			foreach (bool processFirst in new[] { true, false })
			{
				var currentFace = processFirst ? first : second;
				var oppositeSurface = processFirst ? secondSurface : firstSurface;
				foreach (var currentEdge in currentFace.EnumerateEdges())
				{
					var edgeCurve = currentEdge.GetEdgeCurve();
					var intersection = Intersect(oppositeSurface, edgeCurve, tol);
					result.AddRange(intersection);
				}
			}

			return result;
		}

		/// <summary>
		/// Faces are numbered by their position in GetFaces; skipped faces still use up an index.
		/// When the intersection supplies no UV curve, the 3D curve is dropped onto the selected
		/// face's surface.
		/// </summary>
		private void AddBoundingElementsByIntersection(Brep brep, HashSet<Face>? leadFaces, bool bounding,
			GeometryTable.InstancePath path, bool skipBackward, HashSet<int>? facesIdsToSkip)
		{
			var faces = brep.GetFaces();
			for (int i = 0; i < faces.Count; i++)
			{
				if (facesIdsToSkip?.Contains(i) == true)
					continue;
				var face = faces[i];
				using var wrapper = face.GetPooledSurface(false, out var surface);
				var isLeadFace = leadFaces?.Contains(face) == true;
				foreach (var otherFace in _selectedBrep.EnumerateFaces())
				{
					using var otherWrapper = otherFace.GetPooledSurface(false, out var otherSurface);
					// Same-geometry faces are skipped unless the surface is a B-spline, which
					// always goes on to the face intersection.
					if (surface is not IwBSplineSurface &&
					    surface.SameGeometryWith(otherSurface, _tol, out _, out _))
					{
						continue;
					}

					var intersections = BooleanOperations.IntersectFaces(face, otherFace, _tol, 15.0);
					if (intersections.IsNullOrEmpty())
						continue;
					var otherSurf = otherFace.GetSurface();
					foreach (var (curveOnOne, _, curveOnFirst) in intersections)
					{
						var isUpward = UpwardFace(otherFace, face, curveOnOne, _tol);
						if (!isUpward && skipBackward)
							continue;
						var uvCurve = curveOnFirst;
						if (uvCurve == null)
						{
							otherSurf!.DropCurve(curveOnOne!, _tol, out uvCurve);
						}

						if (uvCurve != null)
						{
							AddBoundingCurves(otherFace,
								new ExtendableCurve(uvCurve, isLeadFace, isLeadFace, bounding),
								isUpward, curveOnOne!.StartPoint, curveOnOne.EndPoint, path, i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Debug view: for each face's curve set the screen is erased, and the curves are drawn
		/// blue if extendable and black otherwise.
		/// </summary>
		private void DrawBounding()
		{
			foreach (var (_, curves) in _boundingElementsMap)
			{
				Gfx.Erase();

				foreach (var extendableCurve in curves)
				{
					var isExtendable = extendableCurve.IsExtendable;
					Gfx.Black();
					if (isExtendable)
						Gfx.Blue();
					extendableCurve.Curve.Draw();
				}

				Gfx.Show();
			}

			Gfx.Black();
		}

		/// <summary>
		/// Returns the first face in enumeration order that contains the point within tol, or an
		/// empty face when none does.
		/// </summary>
		private static Face FindSelectedFace(IwVector3d point, Brep brep, double tol)
		{
			foreach (var face in brep.EnumerateFaces())
			{
				if (face.IsPointOnFace(point, true, tol))
					return face;
			}

			return Face.Empty();
		}
	}
}
