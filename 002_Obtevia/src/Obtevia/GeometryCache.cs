/*
 * Caches three kinds of derived geometry data: lead surface lists per product guid, axes results
 * per product guid and cut-axis flag, and a probably-tessellated flag per geometry record id.
 * Entries are computed lazily on first request. Update turns a model modification into a set of
 * affected products plus all their parents and drops their cached entries. In high-effort mode it
 * then recomputes those entries for walls, slabs, beams and columns and prunes tessellation flags
 * whose geometry is gone. CreateFromModel fills the cache eagerly for the same types, and
 * CheckContent reports whether that coverage is present. Serialize and DeserializeBinary persist
 * all three dictionaries in a versioned binary layout, and the lead and axes calculations consult
 * the tessellation cache before doing any work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Curve;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.GeometryOperations.AxesInfosCalc;
using static Obtevia.MicroIfc.RelationTable.RelationTableModifications;

namespace Obtevia;

public class GeometryCache : DerivedDataSegment
{
	public const string FILE_NAME = "GeometryCache.bin";
	/// <summary>
	/// Written first by Serialize. DeserializeBinary accepts any version up to and including this
	/// one and switches layout on it: versions up to 2 store a single lead surface without a count,
	/// and only version 5 and later carry the tessellation section.
	/// </summary>
	public const ushort CURRENT_FILE_VERSION = 5;

	/// <summary>
	/// Returned by DoHighEffortUpdate and decides whether Update recomputes invalidated entries at
	/// once or leaves them to be recomputed on the next request.
	/// </summary>
	private bool _highEffortUpdate;
	/// <summary>
	/// Value holds either the lead surface list or null together with an error. Errors are cached
	/// as well, so a failing product is not recalculated until Update invalidates it or a caller
	/// forces recalculation.
	/// </summary>
	private Dictionary<QGuid, (List<GeometryOperations.LeadSurfaces>?, CalculationError?)>
		_compositeLeadSurfaces = new();

	/// <summary>
	/// The bool in the key is the cutAxis flag. Both variants of a product are cached
	/// independently, but Update removes them together.
	/// </summary>
	private Dictionary<(QGuid, bool), (GeometryOperations.AxesInfos?, CalculationError?)> _axesInfo = new();

	/// <summary>
	/// Keyed by geometry record id (the leaf of an instance path or a brep geometry's Id), not by
	/// product guid. Both IsProbablyTessellated overloads that take geometry share this dictionary.
	/// </summary>
	private Dictionary<uint, bool> _isProbablyTessellated = new();

	public GeometryCache(bool highEffortUpdate)
	{
		_highEffortUpdate = highEffortUpdate;
	}

	/// <summary>
	/// Only the Forward half of the modification is inspected. Any geometry, geometry metadata,
	/// declaration or relation change counts, without checking which products it touches.
	/// </summary>
	public static bool NeedsUpdate(in BidirectionalModification bidirectionalModification)
	{
		var forward = bidirectionalModification.Forward;
		
		return forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged.Any() ||
		       forward.GeometryTableModifications.GeometryModifications.AddedOrChanged.Any() ||
		       forward.GeometryMetaDataModifications.Any || forward.DeclarationTableModifications.Any ||
		       forward.RelationTableModifications.Any;
	}

	public override bool DoHighEffortUpdate()
	{
		return _highEffortUpdate;
	}

	public override async Task Update(Model model, BidirectionalModification bidirectionalModification)
	{
		if (NeedsUpdate(bidirectionalModification))
		{
			ModelModifications diff = bidirectionalModification.Forward;
			try
			{
				// The returned set already contains all parents of directly changed products, so
				// an aggregate whole is invalidated when one of its parts changes.
				var affectedProducts = await GetAllAffectedByChanges(model, diff);

				if (affectedProducts.Count == 0)
				{
					// Returning here also skips the tessellation pruning further down.
					return;
				}

				foreach (var product in affectedProducts)
				{
					_compositeLeadSurfaces.Remove(product);
				}

				// Keys are materialized with ToArray before removal, because removing from a
				// Dictionary while enumerating its Keys throws.
				foreach (var axis in _axesInfo.Keys.Where(k => affectedProducts.Contains(k.Item1)).ToArray())
				{
					_axesInfo.Remove(axis);
				}

				// In low-effort mode the removed entries stay absent until the next Get call
				// recomputes them.
				if (DoHighEffortUpdate())
				{
					// Shared by every beam and column in this update and handed to the axes
					// calculation, which uses it as a per-call cache keyed by (uint, bool).
					var axisCache = new Dictionary<(uint, bool), GeometryOperations.AxisInfo>();

					var declarations = await model.GetDeclarationTable();

					// Guids no longer present in the declaration table, such as deleted products,
					// are skipped because they cannot be typed.
					foreach (var guid in affectedProducts.Where(p => declarations.TryGet(p, out _)))
					{
						if (declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcWall) ||
						    declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcSlab))
						{
							// Its entry was removed above, so this call recalculates even without
							// forceRecalculation.
							await GetLeadSurfaces(guid, model, new ScopeFilter(), false);
						}
						else if (declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcBeam) ||
						         declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcColumn))
						{
							// Both cutAxis variants are computed, matching what CheckContent
							// requires for beams and columns.
							await GetAxesInfos(guid, model, true, new ScopeFilter(), axisCache);
							await GetAxesInfos(guid, model, false, new ScopeFilter(), axisCache);
						}
					}

					var geometryTable = await model.GetGeometry();
					// Only added or changed geometry is visited. IsProbablyTessellated computes a
					// flag for each leaf record that has none yet and returns an existing flag
					// unchanged.
					foreach (var guid in diff.GeometryTableModifications.GeometryModifications.AddedOrChanged)
					{
						foreach (var instancePath in
								 await GeometryTableQuery.CollectInstancePaths(geometryTable, guid))
						{
							await IsProbablyTessellated(instancePath);
						}
					}

					// Remove everything that isn't used anymore
					var toRemove = new List<uint>();
					// A geometry id whose lookup in the current table returns null no longer
					// exists, so its flag is collected and removed after the loop rather than
					// during enumeration.
					foreach (var geom in _isProbablyTessellated.Keys)
					{
						if (geometryTable.GetGeometry(geom) is null)
							toRemove.Add(geom);
					}

					foreach (var removeId in toRemove)
						_isProbablyTessellated.Remove(removeId);
				}
			}
			catch (Exception)
			{
				_compositeLeadSurfaces = new();
				_axesInfo = new();
			}
		}
	}

	/// <summary>
	/// Get Lead Surfaces cached for a guid
	/// calculate them if they not exist in the cache or forceRecalculation is true
	/// </summary>
	/// <param name="productGuid"></param>
	/// <param name="model"></param>
	/// <param name="scopeFilter"></param>
	/// <param name="forceRecalculation"></param>
	/// <returns></returns>
	public async Task<(GeometryOperations.LeadSurfaces?, CalculationError?)> GetLeadSurfaces(QGuid productGuid,
		ModelMaster model, ScopeFilter scopeFilter, bool forceRecalculation = false)
	{
		// A cache miss or a forced request recalculates and overwrites the entry. The stored value
		// is the full list, shared with GetCompositeLeadSurfaces.
		if (forceRecalculation || !_compositeLeadSurfaces.TryGetValue(productGuid, out var result))
		{
			result = await CalculateLeadSurfaces(productGuid, model, scopeFilter);
			_compositeLeadSurfaces[productGuid] = result;
		}

		// A calculation error is passed through unchanged.
		if (result.Item1 is null) return (null, result.Item2);

		// Only a one-element list is returned as a plain LeadSurfaces. For example, a cached list
		// of two yields null with a Warning error, while the list stays cached for
		// GetCompositeLeadSurfaces.
		return result.Item1.Count == 1
			? (result.Item1.First(), result.Item2)
			: (null,
				new CalculationError(QLogLevel.Warning, "Product has composite lead surfaces",
					null, productGuid));
	}

	/// <summary>
	/// A cached error also counts as known.
	/// </summary>
	public bool HasCachedLeadSurfaces(QGuid productGuid)
	{
		return _compositeLeadSurfaces.ContainsKey(productGuid);
	}

	/// <summary>
	/// Returns the first failing check's message, or "ok" when lead surfaces, both axes variants
	/// and tessellation flags exist for the full unfiltered set that CreateFromModel fills.
	/// </summary>
	public async Task<string> CheckContent(Model model)
	{
		var declarationTable = await model.GetDeclarationTable();
		var scopeFilter = new ScopeFilter();
		var leadGuids = declarationTable
			.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcWall, scopeFilter)
			.Concat(declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSlab, scopeFilter));
		foreach (var guid in leadGuids)
		{
			if (!HasCachedLeadSurfaces(guid))
				return "Not all lead surfaces known";
		}
		
		var axesGuids = declarationTable
			.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcBeam, scopeFilter)
			.Concat(declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcColumn, scopeFilter));
		foreach (var guid in axesGuids)
		{
			if (!HasCachedAxisInfo(guid,false) || !HasCachedAxisInfo(guid,true))
				return "Not all axes known";
		}

		var geometryTable = await model.GetGeometry();
		foreach (var geometry in geometryTable.GetGeometry())
		{
			// Only brep geometries are required to have a flag, looked up by geometry Id.
			if (geometry is GeometryTable.BrepGeometry && !HasTessellatedInfo(geometry))
					return "IsTessellated not known for all breps";
		}
		return "ok";
	}

	/// <summary>
	/// Get Lead Surfaces cached for a guid
	/// calculate them if they not exist in cache or forceRecalculation is true
	/// </summary>
	/// <param name="productGuid"></param>
	/// <param name="model"></param>
	/// <param name="scopeFilter"></param>
	/// <param name="forceRecalculation"></param>
	/// <returns></returns>
	public async Task<(List<GeometryOperations.LeadSurfaces>?, CalculationError?)> GetCompositeLeadSurfaces(
		QGuid productGuid, ModelMaster model, ScopeFilter scopeFilter, bool forceRecalculation = false)
	{
		// Same cache and calculation as GetLeadSurfaces, but the list is returned as stored,
		// whatever its length.
		if (!forceRecalculation && _compositeLeadSurfaces.TryGetValue(productGuid, out var result))
		{
			return result;
		}


		result = await CalculateLeadSurfaces(productGuid, model, scopeFilter);
		_compositeLeadSurfaces[productGuid] = result;
		return result;
		
	}

	/// <summary>
	/// Get Axes for a certain guid
	/// if it not exists in the cache calculate them
	/// </summary>
	/// <param name="product"></param>
	/// <param name="cutAxis"></param>
	/// <param name="modelMaster"></param>
	/// <param name="scopeFilter"></param>
	/// <param name="axisCache"></param>
	/// <param name="guideCurve"></param>
	/// <returns></returns>
	public async Task<(Obtevia.GeometryOperations.AxesInfos?, CalculationError?)> GetAxesInfos(QGuid product,
		ModelMaster modelMaster, bool cutAxis, ScopeFilter scopeFilter,
		Dictionary<(uint, bool), Obtevia.GeometryOperations.AxisInfo>? axisCache = null, IwCurve? guideCurve = null)
	{
		// There is no forceRecalculation here, and a hit ignores axisCache and guideCurve. Those
		// only affect a first calculation, so only Update's invalidation can change a cached
		// result.
		if (_axesInfo.TryGetValue((product, cutAxis), out var result))
		{
			return result;
		}

		result = await CalculateAxesInfos(product, modelMaster, scopeFilter, cutAxis, axisCache, guideCurve);
		_axesInfo.Add((product, cutAxis), result);
		return result;
	}
	
	public bool HasCachedAxisInfo(QGuid product, bool cutAxis)
	{
		return _axesInfo.ContainsKey((product,cutAxis));
	}

	/// <summary>
	/// The cache key is the id of the path's leaf record, so different instance paths ending in the
	/// same record share one flag.
	/// </summary>
	public async Task<bool> IsProbablyTessellated(GeometryTable.InstancePath instancePath)
	{
		var recordKey = instancePath.Leaf().Id;
		if (_isProbablyTessellated.TryGetValue(recordKey, out var tesselated))
			return tesselated;

		tesselated = GeometryOperations.DetectionUtilities.IsProbablyTesselated((await instancePath.GetBrep()).Brep);
		_isProbablyTessellated.Add(recordKey, tesselated);
		return tesselated;
	}

	public bool HasTessellatedInfo(GeometryTable.Geometry geom)
	{
		return _isProbablyTessellated.ContainsKey(geom.Id);
	}

	/// <summary>
	/// Returns true at the first tessellated instance path, so later paths are not evaluated and
	/// may remain without a cached flag. A product with no instance paths yields false.
	/// </summary>
	public async Task<bool> IsProbablyTessellated(QGuid guid, GeometryTable geomTable)
	{
		foreach (var instancePath in await GeometryTableQuery.CollectInstancePaths(geomTable, guid))
		{
			if (await IsProbablyTessellated(instancePath))
				return true; // Massive performance improvement on big models
		}

		return false;
	}

	/// <summary>
	/// Steps run in a fixed order: lead surface metadata, tessellation check, labeled breps, then
	/// detection. Every failure is returned as a CalculationError rather than thrown, so it can be
	/// cached like a result.
	/// </summary>
	private async Task<(List<GeometryOperations.LeadSurfaces>?, CalculationError?)> CalculateLeadSurfaces(
		QGuid productGuid, ModelMaster model, ScopeFilter scopeFilter)
	{
		GeometryTable geomTable = await model.GetGeometry();
		double oneMeter = geomTable.OneMeter;
		var (leadSurfaceData, error) =
			await CalculationBasis.LeadSurfaceCalc.GetLeadSurfaceMetaData(productGuid, true, (ModelMaster)model,
				this, scopeFilter);

		if (!leadSurfaceData.HasValue)
			return (null, error);

		if (await IsProbablyTessellated(productGuid, geomTable))
			return (null,
				new CalculationError(QLogLevel.Error, "No lead surface detection on tessellated breps",
					Localization.TessellatedGeometry, productGuid));

		var geometriesBreps = await CalculationBasis.CalculationUtilities.GetLabeledBreps(
			productGuid, true, model, scopeFilter);

		if (geometriesBreps.Count == 0)
			return (null,
				new CalculationError(QLogLevel.Error, Localization.NoGeometryFound,
					Localization.NoGeometryFound, productGuid));

		List<GeometryOperations.LeadSurfaces>? result = null;
		try
		{
			// Null from the detection and any thrown exception both become errors, an Error for
			// null and a Critical error carrying the exception message otherwise.
			result = CalculationBasis.LeadSurfaceCalc.GetCompositeLeadSurfaces(geometriesBreps,
				leadSurfaceData.Value, oneMeter);

			if (result is null)
				return (null,
					new CalculationError(QLogLevel.Error, "Lead surface detection failed",
						null, productGuid));
		}
		catch (Exception e)
		{
			return (null,
				new CalculationError(QLogLevel.Critical, "Exception in CalculateLeadSurfaces: " + e.Message,
					null, productGuid));
		}

		// default leaves the error part null, which Serialize records as the "error is null" flag.
		return (result, default);
	}

	private async Task<(GeometryOperations.AxesInfos?, CalculationError?)> CalculateAxesInfos(
		QGuid product, ModelMaster modelMaster,
		ScopeFilter scopeFilter, bool cutAxis,
		Dictionary<(uint, bool), GeometryOperations.AxisInfo>? axisCache = null, IwCurve? guideCurve = null)
	{
		GeometryTable geomTable = await modelMaster.GetGeometry();
		double oneMeter = geomTable.OneMeter;
		// The tolerance is half a percent of a meter in model units. For example, OneMeter = 1000
		// gives tol = 5, i.e. 5 millimetres.
		var tol = oneMeter * 0.005;
		if (await IsProbablyTessellated(product, geomTable))
		{
			return (null,
				new CalculationError(QLogLevel.Error, "No axis calculation on tessellated breps",
					Localization.TessellatedGeometry, product));
		}

		var geometriesBreps = await CalculationBasis.CalculationUtilities.GetLabeledBreps(
			product, true, modelMaster, scopeFilter);

		if (geometriesBreps.Count == 0)
		{
			return (null,
				new CalculationError(QLogLevel.Error, Localization.NoGeometryFound,
					Localization.NoGeometryFound, product));
		}

		GeometryOperations.AxesInfos? result = null;
		try
		{
			var declarationTable = await modelMaster.GetDeclarationTable();
			// Without a caller-supplied dictionary, each calculation gets its own empty one, so
			// nothing is shared across products.
			axisCache ??= new Dictionary<(uint, bool), GeometryOperations.AxisInfo>();
			// An explicit guideCurve wins. Otherwise one is derived from the breps, cutAxis, the
			// product's declaration and the same tolerance.
			result = GeometryOperations.AxesInfosCalc.CalcAxesInfos(geometriesBreps, cutAxis,
				tol, axisCache, guideCurve ?? CalculationBasis.AxesUtilities.GetGuideCurveByIfcClassId(geometriesBreps,
					cutAxis, declarationTable.Get(product), tol));
			
			if (result is null)
				return (null,
					new CalculationError(QLogLevel.Error, "Axis calculation failed",
						null, product));
		}
		catch (Exception e)
		{
			return (null,
				new CalculationError(QLogLevel.Critical, "Exception in CalculateAxesInfos: " + e.Message,
					null, product));
		}

		return (result, default);
	}

	/// <summary>
	/// Checks the product's own declaration, geometry, axis and layer-usage changes and its
	/// aggregate relations, then recurses into every child from the post-change relation table,
	/// stopping at the first hit.
	/// </summary>
	private static async Task<bool> IsAffectedByChanges(QGuid product, ModelMaster model,
		ModelModifications modelDiff)
	{
		if (modelDiff.DeclarationTableModifications.TryGetValue(product, out _, out _))
		{
			return true;
		}

		if (modelDiff.GeometryTableModifications.GeometryModifications.Contains(product))
		{
			return true;
		}

		if (modelDiff.GeometryMetaDataModifications.AxisModifications.Contains(product))
		{
			return true;
		}

		if (modelDiff.GeometryMetaDataModifications.LayerUsageModifications.Contains(product))
		{
			return true;
		}

		if (IsAffectedByAggregateChanges(product, modelDiff.RelationTableModifications))
		{
			return true;
		}

		var relationsAfter = await model.GetRelationTable();

		foreach (var child in CalculationBasis.CalculationUtilities.GetAllChildren(product, relationsAfter, new ScopeFilter(), null))
		{
			if (await IsAffectedByChanges(child, model, modelDiff))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Collects products from geometry, axis and layer-usage changes in every direction, from both
	/// ends of changed aggregate relations, and from any declaration change. It then adds all
	/// parents of that set, for example the whole an edited part belongs to.
	/// </summary>
	private static async Task<HashSet<QGuid>> GetAllAffectedByChanges(Model model, ModelModifications modelDiff)
	{
		var geometryModifications = modelDiff.GeometryTableModifications.GeometryModifications;
		var affected = geometryModifications.Added.ToHashSet();
		affected.UnionWith(geometryModifications.Changed);
		affected.UnionWith(geometryModifications.Removed);

		var axisModifs = modelDiff.GeometryMetaDataModifications.AxisModifications;
		affected.UnionWith(axisModifs.Added);
		affected.UnionWith(axisModifs.Changed);
		affected.UnionWith(axisModifs.Removed);
		var layerModifs = modelDiff.GeometryMetaDataModifications.LayerUsageModifications;
		affected.UnionWith(layerModifs.Added);
		affected.UnionWith(layerModifs.Removed);
		affected.UnionWith(layerModifs.Changed);

		RelationTableModifications relationsDiff = modelDiff.RelationTableModifications;
		var declarations = await model.GetDeclarationTable();
		var partOfAggregates = GetAllAffectedByAggregateChanges(declarations, relationsDiff);
		affected.UnionWith(partOfAggregates);

		if (modelDiff.DeclarationTableModifications.Any)
		{
			affected.UnionWith(modelDiff.DeclarationTableModifications.GetEnumerator().Select(d => d.Item1));
		}

		// Parents are only looked up when something is affected, which avoids fetching the
		// relation table for an empty set.
		if (affected.Count != 0)
		{
			var relations = await model.GetRelationTable();
			affected.UnionWith(CalculationBasis.CalculationUtilities.GetAllParents(affected, relations, new ScopeFilter()));
		}

		return affected;
	}

	/// <summary>
	/// Only aggregate relations count, in either direction, and the product may sit on either side.
	/// </summary>
	private static bool IsAffectedByAggregateChanges(QGuid product, RelationTableModifications relationsDiff)
	{
		if (!relationsDiff.Any)
			return false;
		foreach (var modifiedRelation in relationsDiff.GetEnumerator())
		{
			var key = modifiedRelation.Item1;
			if (key.Relation == GuidRelationEnum.AggregatesWholeToPart ||
			    key.Relation == GuidRelationEnum.AggregatesPartToWhole)
			{
				if (key.First == product || key.Second == product)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Both ends of each changed aggregate relation are added only if they are still declared, so
	/// deleted products do not enter the affected set through this path.
	/// </summary>
	private static HashSet<QGuid> GetAllAffectedByAggregateChanges(MicroIfc.DeclarationTable.DeclarationTableState declarations,
		RelationTableModifications relationsDiff)
	{
		var ret = new HashSet<QGuid>();
		if (!relationsDiff.Any)
			return ret;
		foreach (var modifiedRelation in relationsDiff.GetEnumerator())
		{
			var key = modifiedRelation.Item1;
			if (key.Relation == GuidRelationEnum.AggregatesWholeToPart ||
			    key.Relation == GuidRelationEnum.AggregatesPartToWhole)
			{
				if (declarations.TryGet(key.First, out _))
					ret.Add(key.First);
				if (declarations.TryGet(key.Second, out _))
					ret.Add(key.Second);
			}
		}

		return ret;
	}

	/// <summary>
	/// Uses the same dictionary as the instance-path overload, keyed by the brep geometry's Id.
	/// </summary>
	private async Task<bool> IsProbablyTessellated(GeometryTable.BrepGeometry brepGeom)
	{
		if (_isProbablyTessellated.TryGetValue(brepGeom.Id, out var tesselated))
			return tesselated;

		tesselated = GeometryOperations.DetectionUtilities.IsProbablyTesselated(await brepGeom.GetBrep());
		_isProbablyTessellated.Add(brepGeom.Id, tesselated);
		return tesselated;
	}

	/// <summary>
	/// High effort builds every entry up front over an unfiltered scope. Otherwise an empty cache
	/// is returned and filled on demand.
	/// </summary>
	public static async Task<GeometryCache> Create(Model model, bool highEffort = false)
	{
		if (highEffort)
		{
			return await CreateFromModel(model, new ScopeFilter(), highEffort);
		}

		return new GeometryCache(highEffort);
	}

	/// <summary>
	/// Fills lead surfaces for walls and slabs, both axes variants for beams and columns, and then
	/// a tessellation flag for every brep in the table, including breps not owned by those
	/// products.
	/// </summary>
	public static async Task<GeometryCache> CreateFromModel(Model model, ScopeFilter scopeFilter,
		bool highEffortUpdate = false)
	{
		// One axis dictionary is shared across all beams and columns in this build.
		var axisCache = new Dictionary<(uint, bool), GeometryOperations.AxisInfo>();
		var geomCache = new GeometryCache(highEffortUpdate);
		var declarations = await model.GetDeclarationTable();
		var leadCandidates = declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcWall, scopeFilter)
			.Concat(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSlab, scopeFilter));
		foreach (var guid in leadCandidates)
		{
			await geomCache.GetLeadSurfaces(guid, model, scopeFilter);
		}

		var axisCandidates = declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcBeam, scopeFilter)
			.Concat(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcColumn, scopeFilter));
		foreach (var product in axisCandidates)
		{
			await geomCache.GetAxesInfos(product, model, true, scopeFilter, axisCache);
			await geomCache.GetAxesInfos(product, model, false, scopeFilter, axisCache);
		}

		var geometryTable = await model.GetGeometry();
		foreach (var geom in geometryTable.GetGeometry())
		{
			if (geom is GeometryTable.BrepGeometry brepGeom)
			{
				await geomCache.IsProbablyTessellated(brepGeom);
			}
		}

		return geomCache;
	}

	/// <summary>
	/// Layout: version, then three count-prefixed sections (lead surfaces, axes, tessellation
	/// flags). Each nullable part is preceded by a bool that is true when it is null, and
	/// DeserializeBinary must read in exactly this order.
	/// </summary>
	public void Serialize(BinaryWriter writer)
	{
		writer.Write(CURRENT_FILE_VERSION);
		// Lead surfaces
		writer.Write(_compositeLeadSurfaces.Count);
		foreach (var leadPair in _compositeLeadSurfaces)
		{
			writer.Write(leadPair.Key);
			writer.Write(leadPair.Value.Item1 == null);
			if (leadPair.Value.Item1 != null)
			{
				writer.Write(leadPair.Value.Item1.Count);
				foreach (var leadSurface in leadPair.Value.Item1)
				{
					leadSurface.Write(writer);
				}
			}

			writer.Write(leadPair.Value.Item2 == null);
			if (leadPair.Value.Item2 != null)
			{
				leadPair.Value.Item2.Value.SerializeBinary(writer);
			}
		}

		//Axes
		writer.Write(_axesInfo.Count);
		foreach (var axisInfoPair in _axesInfo)
		{
			writer.Write(axisInfoPair.Key.Item1);
			// Writes the cutAxis flag right after the guid, as the second half of the key.
			writer.Write(axisInfoPair.Key.Item2);
			writer.Write(axisInfoPair.Value.Item1 == null);
			if (axisInfoPair.Value.Item1 != null)
			{
				axisInfoPair.Value.Item1.Write(writer);
			}

			writer.Write(axisInfoPair.Value.Item2 == null);
			if (axisInfoPair.Value.Item2 != null)
			{
				axisInfoPair.Value.Item2.Value.SerializeBinary(writer);
			}
		}

		// isPrTessellated
		writer.Write(_isProbablyTessellated.Count);
		foreach (var tesselated in _isProbablyTessellated)
		{
			// Each flag is written as a uint record id followed by the bool.
			var (key, isProbablyTessellated) = tesselated;
			writer.Write(key);
			writer.Write(isProbablyTessellated);
		}
	}

	/// <summary>
	/// Load a geometry cache from the model. When creating this geometry cache, the stream has to be available
	/// and you need to take care of that. 
	/// </summary>
	/// <param name="modelDataProvider"></param>
	/// <returns></returns>
	public static async Task<GeometryCache> Load(ModelDataProvider modelDataProvider, bool highEffortUpdate = false)
	{
		// The stream is disposed when this method returns, after deserialization has read it
		// completely.
		using var ms = await modelDataProvider.GeometryCache();
		return DeserializeBinary(ms, highEffortUpdate);
	}

	/// <summary>
	/// A version newer than CURRENT_FILE_VERSION throws InvalidDataException, while older versions
	/// are read with their own layout.
	/// </summary>
	public static GeometryCache DeserializeBinary(Stream stream, bool highEffortUpdate = false)
	{
		// Disposing a BinaryReader created this way also closes the stream it reads from.
		using var reader = new BinaryReader(stream);
		ushort version = reader.ReadUInt16();
		if (version <= CURRENT_FILE_VERSION)
		{
			var geomCache = new GeometryCache(highEffortUpdate);
			int leadCount = reader.ReadInt32();
			while (leadCount-- > 0)
			{
				QGuid key = reader.ReadQGuid();
				List<GeometryOperations.LeadSurfaces>? leadValue = null;
				CalculationError? validityLeadSurface = null;
				if (!reader.ReadBoolean()) // if not null
				{
					// Files from versions 0 to 2 stored exactly one LeadSurfaces with no count, so
					// it is wrapped into a one-element list.
					if (version <= 2)
					{
						GeometryOperations.LeadSurfaces first =
							GeometryOperations.LeadSurfaces.ReadLeadSurfaces(reader, version);
						leadValue = new List<GeometryOperations.LeadSurfaces>() { first };
					}
					else
					{
						int count = reader.ReadInt32();
						leadValue = new();
						while (count-- > 0)
						{
							GeometryOperations.LeadSurfaces first =
								GeometryOperations.LeadSurfaces.ReadLeadSurfaces(reader, version);
							leadValue.Add(first);
						}
					}
				}

				if (!reader.ReadBoolean())
				{
					// The file version is translated into the CalculationError format version
					// before reading.
					validityLeadSurface = CalculationError.ReadBinary(reader, GetErrorVersion(version));
				}

				geomCache._compositeLeadSurfaces.Add(key, (leadValue, validityLeadSurface));
			}

			int axisCount = reader.ReadInt32();
			while (axisCount-- > 0)
			{
				QGuid key = reader.ReadQGuid();
				// This is the cutAxis flag that Serialize writes as the second key part.
				bool left = reader.ReadBoolean();
				GeometryOperations.AxesInfos? axisInfoValue = null;
				CalculationError? validityAxesInfo = null;
				if (!reader.ReadBoolean()) // if not null
				{
					axisInfoValue = GeometryOperations.AxesInfos.ReadAxesInfo(reader);
				}

				if (!reader.ReadBoolean())
				{
					validityAxesInfo = CalculationError.ReadBinary(reader, GetErrorVersion(version));
				}

				geomCache._axesInfo.Add((key, left), (axisInfoValue, validityAxesInfo));
			}

			// Older files have no tessellation section, so their flags start empty and are
			// computed lazily.
			if (version >= 5)
			{
				int tessellatedCount = reader.ReadInt32();
				while (tessellatedCount-- > 0)
				{
					// C# evaluates arguments left to right, so the id is read before its flag,
					// matching the write order.
					geomCache._isProbablyTessellated.Add(reader.ReadUInt32(), reader.ReadBoolean());
				}
			}

			return geomCache;
		}

		throw new InvalidDataException($"{FILE_NAME} has no valid file version.");
	}


	/// <summary>
	/// Serializes into memory and stages the bytes under the storage path derived from versionId.
	/// </summary>
	public void StageSave(IDataStorage storage, string versionId)
	{
		using var ms = new MemoryStream();
		using var writer = new BinaryWriter(ms);
		Serialize(writer);
		storage.StageDataForWrite(StoragePaths.GeometryCache(versionId), ms.ToArray());
	}

	/// <summary>
	/// The version of the geometry cache did not always correspond to the version of the calculation error.
	/// This method returns the correct version for the calculation error.
	/// </summary>
	/// <param name="fileVersion"></param>
	/// <returns></returns>
	public static int GetErrorVersion(int fileVersion)
	{
		if (fileVersion <= 1)
		{
			return 0;
		}
		else if (fileVersion <= 3)
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}
}
