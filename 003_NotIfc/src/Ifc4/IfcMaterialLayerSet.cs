/*
 * Represents a material layer set: an optional list of layer ids plus optional name and
 * description string ids, each held in an Entry wrapper. Entities are created and copied the same
 * way as layers. The public constructor registers itself, and Spawn reuses the lowest-id entity
 * with equal content or appends a new one. SpawnDeepCopyTo copies into another database after
 * spawning every referenced layer and string, reusing a deep-equal candidate where one exists. A
 * CRC32 content hash over the three entries narrows candidate lookups, and deep hashing and
 * equality also cover add-ons attached to the set's id.
 */
using System;
using NotIfc;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
	public sealed class IfcMaterialLayerSet : IfcMaterialDefinition, IMaterialLayerSet
	{
		/// <summary>
		/// GetMaterialLayers resolves these ids, and the layer entity's ToMaterialLayerSet searches
		/// this list to find the sets that contain a layer.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> MaterialLayers;
		public readonly Entry<IfcId> LayerSetName;
		public readonly Entry<IfcId> Description;
		public override IfcClassId ClassId() => IfcClassId.IfcMaterialLayerSet;

		public String GetLayerSetName
		{
			get { return LayerSetName.Data != DataEntry.Value ? null : Database.GetString(LayerSetName.Value); }
		}
		public String GetDescription
		{
			get { return Description.Data != DataEntry.Value ? null : Database.GetString(Description.Value); }
		}
		/// <summary>
		/// Returns null when the list is absent. Otherwise it resolves each id lazily and drops any
		/// that do not resolve to an IMaterialLayer, so the result can be shorter than the stored
		/// list.
		/// </summary>
		public IEnumerable<IMaterialLayer> GetMaterialLayers
		{
			get { return MaterialLayers.Data != DataEntry.Value ? null : MaterialLayers.Value.Select(Database.GetObject).OfType<IMaterialLayer>(); }
		}

		/// <summary>
		/// Computes the content hash and adds the entity to the database at once.
		/// </summary>
		public IfcMaterialLayerSet(IfcDatabase database, IfcId id,
		 Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
		 Entry<IfcId> layerSetName_2,
		 Entry<IfcId> description_3)
		 : this(database, id,
		 materialLayers_1,
		 layerSetName_2,
		 description_3,
		 ComputeContentHash(
		 materialLayers_1,
		 layerSetName_2,
		 description_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Being private, only this class can build unregistered instances. These are the probes
		/// with a null database passed to ExistingIfcId, and new entities that Spawn then registers
		/// explicitly.
		/// </summary>
		private IfcMaterialLayerSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2, Entry<IfcId> description_3, UInt32 contentHash)
		 : base(database, id, contentHash)
		{
			MaterialLayers = materialLayers_1;
			LayerSetName = layerSetName_2;
			Description = description_3;
		}

		public static IfcMaterialLayerSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2, Entry<IfcId> description_3)
		{
			UInt32 contentHash = ComputeContentHash(materialLayers_1, layerSetName_2, description_3);
			var possibleMatches = db.ExistingIfcId(new IfcMaterialLayerSet(null, IfcId.Null, materialLayers_1, layerSetName_2, description_3, contentHash));
			// The lowest matching id is returned; otherwise the new id is one past MaxIfcId.
			if (possibleMatches != null)
				return (IfcMaterialLayerSet)db.GetObject(new IfcId(possibleMatches.Select(x => x.Id).Min()));
			var res = new IfcMaterialLayerSet(db, new IfcId(db.MaxIfcId() + 1), materialLayers_1, layerSetName_2, description_3, contentHash);
			res.AddToDatabase();
			return res;
		}
		/// <summary>
		/// Reads three positional arguments, with a missing one taken as "$". A failed parse logs
		/// an error and falls back to a Null entry; for the list this uses the shared empty id
		/// collection rather than null.
		/// </summary>
		public static (Boolean, IfcBase) TryMaterialLayerSetFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<String> data)
		{
			String temp = null;
			Boolean ok = true;
			temp = data.Count > 0 ? data[0] : "$";
			Entry<ReadOnlyCollection<IfcId>> materialLayers_1;
			if (!ImportIO.TryFromIfcString(temp, out materialLayers_1)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayerSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {temp}"); materialLayers_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			temp = data.Count > 1 ? data[1] : "$";
			Entry<IfcId> layerSetName_2;
			if (!ImportIO.TryFromIfcString(temp, out layerSetName_2)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayerSet {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); layerSetName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = data.Count > 2 ? data[2] : "$";
			Entry<IfcId> description_3;
			if (!ImportIO.TryFromIfcString(temp, out description_3)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayerSet {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (ok, new IfcMaterialLayerSet(database, id,
			 materialLayers_1,
			 layerSetName_2,
			 description_3));
		}
		/// <summary>
		/// The layer list is written from the entry alone, while name and description are resolved
		/// through the database.
		/// </summary>
		public override String ToString() =>
			$"{IfcId.ToIfcString()}= IFCMATERIALLAYERSET({MaterialLayers.ToIfcString()}," +
			$"{LayerSetName.SelectToIfcString(Database)}," +
			$"{Description.SelectToIfcString(Database)});";

		/// <summary>
		/// Yields each non-null layer id in list order, then the name and description ids if
		/// present.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (MaterialLayers.Data == DataEntry.Value && MaterialLayers.Value != null) foreach (var id in MaterialLayers.Value.Where(id => !id.IsNull)) { yield return id; }
			if (LayerSetName.Data == DataEntry.Value) { var iid = LayerSetName.Value; if (!iid.IsNull) { yield return LayerSetName.Value; } }
			if (Description.Data == DataEntry.Value) { var iid = Description.Value; if (!iid.IsNull) { yield return Description.Value; } }
		}

		/// <summary>
		/// Remaps the id, every layer id and both string ids through map before building the copy,
		/// which the public constructor adds to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var i_id = IfcId.IfcIdCopy(map);
			var materialLayers_1 = MaterialLayers.IfcIdCopy(map);
			var layerSetName_2 = LayerSetName.IfcIdCopy(map);
			var description_3 = Description.IfcIdCopy(map);
			var res = new IfcMaterialLayerSet(other, i_id,
			 materialLayers_1,
			 layerSetName_2,
			 description_3);
		}
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A set already in map is not copied again. Every layer is spawned into the target
			// before the set, so the hash and the candidate search use target-side ids.
			if (map.ContainsKey(IfcId)) return;
			var materialLayers_1 = MaterialLayers.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var layerSetName_2 = LayerSetName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(
			 materialLayers_1,
			 layerSetName_2,
			 description_3);
			var possibleMatches = target.ExistingIfcId(new IfcMaterialLayerSet(null, IfcId.Null, materialLayers_1, layerSetName_2, description_3, contentHash));
			// The first deep-equal candidate in ascending id order is reused and recorded in map.
			if (possibleMatches != null)
				foreach (var otherId in possibleMatches.OrderBy(x => x.Id))
				{
					var other = (IfcMaterialLayerSet)target.GetObject(otherId);
					if (DeepEquals(thisAddOns, other, targetAddOns, callAsAddOn: false))
					{
						map.Add(IfcId, otherId);
						return;
					}
				}
			// Otherwise the set is appended with the next free id and mapped. Its add-ons are then
			// spawned onto the new id.
			var res = new IfcMaterialLayerSet(target, new IfcId(target.MaxIfcId() + 1), materialLayers_1, layerSetName_2, description_3, contentHash);
			res.AddToDatabase();
			map.Add(IfcId, res.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out var thisAddOns2))
				if (thisAddOns2 != null)
					foreach (var addOnIds in thisAddOns2.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnIds.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
		}

		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}
		public override Boolean SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Compares the raw entries, the layer list through ContentEquals. No class id check is
		/// needed because the class is sealed.
		/// </summary>
		public override Boolean SameContent(IIfcBase item)
		{
			if (item is not IfcMaterialLayerSet other) return false;
			if (!MaterialLayers.ContentEquals(other.MaterialLayers)) return false;
			if (LayerSetName != other.LayerSetName) return false;
			if (Description != other.Description) return false;
			return true;
		}

		/// <summary>
		/// ImportExtensions.Add hashes the list entry; the order of the three calls fixes the hash
		/// value.
		/// </summary>
		private static UInt32 ComputeContentHash(
		 Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
		 Entry<IfcId> layerSetName_2,
		 Entry<IfcId> description_3)
		{
			var hash = new Crc32();
			ImportExtensions.Add(hash, materialLayers_1);
			ImportIO.Add(hash, layerSetName_2);
			ImportIO.Add(hash, description_3);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// All three attributes go through AddDeepHash, so referenced layers and strings contribute
		/// their content. Add-ons attached to this id are folded in last.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, MaterialLayers, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, LayerSetName, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			List<IfcId> ids_3 = (addOns != null && addOns.TryGetValue(IfcId, out var idsTemp)) ? idsTemp : null;
			hash.Add(Database.DeepHashExpressSet(ids_3, addOns, true));
			return hash.Inverse;
		}
		public override Boolean DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			Boolean callAsAddOn)
		{
			// Each attribute is compared across the two databases by the database's deep
			// comparison. After that, the add-on sets attached to each side's id must match.
			if (item == null) return false;
			var cs = item as IfcMaterialLayerSet;
			if (cs == null) return false;
			if (!Database.DeepEquals(MaterialLayers, thisAddOns, cs.Database, cs.MaterialLayers, itemAddOns)) return false;
			if (!Database.DeepEquals(LayerSetName, thisAddOns, cs.Database, cs.LayerSetName, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, cs.Database, cs.Description, itemAddOns)) return false;
			List<IfcId> ids_3 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var idsTemp3)) ? idsTemp3 : null;
			List<IfcId> its_3 = (itemAddOns != null && itemAddOns.TryGetValue(cs.IfcId, out var itsTemp3)) ? itsTemp3 : null;
			return Database.DeepEqualsExpressSet(ids_3, thisAddOns, cs.Database, its_3, itemAddOns, true);
		}
	}
}
