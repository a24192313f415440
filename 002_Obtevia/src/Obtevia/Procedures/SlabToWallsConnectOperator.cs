/*
 * Connects a single-part slab to surrounding walls by replacing its geometry with a thickened
 * boundary found from a picked point. The point selects the slab's lead face. With no walls, that
 * face is inflated and used as the boundary. With walls, the face's surface is stretched over
 * sampled wall edges, trimmed by extendable bounding curves and passed to a boundary detector that
 * knows the wall instance paths. Connect writes the thickened brep into the model and then cuts
 * blocking layers per connected wall, while GetPreviewSlabBrep builds the same brep without
 * changing the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.Geometry;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
	public class SlabToWallsConnectOperator
	{
		private readonly Model _model;
		/// <summary>
		/// Optional and may be null; it is only forwarded to the layer cutting in Connect.
		/// </summary>
		private readonly MT19937 _twister;

		public SlabToWallsConnectOperator(Model model, MT19937 twister = null)
		{
			_model = model;
			_twister = twister;
		}

		/// <summary>
		/// Reports every failure through errors instead of throwing and returns at the first one.
		/// The steps run in order: single-part check, brep construction, slab replacement, a
		/// re-check of the replaced slab, then layer cutting per wall.
		/// </summary>
		public async Task Connect(QGuid slab, IwVector3d point, List<QGuid> walls, Opts opt, ScopeFilter scopeFilter, 
			ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
		{
			var geomTable = await _model.GetGeometry();
			var relations = await _model.GetRelationTable();

			var instPaths = await CalculationUtilities.CollectInstancePathsWithAggregates(slab, geomTable, relations, scopeFilter);
			if (instPaths.Count != 1)
			{
				errors.AddError(new CalculationError(QLogLevel.Error, "Cannot connect multi part slab.", null, slab));
				return;
			}

			var (connectedSlabBrep, connectedWalls, possibleError) = await 
				CreateConnectedSlabBrep(slab, point, walls, opt, scopeFilter, isCanceledWithYield);
			// An empty brep aborts even without an error; in that case a generic error is added.
			if (connectedSlabBrep.IsEmpty() || possibleError.HasValue)
			{
				errors.AddError(possibleError ?? new CalculationError(QLogLevel.Error, "Could not create connectedslab brep", null, slab)	);
				return;
			}

			// ReplaceSlab and the layer cutting report problems only by adding to the collection,
			// so a rise in its count is the failure signal.
			var countBeforeReplace = errors.Count;
			await ReplaceSlab(instPaths[0], connectedSlabBrep, errors);
			if (errors.Count > countBeforeReplace)
			{
				return;
			}
			
			// The slab is read again after replacement; if the new geometry yields more than one
			// labeled brep, layer cutting is skipped.
			var newPaths = await CalculationUtilities.GetLabeledBreps(slab, true, _model, scopeFilter);
			if (newPaths.Count > 1)
			{
				errors.AddError(new CalculationError(QLogLevel.Error, "Cannot connect multi part slab.", null, slab));
				return;
			}
			
			// Stops at the first wall whose cut adds an error; cuts already made on earlier walls
			// stay in place.
			foreach (var wall in connectedWalls)
			{
				var countBefore = errors.Count;
				await LayersConnectionHelper.CutBlockingLayersFromProduct(slab, wall.ProductGuid, _model, errors, scopeFilter,
						_twister, true, false);

				if (errors.Count > countBefore)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Applies the same single-part check and brep construction as Connect but leaves the model
		/// untouched and drops the connected-walls list. On failure the brep is empty and the error
		/// is set.
		/// </summary>
		public async Task<(Brep, CalculationError?)> GetPreviewSlabBrep(QGuid slab, IwVector3d point, List<QGuid> walls,
			Opts opt, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			var geomTable = await _model.GetGeometry();
			var relations = await _model.GetRelationTable();

			var instPaths = await CalculationUtilities.CollectInstancePathsWithAggregates(slab, geomTable, relations, scopeFilter);
			if (instPaths.Count != 1)
			{
				return (Brep.Empty(), new CalculationError(QLogLevel.Error, "Cannot connect multi part slab.", null, slab));
			}

			var (connectedSlabBrep, connectedWalls, possibleError) = await 
				CreateConnectedSlabBrep(slab, point, walls, opt, scopeFilter, isCanceledWithYield);
			
			return (connectedSlabBrep, possibleError);
		}

		/// <summary>
		/// On failure returns an empty brep, a null wall list and an error; on success the error is
		/// null.
		/// </summary>
		private async Task<(Brep, List<GeometryTable.InstancePath>?, CalculationError?)> CreateConnectedSlabBrep(
			QGuid slab, IwVector3d point, List<QGuid> walls, Opts opt, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			var boundary = await FindBoundary(slab, point, walls, opt.MaxExtension, opt.Tol, scopeFilter, isCanceledWithYield);
			if (boundary == null)
			{
				return (Brep.Empty(), null, new CalculationError(QLogLevel.Error, "Cannot find boundary to connect slab to.", null, slab));
			}

			// One entry per pair in EdgeToBoundingMap, so a wall bounding several edges can appear
			// more than once.
			var connectedWalls = boundary.EdgeToBoundingMap.Select(pair => pair.Value.Fsp.InstancePath).ToList();
			
			var thickened = await ThickenSlabBoundary(slab, boundary, scopeFilter, isCanceledWithYield);
			if (thickened.IsEmpty())
			{
				return (Brep.Empty(), null, new CalculationError(QLogLevel.Error, "Cannot thicken boundary.", null, slab));
			}

			return (thickened, connectedWalls, null);
		}

		private async Task<Brep> ThickenSlabBoundary(QGuid slab, Boundary boundary, ScopeFilter scopeFilter, 
			Func<Task<bool>> isCanceledWithYield)
		{
			// Any lead-surface error yields an empty brep, which the caller reports as "Cannot
			// thicken boundary."
			var (surfaces, err) = await LeadSurfaceCalc.GetLeadSurfaces(slab, _model, await _model.GetGeometryCache(), scopeFilter);
			if (err.HasValue)
			{
				return Brep.Empty();
			}
			// The thickness is the distance between the lead surfaces, so the new slab keeps the
			// old slab's thickness.
			var thickness = LeadSurfaceUtilities.DistanceBetween(surfaces);
			
			boundary.Brep.Reverse();	// reverse first, since turn will be done by one instance, not the boundary itself 
			var thickened = await BoundaryUtils.ThickenBoundary(boundary, thickness, isCanceledWithYield);
			return thickened;
		}
		
		/// <summary>
		/// The new brep arrives in world coordinates. The callback moves it into the instance's
		/// local space with the inverse of toWorld and copies the original brep's notification onto
		/// it. The passed brep is mutated, so callers must not reuse it as world-space geometry.
		/// </summary>
		private async Task ReplaceSlab(GeometryTable.InstancePath instPath, Brep brep, ErrorCollection errors)
		{
			await DirectGeometryChange.ExecuteBrepOperation(instPath.ToEnumerable(), async (originalBrep, toWorld, originalPath) =>
			{
				brep.Transform(toWorld.Invert());
				originalBrep.Get().CopyNotification(brep.Get());
				return brep;
			}, _model, errors);
		}
		
		/// <summary>
		/// Returns null when no lead face lies at the point within tol, or when extending the face
		/// does not give exactly one face. The openingSize argument is Opts.MaxExtension.
		/// </summary>
		private async Task<Boundary?> FindBoundary(QGuid slab, IwVector3d point, List<QGuid> walls, double? openingSize, double tol,
			ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			var relations = await _model.GetRelationTable();
			var geomTable = await _model.GetGeometry();

			var optResult = await CalculationUtilities.FindLeadFaceByPoint(slab, _model, scopeFilter, point, tol);
			if (!optResult.HasValue)
			{
				return null;
			}

			var opts = BoundaryDetectionOpts.DefaultSimplified(openingSize, new ConnectedFacesFinderOpts(false));
			
			var detector = new BoundaryDetector(_model, opts, tol);
			Boundary? returnBoundary = null;
			if (walls.Count == 0)
			{
				// if no walls are given, just inflate the face and the boundary will be that face
				var inflated = InflateFace(optResult.Value.Face, tol);
				var faceData = new CalculationUtilities.FaceData(optResult.Value.Path, inflated);
				returnBoundary = await detector.AddPoint(faceData, point, isCanceledWithYield, scopeFilter);
			}
			else
			{
				var extendedFace = await ExtendFaceToCover(optResult.Value.Face, optResult.Value.Path.LeafToWorld(), point, walls, 
					openingSize, tol, scopeFilter, isCanceledWithYield);
				// Exactly one face is required because only the first face becomes the detection
				// input.
				if (extendedFace.IsEmpty() || extendedFace.EnumerateFaces().Count() != 1)
				{
					return null;
				}

				var firstFace = extendedFace.EnumerateFaces().First();
				var extendFaceData = new CalculationUtilities.FaceData(optResult.Value.Path, firstFace);
			
				var wallsPaths = new List<GeometryTable.InstancePath>();
				foreach (var wall in walls)
				{
					var paths = await CalculationUtilities.CollectInstancePathsWithAggregates(wall, geomTable, relations, scopeFilter);
					wallsPaths.AddRange(paths);
				}
				GeometryTableQuery.Prefetch(geomTable, wallsPaths);
				
				// The bounding elements are all instance paths of the given walls, including
				// aggregates.
				detector.SetBoundingElements(wallsPaths);
				returnBoundary = await detector.AddPoint(extendFaceData, point, isCanceledWithYield, scopeFilter);
			}
			return returnBoundary;
		}

		/// <summary>
		/// Mutates the passed surface in place. Wall edges are sampled, transformed to world
		/// coordinates by each labeled brep's transformation, and the surface is grown to include
		/// those points. Its STEP UV domain is then set to the natural domain expanded by
		/// GetRelativeExpanded(2).
		/// </summary>
		private async Task ExtendSurface(IwSurface surface, List<QGuid> walls, ScopeFilter scopeFilter)
		{
			var allPoints = new List<IwVector3d>();
			foreach (var wall in walls)
			{
				var bs = await CalculationUtilities.GetLabeledBreps(wall, true, _model, scopeFilter);
				foreach (var labeledBrep in bs)
				{
					var edges = labeledBrep.Brep.SampleEdges();
					allPoints.AddRange(edges.Select(pair => labeledBrep.Transformation.TransformPoint(pair.Item1)));
				}
			}
			
			surface.ExtendToIncludePoints(allPoints);
			var expanded = surface.NaturalUVDomain.GetRelativeExpanded(2);
			surface.AdjustSTEPUVDomain(expanded);
		}

		/// <summary>
		/// Copies the single face into its own brep and moves it to world space with transf, so it
		/// matches the wall coordinates. After the surface is extended toward the walls, the walls'
		/// bounding curves against it are collected. The face is then cut to cover them, and the
		/// result is moved back to local space with the inverse transform.
		/// </summary>
		private async Task<Brep> ExtendFaceToCover(Face face, TransformSRT transf, IwVector3d point, List<QGuid> walls, 
			double? openingSize, double tol, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			var sourceFaceBrep = BrepAnalysis.CopyFaces(face.Brep, new List<Face> { face }).GetRegularBrep(false);
			sourceFaceBrep.Transform(transf);
			var faces = sourceFaceBrep.EnumerateFaces().ToList();
			if (faces.Count != 1)
			{
				return Brep.Empty();
			}
			var surface = faces[0].Surface;

			await ExtendSurface(surface, walls, scopeFilter);
			var brep = ObjectsToBrepConvert.ConvertToBrep(surface);
			
			var extFinder = new BoundingElementsFinder(point, _model, openingSize, false, tol, null);
			extFinder.AddSelectedBrep(new Brep(brep));
			await extFinder.AddPossibleBoundingElements(walls, scopeFilter, true, null, null, isCanceledWithYield);
			// Bounding curves from every element are flattened into one list, and only the
			// extendable ones serve as cut limits.
			var cuts = extFinder.BoundingCurves
				.SelectMany(pair => pair.Value.Select(extCurve => extCurve))
				.Where(extCurve => extCurve.IsExtendable)
				.ToList();

			// The cut is made on the world-space face faces[0], not on the extended surface brep,
			// which is used only for finding the curves.
			IwBrep resultCut = ExtensionUtils.ExtendFaceToCover(faces[0], in point, cuts, openingSize, tol);
			if (resultCut == null)
			{
				return Brep.Empty();
			}
			resultCut.Transform(transf.Invert());
			return new Brep(resultCut);
		}

		/// <summary>
		/// Builds a brep from the face's surface extended with no point extensions, the value 5 and
		/// tol. Returns its face when exactly one results, otherwise null.
		/// </summary>
		private static Face InflateFace(Face face, double tol)
		{
			var faces = ObjectsToBrepConvert.ConvertToBrep(face.GetSurface(true).GetExtendedSurface(null, new List<PointExtension>(), 5, tol)).EnumerateFaces().ToList();
			return (Face)(faces.Count == 1 ? faces[0] : null);
		}

		/// <summary>
		/// A null MaxExtension is passed on as a null opening size; Tol is used for face lookup,
		/// boundary detection and extension.
		/// </summary>
		public class Opts
		{
			public readonly double? MaxExtension;
			public readonly double Tol;

			public Opts(double? maxExtension, double tol)
			{
				MaxExtension = maxExtension;
				Tol = tol;
			}
		}
	}
}
