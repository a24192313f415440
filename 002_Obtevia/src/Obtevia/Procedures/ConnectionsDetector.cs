/*
 * Finds face connections between wall, slab and interior-partition products and collects them in
 * Connections. Run expands the given products to a set of leaf products and builds each one's lead
 * surfaces, breps and bounding box. It then queries the spatial tree for nearby products and
 * computes connections in both directions for each applicable neighbour outside that set.
 * CreateConnection keeps only faces parallel to the target's reference surface and records where
 * each face lies between the two lead surfaces. TouchesBaseBrep tests sampled face-edge points
 * against a target's brep faces.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
	public partial class ConnectionsDetector
	{
		/// <summary>
		/// Cleared at the start of every Run, so it only holds the results of the latest call,
		/// including partial results when a run stops early.
		/// </summary>
		public ConnectedFacesGroup Connections { get; } = new();
		/// <summary>
		/// Number of points SampleEdge is asked for on each face edge.
		/// </summary>
		public const int NEdgeSamplesForFaceTouchCheck = 5;

		private Model _model;
		private bool _detectSideConnections;

		public ConnectionsDetector(Model modelContext, bool detectSideConnections)
		{
			_model = modelContext;
			_detectSideConnections = detectSideConnections;
		}
		
		public async Task<bool> Run(QGuid sourceProduct, ErrorCollection errors, ScopeFilter scopeFilter,
			FSPTracker? fspTracker = default)
		{
			return await Run(sourceProduct.ToEnumerable(), errors, scopeFilter, fspTracker);
		}

		/// <summary>
		/// Read declarations and proceeds findings in connections
		/// </summary>
		public async Task<bool> Run(IEnumerable<QGuid> products, ErrorCollection errors, ScopeFilter scopeFilter,
			FSPTracker? fspTracker = default)
		{
			Connections.Clear();

			var relations = await _model.GetRelationTable();
			var geomTable = await _model.GetGeometry();

			// The set removes leaf products shared by several inputs. It also serves as the
			// exclusion list for neighbours, so no connections are computed between two input
			// products.
			var leafProducts = products
				.SelectMany(p => CalculationUtilities.GetLeafProducts(p, relations, scopeFilter))
				.ToHashSet();
				
			foreach (var baseProduct in leafProducts)
			{
				// A single leaf product that is not a wall or slab type ends the whole run with
				// false. Connections already added for earlier products stay in place.
				if (!await IsApplicable(baseProduct, scopeFilter))
				{
					return false;
				}

				// Of the early exits in this loop, only this one records an error.
				var (baseTargetInfo, baseError) = await GetTargetInfo(baseProduct, scopeFilter);
				if (!baseTargetInfo.HasValue)
				{
					errors.AddError(baseError);
					return false;
				}

				var spatialTree = await _model.GetSpatialTree();
				if (spatialTree == null)
				{
					return false;
				}

				var extents = await CalculationUtilities.GetExtents(baseProduct, false, geomTable, relations, scopeFilter);
				if (!extents.HasValue)
				{
					return false;
				}

				// The lead-surface tolerance widens the extent query so products that only touch
				// the box are still returned.
				double tolerance = baseTargetInfo.Value.LeadSurfaces.Tolerance;
				var neighboreds = spatialTree.QueryObjects(extents.Value, scopeFilter, tolerance);
				foreach (var neighbour in neighboreds)
				{
					// The base product itself is in leafProducts, so the spatial query can never
					// pair it with itself.
					if (!leafProducts.Contains(neighbour) && await IsApplicable(neighbour, scopeFilter))
					{
						await CalculateConnections(neighbour, baseProduct, baseTargetInfo.Value, scopeFilter);
					}
				}
			}

			// Every collected face path is handed to the tracker once, after all products are
			// processed.
			if (fspTracker != null)
			{
				foreach (var seType in Connections)
				{
					foreach (var seConnection in seType)
					{
						fspTracker.AddFSPToTrack(seConnection.FacePath);
					}
				}
			}

			return !Connections.IsEmpty();
		}

		private async Task<bool> IsApplicable(QGuid product, ScopeFilter scopeFilter)
		{
			var declarations = await _model.GetDeclarationTable();
			var relations = await _model.GetRelationTable();
			var parent = relations.GetParent(product, scopeFilter);
			// Recurses up the parent chain, so a product counts only if each valid ancestor is
			// also one of the listed types.
			if (parent.IsValid && !await IsApplicable(parent, scopeFilter))
			{
				return false;
			}

			return declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcInteriorPartition) ||
				   declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcWall) ||
				   declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcWallStandardCase) ||
				   declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcSlab) ||
				   declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcSlabStandardCase);
		}

		private async Task<(TargetInfo?, CalculationError?)> GetTargetInfo(QGuid targetProduct, ScopeFilter scopeFilter)
		{
			var (leadSurfaces, breps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(targetProduct,  _model, scopeFilter);
			if (error.HasValue)
			{
				return (default, error);
			}

			var extents = await CalculationUtilities.GetExtents(targetProduct,  false, await _model.GetGeometry(), await _model.GetRelationTable(),scopeFilter);
			if (!extents.HasValue)
			{
				return (default, new CalculationError(QLogLevel.Error, "ConnectionsDetector.GetTargetInfo: no bounding box found", productGuid: targetProduct));
			}

			return (new TargetInfo(leadSurfaces, breps, extents.Value), default);
		}

		/// <summary>
		/// Bundles what is needed to test other products against one target: its lead surfaces, its
		/// labeled breps with their transforms, and its world bounding box.
		/// </summary>
		private struct TargetInfo
		{
			public readonly LeadSurfaces LeadSurfaces;
			public readonly List<LabeledBrep> Breps;
			public readonly IwExtent3d BoundingBox;

			public TargetInfo(LeadSurfaces leadSurfaces, List<LabeledBrep> breps, IwExtent3d targetBoundingBox)
			{
				LeadSurfaces = leadSurfaces;
				Breps = breps;
				BoundingBox = targetBoundingBox;
			}
		}

		/// <summary>
		/// Returns the point's fractional position from the reference surface to the opposing one.
		/// For example, with surfaces 200 apart, distToRef 50 and distToOpp 150 give 0.25. If the
		/// two distances do not add up to the separation, the point lies outside the pair and the
		/// result is null.
		/// </summary>
		private double? GetRelativeDistoRefSurf(LeadSurfaces leadSurfaces, IwVector3d point, double tolerance)
		{
			var distToRef = OblaVio.SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(leadSurfaces.GetReferenceSurface(), point, true, false);
			var distToOpp = OblaVio.SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(leadSurfaces.GetOpposingSurface(), point, true, false);
			if (!leadSurfaces.DistanceBetween().Equal(distToOpp + distToRef, tolerance))
			{
				return null;
			}

			return distToRef / (distToRef + distToOpp);
		}

		/// <summary>
		/// True when the point lies on either surface within tolerance, or when its two distances
		/// add up to the surface separation.
		/// </summary>
		private static bool IsPointBetweenSurface(LeadSurfaces leadSurfaces, double distToOpp, double distToRef, double tolerance)
		{
			return distToOpp.Zero(tolerance)
				   || distToRef.Zero(tolerance)
				   || leadSurfaces.DistanceBetween().Equal(distToOpp + distToRef, tolerance);
		}

		private void CreateConnection(ConnectedFacesFinder.HalfConnectionData connectionData, List<Connection> connectedFaces,
			IwSurface targetRefSurface, TargetInfo targetInfo, QGuid targetProduct, double tolerance)
		{
			var face = connectionData.Face;
			var path = new GeometryTable.FullSubentPath(connectionData.Path,
				new GeometryTable.SubentId(face.GetIndex(), GeometryTable.SubentId.EType.Face));

			// A face already recorded under the same full path is added only once.
			if (connectedFaces.Any(item => item.FacePath.Equals(path)))
			{
				return;
			}

			var surface = face.GetSurface(false);
			// The face surface is moved into world space so it can be compared with the
			// world-space reference surface. The transform is skipped when it is the identity.
			if (!path.InstancePath.LeafToWorld().IsIdentity)
			{
				surface =  surface.GetTransformed(path.InstancePath.LeafToWorld());
			}

			if (!DetectionUtilities.SurfaceIsParallelTo(surface, targetRefSurface, tolerance, tolerance).Item1)
			{
				return;
			}

			// The midpoint of the surface's natural UV domain stands in for the whole face when
			// computing its relative position.
			var locationOnFace = surface.EvaluatePoint(surface.NaturalUVDomain.Mid);
			var distToRefSurface =
				GetRelativeDistoRefSurf(targetInfo.LeadSurfaces,
					locationOnFace, tolerance);
			if (distToRefSurface == null)
			{
				return;
			}

			connectedFaces.Add(new Connection(targetProduct, path, (double) distToRefSurface));
		}

		private async Task<CalculationError?> CalculateConnections(QGuid product, QGuid baseProduct, TargetInfo baseTargetInfo, 
			ScopeFilter scopeFilter)
		{
			// First direction: the neighbour is tested against the base product's target info.
			var connections = await CalculateConnections(product, baseTargetInfo, baseProduct, scopeFilter);
			if (connections.Any())
			{
				Connections.AddConnections(connections);
			}

			// If the neighbour's own target info fails, the error is returned after the first
			// direction's connections have already been added.
			var (targetInfo, error) = await GetTargetInfo(product, scopeFilter);
			if (!targetInfo.HasValue)
			{
				return error;
			}

			
			// Second direction: the base product is tested against the neighbour's target info.
			connections = await CalculateConnections(baseProduct, targetInfo.Value, product, scopeFilter);
			if (connections.Any())
			{
				Connections.AddConnections(connections);
			}

			return null;
		}

		private bool TouchesBaseBrep(Face face, TransformSRT faceToWorld, TargetInfo targetInfo,
			bool checkCoincidentFace)
		{
			var samplePoints = SampleFaceEdgesForBoxWorld(in face, targetInfo.BoundingBox, faceToWorld);
			double faceTol = face.GetTolerance(); // Local tolerance

			if (!samplePoints.Any())
			{
				return false;
			}

			foreach (var brep in targetInfo.Breps)
			{
				var worldToTargetBrep = brep.Transformation.Invert();
				var targetFaces = brep.Brep.GetFaces();
				// Converts the face's local tolerance into the target brep's local space. For
				// example, a tolerance of 0.001 with face scale 2 and inverse target scale 0.5
				// stays 0.001.
				var faceTolTransf = faceTol * Math.Abs(faceToWorld.Scale) * Math.Abs(worldToTargetBrep.Scale);

				foreach (var targetFace in targetFaces)
				{
					if (samplePoints.Any(p =>
					{
						var pTargetLocal = worldToTargetBrep.TransformPoint(p);
						if (!targetFace.IsPointOnFace(pTargetLocal, allowBoundary: true,
							tol: faceTolTransf + targetFace.GetTolerance()))
						{
							return false;
						}

						// Without the coincidence check, a single sample point lying on any target
						// face is enough.
						if (!checkCoincidentFace)
						{
							return true;
						}

						var pSourceLocal = faceToWorld.Invert().TransformPoint(p);
						var normalSource = face.GetFaceNormalInPoint(pSourceLocal, face.GetTolerance());
						var normalTarget = targetFace.GetFaceNormalInPoint(pTargetLocal, targetFace.GetTolerance());
						if (normalSource is not { } nS || normalTarget is not { } nT)
						{
							return false;
						}
						
						// Both normals are moved to world space. Contact counts only when they
						// point in opposite directions, meaning the faces meet back to back.
						return brep.Transformation.TransformVector(nT)
							.IsAntiparallel(faceToWorld.TransformVector(nS), 1e-5);
					}))
					{
						return true;
					}
				}
			}

			return false;
		}

		private IList<IwVector3d> SampleFaceEdgesForBoxWorld(in Face face, IwExtent3d boxWorld,
			TransformSRT faceToWorld)
		{
			// Sampled points are moved into world space and kept only if they fall inside the
			// target box, using the face tolerance scaled to world units. The result is
			// materialised as an array because the caller scans it once per target face.
			var faceTolWorld = face.GetTolerance() * Math.Abs(faceToWorld.Scale);
			var worldToFace = faceToWorld.Invert();
			return face.EnumerateEdges()
				.SelectMany(edge => DetectionUtilities.SampleEdge(in edge, boxWorld, worldToFace,
					NEdgeSamplesForFaceTouchCheck))
				.Select(faceToWorld.TransformPoint)
				.Where(p => boxWorld.ContainsPoint3d(in p, faceTolWorld))
				.ToArray();
		}
	}
}
