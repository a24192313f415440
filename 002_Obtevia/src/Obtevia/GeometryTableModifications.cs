/*
 * Records a set of edits to a geometry table as a separate mutable table of new geometry plus the
 * product guids that were added, removed or changed, and a flag for a changed global translation.
 * Geometry from other tables is copied in with BringOverGeometry. Instance paths from the
 * unmodified table are translated to the edited one in two steps: first through the geometry
 * tracker on this table, then through InstancePathRemapper, which records which ids replaced which
 * as paths are rebuilt. SubEntityRemapper keeps face, edge and vertex ids of a tracked brep
 * matched to their first ids, using integer attributes that GetTrackedBrep writes and ChangeBrep
 * reads back. OnApplyStarted and OnApplyEnded bracket the application to a target table and clear
 * all tracking state at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using OblaVio;
using OblaVio.Attributes;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Obtevia.Utils;

namespace Obtevia
{
	/// <summary>
	/// The modification data may be null, as in Empty(); every editing method then throws
	/// InvalidOperationException.
	/// </summary>
	public class GeometryTableModifications : CompositeDataModificationsWithData<MutableGeometryTable>
	{
		/// <summary>
		/// The new table gets only the source's global translation and unit scale; none of its
		/// geometry is copied, so it starts empty.
		/// </summary>
		public static GeometryTableModifications StartFrom(GeometryTable geometryTable, FSPTracker? optFSPTracker = null)
		{
			var result = new GeometryTableModifications(new MutableGeometryTable(geometryTable.GlobalTranslation, geometryTable.OneMeter));
			if (optFSPTracker != null)
			{
				result._fspTracker = optFSPTracker;
			}
			return result;
		}

		/// <summary>
		/// Any argument left out defaults to an empty change set or an unset flag.
		/// </summary>
		public GeometryTableModifications(MutableGeometryTable? modificationData = null, AddRemoveChange<QGuid>? geometryModifications = null, bool globalTranslationChanged = false)
			:base(modificationData)
		{
			_geometryModifications = geometryModifications ?? new AddRemoveChange<QGuid>();
			_globalTranslationChanged = new BooleanModification(globalTranslationChanged);
		}

		/// <summary>
		/// The numeric values are the tags that Read parses, and the indices that
		/// NonEmptyModifications yields.
		/// </summary>
		public enum SubModifications
		{
			Geometry,
			GlobalTranslation
		}

		public AddRemoveChange<QGuid> GeometryModifications => _geometryModifications;
		public bool GlobalTranslationChanged => _globalTranslationChanged.Changed;

		/// <summary>
		/// Must come before the edits are applied to targetTable so that the tracker is already
		/// attached to that table; it is only created when an FSP tracker was supplied.
		/// </summary>
		public void OnApplyStarted(GeometryTable targetTable)
		{
			if (_fspTracker != null)
			{
				_trackerToTable = new GeometryTable.GeometryTracker(targetTable);
			}
		}

		/// <summary>
		/// The FSP tracker is updated before the trackers are disposed because it receives
		/// _trackerToTable. Afterwards both remappers are dropped, so path and subentity mappings
		/// made before this call no longer affect later lookups.
		/// </summary>
		public async Task OnApplyEnded()
		{
			if (_fspTracker != null)
				await _fspTracker.UpdateOnApplyModification(this, _trackerToTable);
			_trackerToTable?.Dispose();
			_trackerToTable = null;
			_trackerToDiff?.Dispose();
			_trackerToDiff = null;
			_remapper = null;
			_subEntityRemapper = null;
		}

		public GeometryTable.Geometry CreateGeometry(in Brep brep)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			return ModificationData.CreateGeometry(brep);
		}

		/// <summary>
		/// A geometry already owned by this table is used as it is; otherwise a copy is made here
		/// first, because the table only transforms its own geometry.
		/// </summary>
		public async Task<GeometryTable.Geometry> TransformGeometry(GeometryTable.Geometry geometry, TransformSRT transformation)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			GeometryTable.Geometry geomInThisTable;
			if (geometry.GeometryTable == ModificationData)
				geomInThisTable = geometry;
			else
				geomInThisTable = await BringOverGeometry(geometry);

			return ModificationData.TransformGeometry(geomInThisTable, transformation);
		}

		/// <summary>
		/// Compose the given geometry list into a new geometry, to be registered in the target table.
		/// Note that the subentities produced in the new geometry are all considered as new subentities (j.e. they will not be tracked to the subentities of the input geometries).
		/// This is so because it is recommended to merge all compositions as a standalone product with brep.
		/// </summary>
		/// <param name="composition"></param>
		/// <returns></returns>
		public async Task<GeometryTable.Geometry> ComposeGeometry(IList<GeometryTable.Geometry> composition)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");
			// Fast path: when every member already belongs to this table, no copies and no new
			// list are needed.
			if (composition.All(g => g.GeometryTable == ModificationData))
				return ModificationData.ComposeGeometry(composition);

			var newComposition = new List<GeometryTable.Geometry>(composition.Count);
			foreach (var geometry in composition)
			{
				if (geometry.GeometryTable == ModificationData)
					newComposition.Add(geometry);
				else
					newComposition.Add(await BringOverGeometry(geometry));
			}
			return ModificationData.ComposeGeometry(newComposition);
		}

		/// <summary>
		/// Assign the given geometry to the given guid.
		/// The geometry will be bring over if necessary.
		/// </summary>
		/// <param name="geometry"></param>
		/// <param name="guid"></param>
		/// <param name="originalTable">Table prior to any modification from geometryTableModifications</param>
		/// <returns></returns>
		public async Task AssignGeometry(GeometryTable.Geometry geometry, QGuid guid, GeometryTable originalTable)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// This must be worked out before registering, since afterwards this table would always
			// hold the guid and every assignment would be recorded as Change.
			var alreadyAssigned = ModificationData.GetGeometry(guid) != null || originalTable.GetGeometry(guid) != null;
			if (geometry.GeometryTable == ModificationData)
				await ModificationData.RegisterExternalReference(geometry, guid);
			else
				await ModificationData.RegisterExternalReference(await BringOverGeometry(geometry), guid);

			if (alreadyAssigned)
				_geometryModifications.Apply(ModificationType.Change, guid);
			else
				_geometryModifications.Apply(ModificationType.Add, guid);
		}

		/// <summary>
		/// Detaches the geometry currectly associated with the given guid, if any.
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="originalTable">Table prior to any modification from geometryTableModifications</param>
		public void DetachGeometry(QGuid guid, GeometryTable originalTable)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// UnregisterExternalReference runs on every call, because it is the left operand. A
			// Remove is recorded if this table held the guid or the original table has geometry
			// for it; otherwise nothing is recorded.
			if (ModificationData.UnregisterExternalReference(guid) || originalTable.GetGeometry(guid) != null)
				_geometryModifications.Apply(ModificationType.Remove, guid);
		}

		/// <summary>
		/// Returns false when the path can't be mapped into this table, or when it doesn't end in a
		/// brep, or when an ancestor can't be rebuilt. On success the product's guid is recorded as
		/// Change.
		/// </summary>
		public async Task<bool> ChangeBrep(GeometryTable.InstancePath originalPathToBrep, Brep newBrep)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// This has to run before the brep becomes geometry: it reads the tracking attributes
			// into the subentity mapping and then strips them, so the stored brep carries none.
			await RegisterAndCleanResultBrep(originalPathToBrep, newBrep);
			var pathToBrep = await GetInternalBrepPath(originalPathToBrep);
			if (pathToBrep == null)
				return false;
			if (await ChangeBrepInternal(pathToBrep, ModificationData.CreateGeometry(newBrep), _remapper))
			{
				_geometryModifications.Apply(ModificationType.Change, originalPathToBrep.ProductGuid);
				return true;
			}
			return false;
		}

		public async Task<bool> ReplaceBrep(GeometryTable.InstancePath originalPathToBrep, List<Brep> newBreps)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// The attributes are stripped without being read, so the subentity mapping for this
			// path stays as it was.
			foreach (var newBrep in newBreps)
			{
				RemoveTrackingAttributes(newBrep);
			}
			var pathToBrep = await GetInternalBrepPath(originalPathToBrep);
			if (pathToBrep == null)
				return false;

			var geometries = new List<GeometryTable.Geometry>();
			foreach (var newBrep in newBreps)
			{
				geometries.Add(ModificationData.CreateGeometry(newBrep));
			}

			// The breps are put into one composite, which takes the place of the single brep at
			// the end of the path.
			if (await ChangeBrepInternal(pathToBrep, ModificationData.ComposeGeometry(geometries), _remapper))
			{
				_geometryModifications.Apply(ModificationType.Change, originalPathToBrep.ProductGuid);
				return true;
			}
			return false;
		}

		/// <summary>
		/// If an optional transform is given then the geometry will be transformed before being used to replace the brep.
		/// This will result in a circumvolution if for instance the geom tracks a geometry within this GeometryTable,
		/// bc. BringOverGeometry will bring the geometry to the table anyway and apply the transform again on the result.
		/// </summary>
		/// <param name="originalPathToBrep"></param>
		/// <param name="existingBrepGeom"></param>
		/// <param name="optTransform"></param>
		/// <returns></returns>
		public async Task<bool> ReplaceBrep(GeometryTable.InstancePath originalPathToBrep, GeometryTable.BrepGeometry existingBrepGeom, TransformSRT? optTransform = null)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// Resolving the path may bring the product's root geometry into this table and
			// register it under the product's guid.
			var currentPathToBrep = await GetInternalBrepPath(originalPathToBrep);
			if (currentPathToBrep == null)
				return false;

			var geomInThisTable = (existingBrepGeom.GeometryTable == ModificationData)
				? existingBrepGeom
				: await BringOverGeometry(existingBrepGeom);
			// The transform is applied to the copy that lives in this table, so it wraps that copy
			// and not the external geometry.
			var transformedGeomInThisTable = optTransform == null 
				? geomInThisTable 
				: ModificationData.TransformGeometry(geomInThisTable, optTransform.Value);
				
			if (await ChangeBrepInternal(currentPathToBrep, transformedGeomInThisTable, _remapper))
			{
				_geometryModifications.Apply(ModificationType.Change, originalPathToBrep.ProductGuid);
				return true;
			}
			return false;
		}

		public async Task<bool> DeleteBrep(GeometryTable.InstancePath originalPathToBrep)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			var pathToBrep = await GetInternalBrepPath(originalPathToBrep);
			if (pathToBrep == null)
				return false;

			// Deletion may remove the product's whole geometry. That happens when every ancestor
			// becomes empty or is a transform, and the outcome decides below between Remove and
			// Change.
			if (await DeleteBrepInternal(pathToBrep, _remapper))
			{
				if (ModificationData.GetGeometry(originalPathToBrep.ProductGuid) == null)
					_geometryModifications.Apply(ModificationType.Remove, originalPathToBrep.ProductGuid);
				else
					_geometryModifications.Apply(ModificationType.Change, originalPathToBrep.ProductGuid);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The product's geometry is always taken from the original table. Repeated calls therefore
		/// replace one another rather than add up: a second transform T2 yields T2·geom, not
		/// T2·T1·geom.
		/// </summary>
		public async Task TransformGeometryFor(QGuid productGuid, TransformSRT transform, GeometryTable originalTable)
		{
			if (ModificationData == null)
				throw new InvalidOperationException("ModificationData is null");

			// Products with no geometry in the original table are silently skipped.
			var geom = originalTable.GetGeometry(productGuid);
			if (geom == null)
				return;
			var transformedGeomInDiff = await TransformGeometry(geom, transform);
			await AssignGeometry(transformedGeomInDiff, productGuid, originalTable);

			// The new transform now sits above the product's old root, so paths from the original
			// table are one level short. Recording its id lets RemapPath put it in front of such
			// paths before matching.
			if (_remapper == null)
				_remapper = new InstancePathRemapper(ModificationData);
			_remapper.RegisterInsertedInFront(productGuid, transformedGeomInDiff.Id);
		}

		/// <summary>
		/// If the given instance path does not exist in the target table, the method returns "true" and outputs the original path.
		/// If the given instance path does not exist (anymore) in the modified table, the method returns false.
		/// </summary>
		/// <param name="originalPath"></param>
		/// <param name="pathInModification"></param>
		/// <returns></returns>
		public bool TryGetUpdatedPath(GeometryTable.InstancePath originalPath, out GeometryTable.InstancePath? pathInModification)
		{
			pathInModification = null;
			if (ModificationData == null)
				return false;
			// A product that this table doesn't hold is untouched by these modifications, so the
			// original path is still correct.
			if (ModificationData.GetGeometry(originalPath.ProductGuid) == null)
			{
				pathInModification = originalPath;
				return true;
			}
			// The order matters: the tracker first maps ids into copies made in this table, and
			// the remapper then follows the rebuilt ancestors. A path that can't be rebuilt comes
			// back null or invalid and is reported as false.
			var fspCorrectedPath = _trackerToDiff == null ? originalPath : _trackerToDiff.MapInstancePath(originalPath);
			pathInModification = _remapper == null ? fspCorrectedPath : _remapper.RemapPath(fspCorrectedPath);
			if (pathInModification != null && pathInModification.IsValid())
				return true;
			pathInModification = null;
			return false;
		}

		/// <summary>
		/// Translations add up: a current (1,0,0) plus (0,2,0) gives (1,2,0). The change flag is
		/// set whatever the value.
		/// </summary>
		public async void AddGlobalTranslation(IwVector3d translation)
		{
			_globalTranslationChanged.Apply(true);
			var globalTranslation = ModificationData.GlobalTranslation + translation;
			ModificationData.SetGlobalTranslation(globalTranslation);
		}

		public static GeometryTableModifications Empty()
		{
			// This has no table data, so ModificationData stays null for the result.
			return new GeometryTableModifications(null, AddRemoveChange<QGuid>.Empty());
		}

		public static async Task<GeometryTableModifications> CreateFromSource(GeometryTable source, AddRemoveChange<QGuid> addRemoveChange, bool globalTranslationChanged)
		{
			// Only the geometry for guids that were added or changed is cloned from the source;
			// removals need no data.
			return new GeometryTableModifications(await source.FilteredClone(addRemoveChange.AddedOrChanged), addRemoveChange, globalTranslationChanged);
		}

		/// <summary>
		/// The change sets are merged by AddRemoveChange's own ordered rule. The translation comes
		/// from the second modification if it has any change, since applying it last would leave
		/// its value; otherwise it comes from the first.
		/// </summary>
		public static async Task<GeometryTableModifications> OrderedMerge(GeometryTableModifications toBeDoneFirst, GeometryTableModifications toBeDoneSecond)
		{
			// This check also keeps Filter's First(m => m.Any) from finding no match.
			if (!toBeDoneFirst.Any && !toBeDoneSecond.Any)
				return Empty();
			var mergedGeomAddRemoveChange = AddRemoveChange<QGuid>.OrderedMerge(toBeDoneFirst.GeometryModifications, toBeDoneSecond.GeometryModifications);

			var result = await Filter(mergedGeomAddRemoveChange, toBeDoneFirst, toBeDoneSecond);
			// Global translation (not very pretty)
			if (toBeDoneSecond.Any)
				result.ModificationData.SetGlobalTranslation(toBeDoneSecond.ModificationData.GlobalTranslation);
			else
				result.ModificationData.SetGlobalTranslation(toBeDoneFirst.ModificationData.GlobalTranslation);
			return result;
		}

		/// <summary>
		/// Here the translation from alreadyDone wins, and only toBeDone's table data is imported
		/// for the guids that remain.
		/// </summary>
		public static async Task<GeometryTableModifications> PrioritiseAlreadyDone(GeometryTableModifications alreadyDone, GeometryTableModifications toBeDone)
		{
			// With nothing already done, or nothing to be done, toBeDone is returned as the same
			// instance rather than a copy.
			if (!alreadyDone.Any || !toBeDone.Any)
				return toBeDone;
			var geomAddRemoveChange = AddRemoveChange<QGuid>.PrioritiseAlreadyDone(alreadyDone.GeometryModifications, toBeDone.GeometryModifications);
			var result = await Filter(geomAddRemoveChange, toBeDone);
			// "Global translation"
			result.ModificationData.SetGlobalTranslation(alreadyDone.ModificationData.GlobalTranslation);
			return result;
		}

		public static async Task<GeometryTableModifications> PrioritiseToBeDone(GeometryTableModifications alreadyDone, GeometryTableModifications toBeDone)
		{
			// Unlike PrioritiseAlreadyDone, nothing to be done gives Empty() rather than toBeDone
			// itself.
			if (!toBeDone.Any)
				return Empty();
			var geomAddRemoveChange = AddRemoveChange<QGuid>.PrioritiseToBeDone(alreadyDone.GeometryModifications, toBeDone.GeometryModifications);
			var result = await Filter(geomAddRemoveChange, toBeDone);
			// "Global translation"
			result.ModificationData.SetGlobalTranslation(toBeDone.ModificationData.GlobalTranslation);
			return result;
		}

		/// <summary>
		/// Callers make sure at least one argument has Any set, otherwise First throws. The
		/// result's global translation flag is left false; callers only set the translation value.
		/// </summary>
		private static async Task<GeometryTableModifications> Filter(AddRemoveChange<QGuid> geometryModifications, params GeometryTableModifications[] toBeDone)
		{
			// The new table copies translation and unit scale from the first non-empty argument;
			// callers then overwrite the translation.
			var firstData = toBeDone.First(m => m.Any).ModificationData;
			var data = new MutableGeometryTable(firstData.GlobalTranslation, firstData.OneMeter);

			// The data is imported in reverse order of the arguments. For OrderedMerge the second
			// modification is therefore imported before the first, and empty ones are skipped.
			// Only guids that are added or changed in the merged set are copied.
			foreach (var geomModif in toBeDone.Reverse())
			{
				if (geomModif.Any)
				{
					await data.ImportFrom(geomModif.ModificationData, geometryModifications.AddedOrChanged, false);
				}
			}

			return new GeometryTableModifications(data, geometryModifications);
		}

		/// <summary>
		/// Layout: an int count of tagged sub-entries, each an int tag followed by its payload,
		/// then a bool saying whether table data follows. A sub-entry that is missing leaves its
		/// default: an empty change set, or false.
		/// </summary>
		public static GeometryTableModifications Read(BinaryReader reader, IDataProvider brepDataProvider)
		{
			var geometryModifications = AddRemoveChange<QGuid>.Empty();
			var globalTranslationChanged = false;
			MutableGeometryTable? data = null;
			var subModifCount = reader.ReadInt32();
			for (int i = 0; i < subModifCount; ++i)
			{
				var subModif = (SubModifications)reader.ReadInt32();
				switch (subModif)
				{
					case SubModifications.Geometry:
						geometryModifications = reader.ReadQGuidModifications();
						break;
					case SubModifications.GlobalTranslation:
						globalTranslationChanged = reader.ReadBoolean();
						break;
				}
			}
			if (reader.ReadBoolean())
			{
				data = MutableGeometryTable.Read(reader, brepDataProvider);
			}
			return new GeometryTableModifications(data, geometryModifications, globalTranslationChanged);
		}

		/// <summary>
		/// Never return anything for empty modifications.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
		{
			// The indices 0 and 1 are the same as SubModifications.Geometry and
			// SubModifications.GlobalTranslation.
			if (GeometryModifications.Any)
				yield return (0, GeometryModifications);
			if (_globalTranslationChanged.Any)
				yield return (1, _globalTranslationChanged);
		}

		public override bool Equals(object? obj)
		{
			if (obj is not GeometryTableModifications modifications)
			{
				return false;
			}

			// Equality looks only at the change set and the translation flag. The table data and
			// the translation value are not compared.
			return GeometryModifications.Equals(modifications.GeometryModifications) &&
			       _globalTranslationChanged.Equals(modifications._globalTranslationChanged);
		}

		/// <summary>
		/// Hashes that ignore order keep the result the same for equal sets, whichever order they
		/// were filled in.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(
				GeometryModifications.Added.GetOrderIndependentHashCode(),
				GeometryModifications.Removed.GetOrderIndependentHashCode(),
				GeometryModifications.Changed.GetOrderIndependentHashCode(),
				_globalTranslationChanged);
		}

		/// <summary>
		/// Gives the brep that the original path leads to now, or an empty brep when the path no
		/// longer maps. The first call also creates the subentity remapper. Until that happens,
		/// ChangeBrep doesn't track subentities.
		/// </summary>
		public async Task<Brep> GetTrackedBrep(GeometryTable.InstancePath originalPath)
		{
			if (!TryGetUpdatedPath(originalPath, out var path))
				return Brep.Empty();
			var brep = (await path!.GetBrep()).Brep;
			if (brep.IsEmpty())
				return brep;

			if (_subEntityRemapper == null)
				_subEntityRemapper = new();
			var mapping = await _subEntityRemapper.GetSubentityMapping(originalPath);
			if (!mapping.IsNullOrEmpty())
			{
				// A clone is needed because the attributes are written into the brep, and the
				// stored one must not be changed.
				var resultBrep = brep.Clone();
				SeedTrackingAttributes(resultBrep, mapping);
				return resultBrep;
			}
			else
			{
				return brep;
			}
		}

		public async Task<bool> TryGetMappedSubentities(GeometryTable.InstancePath originalPath, IList<GeometryTable.SubentId> originalSubentities, List<GeometryTable.SubentId> mappedSubentities)
		{
			// The output is cleared even on failure. On a false return it holds only the ids that
			// were mapped before the first one without a match.
			mappedSubentities.Clear();
			if (_subEntityRemapper == null)
			{
				mappedSubentities.AddRange(originalSubentities);
				return true;
			}
			var subentityMapping = await _subEntityRemapper.GetSubentityMapping(originalPath);
			if (subentityMapping.IsNullOrEmpty())
			{
				mappedSubentities.AddRange(originalSubentities);
				return true;
			}
			// Every requested id must have a mapping; a single missing one fails the whole call.
			foreach (var originalSE in originalSubentities)
			{
				if (!subentityMapping.TryGetValue(originalSE, out var newSE))
				{
					return false;
				}
				else
				{
					mappedSubentities.Add(newSE);
				}
			}
			return true;
		}
		
		public async Task<GeometryTable.SubentId?> GetMappedSubentId(GeometryTable.InstancePath originalPath, GeometryTable.SubentId originalSubentId)
		{
			if (_subEntityRemapper == null)
			{
				return originalSubentId;
			}
			var subentityMapping = await _subEntityRemapper.GetSubentityMapping(originalPath);
			if (subentityMapping.IsNullOrEmpty())
			{
				return originalSubentId;
			}
			// When tracking is active, an id that isn't in the mapping gives null and not the
			// original id.
			if (!subentityMapping.TryGetValue(originalSubentId, out var newSE))
			{
				return null;
			}
			else
			{
				return newSE;
			}
		}


		#region Management of modifications happening in the modification

		/// <summary>
		/// Used by the editing methods to follow original instance paths after splitting has given
		/// ancestors new ids. Every id that takes the place of another is gathered under the
		/// earliest id in its chain.
		/// </summary>
		private class InstancePathRemapper
		{
			private GeometryTable _geometryTable;
			/// <summary>
			/// This maps each earliest id to all the ids that have replaced it.
			/// </summary>
			private Dictionary<uint, HashSet<uint>> _originalToNew = new();
			/// <summary>
			/// This maps each replacement id back to the earliest id, so that chains collapse onto
			/// one root.
			/// </summary>
			private Dictionary<uint, uint> _newToOriginal = new();

			// QGuid -> IDs of geometries which were inserted at the begining of the path for the object with the given QGuid
			private Dictionary<QGuid, List<uint>> _insertedInFront = new();

			public InstancePathRemapper(GeometryTable geomTable)
			{
				_geometryTable = geomTable;
			}

			/// <summary>
			/// Both lists are the same path level by level, so element i of one is replaced by
			/// element i of the other.
			/// </summary>
			public void RegisterMapping(IList<uint> geometryIdpath, IList<uint> newGeometryIdPath)
			{
				for (int i = 0; i < geometryIdpath.Count; ++i)
				{
					RegisterIdMapping(geometryIdpath[i], newGeometryIdPath[i]);
				}
			}

			/// <summary>
			/// Each transform on a product is built from the original geometry, so a later
			/// registration replaces the id registered before it.
			/// </summary>
			public void RegisterInsertedInFront(QGuid guid, uint inserted)
			{
				// Only one id is kept per guid, so a new transform takes the place of the one
				// recorded before.
				if (!_insertedInFront.TryGetValue(guid, out var insertedIds))
				{
					insertedIds = new() { inserted };
					_insertedInFront[guid] = insertedIds;
				}
				else
				{
					insertedIds.Clear();
					insertedIds.Add(inserted);
				}
			}

			public GeometryTable.InstancePath? RemapPath(GeometryTable.InstancePath path)
			{
				// An empty path gives null, because there is no first id to match against the
				// product's root.
				if (path.GeometryIdPath.Count == 0)
					return null;
				IEnumerable<uint> adjustedGeomIds = path.GeometryIdPath;
				if (_insertedInFront.TryGetValue(path.ProductGuid, out var toBeAdded))
				{
					adjustedGeomIds = toBeAdded.Concat(path.GeometryIdPath);
				}

				// The rebuilt path has to start at whatever the product's guid currently points to
				// in this table, so the root is found by guid and not by id.
				var firstGeom = _geometryTable.GetGeometry(path.ProductGuid);
				if (firstGeom == null)
					return null;
				var firstGeomId = adjustedGeomIds.First();
				if (!CheckMapping(firstGeomId, firstGeom.Id))
					return null;
				var newGeomIds = new List<uint>() { firstGeom.Id };
				var previousGeom = firstGeom;
				// Each id after the root is matched among the children of the geometry just
				// matched, not looked up on its own. A shared child that sits under several
				// parents is therefore placed under the right one.
				foreach (var nextOriginalGeomId in adjustedGeomIds.Skip(1))
				{
					var nextGeom = GetNextMapped(nextOriginalGeomId, previousGeom);
					if (nextGeom == null)
						return null;
					newGeomIds.Add(nextGeom.Id);
					previousGeom = nextGeom;
				}
				return new GeometryTable.InstancePath(_geometryTable, path.ProductGuid, newGeomIds);
			}

			/// <summary>
			/// Example: 5→9 stores {5:{9}}; a later 9→12 finds 9 as a replacement of 5, so it
			/// stores 5:{9,12} and 12→5.
			/// </summary>
			private void RegisterIdMapping(uint fromId, uint toId)
			{
				if (_originalToNew.TryGetValue(fromId, out var set))
				{
					set.Add(toId);
					_newToOriginal[toId] = fromId;
				}
				else if (_newToOriginal.TryGetValue(fromId, out var original))
				{
					_originalToNew[original].Add(toId);
					_newToOriginal[toId] = original;
				}
				else
				{
					_originalToNew[fromId] = new() { toId };
					_newToOriginal[toId] = fromId;
				}
			}

			private bool CheckMapping(uint fromGeomId, uint candidateMappedId)
			{
				if (fromGeomId == candidateMappedId)
					return true;
				if (_originalToNew.TryGetValue(fromGeomId, out var set))
				{
					return set.Contains(candidateMappedId);
				}
				// Covers a path that already holds a replacement id: 9 matches 12 because both
				// replaced 5.
				if (_newToOriginal.TryGetValue(fromGeomId, out var original))
				{
					return _originalToNew[original].Contains(candidateMappedId);
				}
				return false;
			}

			/// <summary>
			/// When several children match, the first one in reference order is taken.
			/// </summary>
			private GeometryTable.Geometry? GetNextMapped(uint nextFromId, GeometryTable.Geometry previousMapped)
			{
				foreach (var next in previousMapped.GetDirectlyReferencedGeometry())
				{
					if (CheckMapping(nextFromId, next.Id))
					{
						return next;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Maps each subentity id of a brep as first seen at an original path to its index in the
		/// brep as edited. The entries start as identity and are rewritten from attributes after
		/// each tracked change.
		/// </summary>
		private class SubEntityRemapper
		{
			/// <summary>
			/// Build a full mapping allowing to track subentities evebn if SE IDs are swapped or skipped.
			/// In this implementation, this is all build for the sake of simplicity as full list is the only way to know
			/// that an ID is being skipped for a valid path after modification.
			/// It's all computed on the spot though, so its relatively efficient.
			/// </summary>
			public async Task RegisterBrepInstance(GeometryTable.InstancePath originalPath)
			{
				// Only the first registration of a path builds the mapping; later calls leave a
				// mapping that has been edited untouched.
				if (_mapping.ContainsKey(originalPath))
					return;
				var brep = (await originalPath.GetBrep()).Brep;
				if (brep.IsEmpty())
				{
					_mapping[originalPath] = null;
					return;
				}
				
				// Build full mapping to avoid issues with fsp tracking where Ids are swapped.
				// Alternatively keep mapping from originalId to new id, but we would need to look though all of them instead of just checking membership.
				// This might create false values for subentities removed...
				var mapping = new Dictionary<GeometryTable.SubentId, GeometryTable.SubentId>();
				// Faces, edges and vertices are numbered on their own and the entry type keeps
				// them apart. A box with 6 faces, 12 edges and 8 vertices gets 26 entries.
				for (int faceIdx = 0; faceIdx < brep.FacesCount(); faceIdx++)
				{
					var subEntId = GeometryTable.SubentId.Create(faceIdx, GeometryTable.SubentId.EType.Face);
					mapping[subEntId] = subEntId;
				}
				for (int edgeIdx = 0; edgeIdx < brep.EdgesCount(); edgeIdx++)
				{
					var subEntId = GeometryTable.SubentId.Create(edgeIdx, GeometryTable.SubentId.EType.Edge);
					mapping[subEntId] = subEntId;
				}
				for (int vertIdx = 0; vertIdx < brep.VerticesCount(); vertIdx++)
				{
					var subEntId = GeometryTable.SubentId.Create(vertIdx, GeometryTable.SubentId.EType.Vertex);
					mapping[subEntId] = subEntId;
				}
				_mapping[originalPath] = mapping;
			}

			/// <summary>
			/// The same dictionary object as stored is returned, so changing it in place updates
			/// what is held for that path.
			/// </summary>
			public async Task<Dictionary<GeometryTable.SubentId, GeometryTable.SubentId>?> GetSubentityMapping(GeometryTable.InstancePath originalPath)
			{
				await RegisterBrepInstance(originalPath);
				return _mapping[originalPath];
			}

			// null values reflect instances that had no brep geom
			private Dictionary<GeometryTable.InstancePath, Dictionary<GeometryTable.SubentId, GeometryTable.SubentId>?> _mapping = new();
		}
		#endregion

		#region Brep manipulation and Utils
		private async Task<GeometryTable.Geometry> BringOverGeometry(GeometryTable.Geometry externalGeometry)
		{
			// The tracker on this table is created before the first copy is made, and only here,
			// so it stays null until something has been copied.
			if (_trackerToDiff == null)
				_trackerToDiff = new GeometryTable.GeometryTracker(ModificationData!);
			return await externalGeometry.AddEquivalentTo(ModificationData);
		}

		private async Task<GeometryTable.InstancePath?> GetInternalBrepPath(GeometryTable.InstancePath originalPathToBrep)
		{
			if (ModificationData == null)
				return null;
				
			// Ensures the product has its own root in this table: the root of the original path is
			// copied and registered under the guid, so that paths can be rebuilt inside this
			// table.
			if (ModificationData.GetGeometry(originalPathToBrep.ProductGuid) == null)
			{
				// If it does not already exist in targetTable, bring it over by visiting the first geometry
				var broughtGeom = await BringOverGeometry(originalPathToBrep.GeometryPath.First());
				await ModificationData!.RegisterExternalReference(broughtGeom, originalPathToBrep.ProductGuid);
			}

			var fspCorrectedPath = _trackerToDiff == null ? originalPathToBrep : _trackerToDiff.MapInstancePath(originalPathToBrep);
			if (_remapper == null)
				_remapper = new InstancePathRemapper(ModificationData!);
			return _remapper.RemapPath(fspCorrectedPath);
		}

		private async Task<bool> ChangeBrepInternal(GeometryTable.InstancePath pathToBrep, GeometryTable.Geometry newGeom, InstancePathRemapper? remapper)
		{
			if (!pathToBrep.IsValid() || pathToBrep.GeometryPath.Last() is not GeometryTable.BrepGeometry)
				return false;
			return await SplitPathAndReplaceBrep(pathToBrep, newGeom, remapper);
		}

		private async Task<bool> DeleteBrepInternal(GeometryTable.InstancePath pathToBrep, InstancePathRemapper? remapper)
		{
			if (!pathToBrep.IsValid() || pathToBrep.GeometryPath.Last() is not GeometryTable.BrepGeometry)
				return false;
			return await SplitPathAndRemoveBrep(pathToBrep, remapper);
		}

		/// <summary>
		/// Split a path and clone all geometries along the way that need cloning, replacing the last brep geometry by the new one.
		/// A lot of geometries will not be cloned since they are instead being "deduplicated".
		/// Externally, it will look like the geometry was changed (not detached and added), so is visible by the listener of modifications.
		/// </summary>
		/// <param name="pathToBrep"></param>
		/// <param name="newGeom"></param>
		/// <param name="remapper"></param>
		/// <returns></returns>
		private async Task<bool> SplitPathAndReplaceBrep(GeometryTable.InstancePath pathToBrep, GeometryTable.Geometry newGeom, InstancePathRemapper? remapper)
		{
			var geometryPath = pathToBrep.GeometryPath;
			var newIds = new uint[geometryPath.Count];
			// Rebuilding goes from the leaf up. For the path [A composite, B transform, C brep]
			// and a new brep N, B becomes a transform of N (B') and A becomes A with B swapped for
			// B' (A'). The ids recorded are A→A', B→B' and C→N.
			newIds[geometryPath.Count - 1] = newGeom.Id;
			for (int i = geometryPath.Count - 2; i >= 0; --i)
			{
				newGeom = CloneWithNewChild(geometryPath[i], geometryPath[i + 1], newGeom);
				if (newGeom == null)
					return false;
				newIds[i] = newGeom.Id;
			}
			// The rebuilt root takes over the product's guid, so the edit is seen as a change to
			// that product and no detach occurs.
			await ModificationData!.RegisterExternalReference(newGeom, pathToBrep.ProductGuid);
			if (remapper != null)
				remapper.RegisterMapping(pathToBrep.GeometryIdPath, newIds);
			return true;
		}
		
		private async Task<bool> SplitPathAndRemoveBrep(GeometryTable.InstancePath pathToBrep, InstancePathRemapper? remapper)
		{
			var geometryPath = pathToBrep.GeometryPath;
			var newIds = new uint?[geometryPath.Count];
			GeometryTable.Geometry? newGeometry = null;
			newIds[geometryPath.Count - 1] = null;
			for (int i = geometryPath.Count - 2; i >= 0; --i)
			{
				// While nothing has been rebuilt yet, the child removed from the level below is
				// removed from this parent as well. A transform parent or a composite left empty
				// yields null, so the removal moves up one more level.
				if (newGeometry == null)
				{
					newGeometry = CloneWithoutChild(geometryPath[i], geometryPath[i + 1]);
				}
				else
				{
					newGeometry = CloneWithNewChild(geometryPath[i], geometryPath[i + 1], newGeometry);
					if (newGeometry == null)
					{
						return false;
					}
				}
				newIds[i] = newGeometry?.Id;
			}

			// When every level up to the root was dropped, the product has no geometry left and
			// its guid is unregistered.
			if (newGeometry == null)
			{
				ModificationData!.UnregisterExternalReference(pathToBrep.ProductGuid);
			}
			else
			{
				await ModificationData!.RegisterExternalReference(newGeometry, pathToBrep.ProductGuid);
			}
			// The ids that are not null form a leading part of the path, since once one level is
			// rebuilt every level above it is too. For [A composite of B and D, B transform, C
			// brep], this gives [A'], and only A→A' is recorded.
			var newIdsNotNull = newIds.Where(v => v != null).Select(v => v!.Value).ToArray();
			var newIdPath = pathToBrep.GeometryIdPath.GetRange(0, newIdsNotNull.Length);
			remapper?.RegisterMapping(newIdPath, newIdsNotNull);
			return true;
		}

		private GeometryTable.Geometry? CloneWithNewChild(GeometryTable.Geometry parent, GeometryTable.Geometry oldChild, GeometryTable.Geometry newChild)
		{
			// The transform must wrap exactly the old child. The same transformation is then
			// applied to the new child.
			if (parent is GeometryTable.TransformedGeometry transGeom)
			{
				if (transGeom.Geometry != oldChild)
					return null;
				return ModificationData!.TransformGeometry(newChild, transGeom.Transformation);
			}
			else if (parent is GeometryTable.CompositeGeometry composition)
			{
				// Only the first entry with the old id is removed, and the new id is added at the
				// end, so the child moves to the last place in the composition.
				var compositionIds = composition.CompositionIds.ToList();
				if (!compositionIds.Remove(oldChild.Id))
					return null;
				compositionIds.Add(newChild.Id);
				return new GeometryTable.CompositeGeometry(ModificationData!, compositionIds);
			}
			// Any other kind of parent can't be rebuilt, and the whole split fails.
			return null;
		}
		
		private GeometryTable.Geometry? CloneWithoutChild(GeometryTable.Geometry parent, GeometryTable.Geometry childToRemove)
		{
			if (parent is GeometryTable.CompositeGeometry composition)
			{
				var compositionIds = composition.CompositionIds.ToList();
				if (!compositionIds.Remove(childToRemove.Id))
					return null;
				// A composite with nothing left is dropped, so the removal goes on up to its
				// parent.
				if (compositionIds.Count == 0)
					return null;
				return new GeometryTable.CompositeGeometry(ModificationData!, compositionIds);
			}
			// TransformedGeom have to be removed on the way (not here)
			return null;
		}
		#endregion

		#region Local variables

		/// <summary>
		/// The FSP tracker is optional and set only by StartFrom; it enables _trackerToTable and
		/// its update in OnApplyEnded.
		/// </summary>
		private FSPTracker? _fspTracker = null;

		/// <summary>
		/// Created when first needed by path lookups or by TransformGeometryFor, and cleared in
		/// OnApplyEnded.
		/// </summary>
		private InstancePathRemapper? _remapper = null;

		/// <summary>
		/// Tracks copies brought into this table, so that original paths can be mapped onto them.
		/// </summary>
		private GeometryTable.GeometryTracker? _trackerToDiff = null;
		/// <summary>
		/// Exists only between OnApplyStarted and OnApplyEnded.
		/// </summary>
		private GeometryTable.GeometryTracker? _trackerToTable = null;

		private AddRemoveChange<QGuid> _geometryModifications;
		private BooleanModification _globalTranslationChanged;

		/// <summary>
		/// Null until GetTrackedBrep runs, and while it is null no subentity mapping is kept.
		/// </summary>
		private SubEntityRemapper? _subEntityRemapper = null;
		#endregion

		#region Attribute management
		/// <summary>
		/// For each entry, the element found at the value's index in the brep is given an attribute
		/// holding the key's id. A later edit can then read back which first-seen subentity each
		/// element came from.
		/// </summary>
		private static void SeedTrackingAttributes(Brep brep, Dictionary<GeometryTable.SubentId, GeometryTable.SubentId> subEntIdMapping)
		{
			// Keep track of objects which had attributes to speed up process
			List<Face>? faces = null;
			List<Edge>? edges = null;
			List<Vertex>? vertices = null;
			foreach (var (currentSubEntId, previousSubEntId) in subEntIdMapping)
			{
				// Entries whose value is the null id have no element in the current brep, so they
				// are skipped.
				if (previousSubEntId.IsEmpty())
					continue;
				switch (currentSubEntId.Type)
				{
					case GeometryTable.SubentId.EType.Vertex:
						vertices ??= brep.GetVertices();
						vertices[previousSubEntId.Id].Get().AddIntAttribute(AttributeIds.OpTrackFSPAttrId, currentSubEntId.Id);
						break;
					case GeometryTable.SubentId.EType.Edge:
						edges ??= brep.GetEdges();
						edges[previousSubEntId.Id].AddIntAttribute(AttributeIds.OpTrackFSPAttrId, currentSubEntId.Id);
						break;
					case GeometryTable.SubentId.EType.Face:
						faces ??= brep.GetFaces();
						faces[previousSubEntId.Id].Get().AddIntAttribute(AttributeIds.OpTrackFSPAttrId, currentSubEntId.Id);
						break;
				}
			}
		}

		private async Task RegisterAndCleanResultBrep(GeometryTable.InstancePath originalPath, Brep result)
		{
			try
			{
				if (_subEntityRemapper == null) // All original tracking attributes stay valid in this case
					return;
				var currentMapping = await _subEntityRemapper.GetSubentityMapping(originalPath); // prev -> orig
				if (currentMapping.IsNullOrEmpty())
					return;
				// adjust it to prev -> result
				AdjustMappingFromAttributes(result, currentMapping);
			}
			finally
			{
				// Attributes are stripped even when tracking is off or the mapping is empty, so no
				// tracking attribute is ever stored in geometry.
				RemoveTrackingAttributes(result);
			}
		}

		private static void AdjustMappingFromAttributes(Brep brep, Dictionary<GeometryTable.SubentId, GeometryTable.SubentId> mapping)
		{
			// An empty result clears the mapping. The lookup methods treat an empty mapping like
			// no mapping, and pass ids through unchanged.
			if (brep.IsEmpty())
			{
				mapping.Clear();
				return;
			}

			// Override all mappings with invalid so that existing ones are put back properly, while non-existing ids remain invalid
			foreach (var knownSubents in mapping.Keys.ToArray())
				mapping[knownSubents] = GeometryTable.SubentId.CreateNull();

			// Every attribute value must be a key that is already known; an id that no brep was
			// seeded with throws.
			void AdjustMapping(GeometryTable.SubentId originalId, GeometryTable.SubentId newId)
			{
				if (!mapping.ContainsKey(originalId))
					throw new InvalidOperationException("Problem in AdjustMappingFromAttributes: mapping does not contain original SubentId");
				mapping[originalId] = newId;
			}

			// The counter starts at -1 and is incremented before use, so the first face is index
			// 0, which matches the order used when seeding.
			int faceCount = -1;
			foreach (var face in brep.EnumerateFaces())
			{
				faceCount++;
				var trackingId = face.Get().IntFromAttribute(AttributeIds.OpTrackFSPAttrId);
				if (trackingId >= 0)
					AdjustMapping(new GeometryTable.SubentId(trackingId, GeometryTable.SubentId.EType.Face), new GeometryTable.SubentId(faceCount, GeometryTable.SubentId.EType.Face));
			}

			int edgeCount = -1;
			foreach (var edge in brep.EnumerateEdges())
			{
				edgeCount++;
				// Only the first object of each edge is read. RemoveTrackingAttributes strips all
				// of them.
				var trackingId = edge.GetFirst().IntFromAttribute(AttributeIds.OpTrackFSPAttrId);
				if (trackingId >= 0)
					AdjustMapping(new GeometryTable.SubentId(trackingId, GeometryTable.SubentId.EType.Edge), new GeometryTable.SubentId(edgeCount, GeometryTable.SubentId.EType.Edge));
			}

			int vertexCount = -1;
			foreach (var vertex in brep.EnumerateVertices())
			{
				vertexCount++;
				var trackingId = vertex.Get().IntFromAttribute(AttributeIds.OpTrackFSPAttrId);
				if (trackingId >= 0)
					AdjustMapping(new GeometryTable.SubentId(trackingId, GeometryTable.SubentId.EType.Vertex), new GeometryTable.SubentId(vertexCount, GeometryTable.SubentId.EType.Vertex));
			}
		}

		private static void RemoveTrackingAttributes(Brep brep)
		{
			void RemoveAttributes(IwAObject obj)
			{
				IwTaggedAttribute.RemoveAll(obj, AttributeIds.OpTrackFSPAttrId);
			}

			if (brep.IsEmpty())
				return;

			brep.EnumerateVertices().ForEach(vertex => RemoveAttributes(vertex.Get()));
			// One edge gives several objects, and each one is stripped.
			brep.EnumerateEdges().ForEach(edge => { foreach (var edgeObj in edge.Get()) RemoveAttributes(edgeObj); });
			brep.EnumerateFaces().ForEach(face => RemoveAttributes(face.Get()));
		}
		#endregion
	}
}
