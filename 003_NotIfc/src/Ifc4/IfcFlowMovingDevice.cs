using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using IIfcBase = NotIfc.IIfcBase;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Not sealed, but SameContent and DeepEquals require the exact ClassId, so subclass instances
	/// never compare equal to this class.
	/// </summary>
	public class IfcFlowMovingDevice : IfcDistributionFlowElement
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcFlowMovingDevice; }

		/// <summary>
		/// File constructor. The content hash leaves out GlobalId and OwnerHistory, and the object
		/// registers itself in database.
		/// </summary>
		public IfcFlowMovingDevice(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8
			) : this(database, id, globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			tag_8,
			ComputeContentHash(name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			tag_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. It is used for the lookup
		/// probe and for explicit adds.
		/// </summary>
		protected IfcFlowMovingDevice(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }

		public static IfcFlowMovingDevice Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8)
		{ 
			// GetIfcIdForGuid returns a nullable id, and a value means the guid is already taken
			// in this database.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFlowMovingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum.
			return new IfcFlowMovingDevice(db, new IfcId(db.MaxIfcId()+1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8);
		}

		public static (bool, IfcBase) TryFlowMovingDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Cleared by any failed field. Parsing still finishes, and the object is built either
			// way.
			bool ok = true;
			string str;
			// Index 0 is the GlobalId, which arrives already parsed. A missing trailing field
			// counts as "$", unset.
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				// Failures are logged as warnings, and the field falls back to an unset Null
				// entry.
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// Built and registered even when ok is false.
			return (ok, new IfcFlowMovingDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		public override string ToString()
		{
			// The attribute order must match the indices parsed above. ObjectPlacement and
			// Representation are written directly, and the rest are resolved through Database.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCFLOWMOVINGDEVICE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) +
				");";
		}

		/// <summary>
		/// Keeps IfcId and GlobalId and swaps only placement and representation. A null id becomes
		/// an unset entry, and any other id a set one.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcFlowMovingDevice(Database, IfcId,
				GlobalId,
				OwnerHistory,
				Name,
				Description,
				ObjectType,
				new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
					Tag);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This class adds no referencing attributes of its own.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id must be mapped before the references, so recursive objects map correctly.
			var ifcId_A = IfcId.IfcIdCopy(map);
			var ownerHistory_B = OwnerHistory.IfcIdCopy(map);
			var name_C = Name.IfcIdCopy(map);
			var description_D = Description.IfcIdCopy(map);
			var objectType_E = ObjectType.IfcIdCopy(map);
			var objectPlacement_F = ObjectPlacement.IfcIdCopy(map);
			var representation_G = Representation.IfcIdCopy(map);
			var tag_H = Tag.IfcIdCopy(map);
			// The constructor registers the copy in other, under the original GlobalId.
			var newObject = new IfcFlowMovingDevice(other, ifcId_A,
				GlobalId,
				ownerHistory_B,
				name_C,
				description_D,
				objectType_E,
				objectPlacement_F,
				representation_G,
				tag_H);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
	Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already mapped objects are skipped, which also ends recursion on cycles.
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The GlobalId is kept unless target already uses it.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3,
					description_4,
					objectType_5,
					objectPlacement_6,
					representation_7,
					tag_8);
				// Unregistered probe with a null database, used only for the content lookup.
				var sameAtTarget = target.ExistingIfcId(new IfcFlowMovingDevice(null, IfcId.Null,
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					objectType_5,
					objectPlacement_6,
					representation_7,
					tag_8,
					contentHash
					));
				IfcFlowMovingDevice newObject;
				// The lowest id among deep-equal candidates is reused.
				if (sameAtTarget != null) foreach (IfcId target_id in sameAtTarget.OrderBy(x => x.Id))
					{
						var candidate = (IfcFlowMovingDevice)target.GetObject(target_id);
						if (!DeepEquals(thisAddOns, candidate, targetAddOns, false)) continue;
						map.Add(IfcId, target_id);
						return;
					}
				newObject = new IfcFlowMovingDevice(target, new IfcId(target.MaxIfcId() + 1),
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					objectType_5,
					objectPlacement_6,
					representation_7,
					tag_8,
					contentHash);
				newObject.AddToDatabase();
				// Mapped before add-ons are spawned, so those add-ons resolve to the new id.
				map.Add(IfcId, newObject.IfcId);
				if(thisAddOns.TryGetValue(IfcId, out var ids))
				if (ids != null)
				foreach (IfcBase addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
			}
		}

		/// <summary>
		/// Empty because AddOnTo yields nothing, so this object is never an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
	Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
            if (!(item is IfcFlowMovingDevice)) return false;
            var o = (IfcFlowMovingDevice)item;
			if (GlobalId != o.GlobalId) return false;
			if (OwnerHistory != o.OwnerHistory) return false;
                        return SameContent(o);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcFlowMovingDevice)) return false;
            var o = (IfcFlowMovingDevice)item;
            // Rejects subclasses, which pass the type check above.
            if(o.ClassId() != IfcClassId.IfcFlowMovingDevice) return false;
			if (Name != o.Name) return false;
			if (Description != o.Description) return false;
			if (ObjectType != o.ObjectType) return false;
			if (ObjectPlacement != o.ObjectPlacement) return false;
			if (Representation != o.Representation) return false;
			if (Tag != o.Tag) return false;
			return true;
		}

		/// <summary>
		/// Covers the same fields as SameContent, in the same order, so equal content gives the
		/// same hash.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8
			)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
			}

		/// <summary>
		/// Follows references into their content and includes this object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			List<IfcId> op_IHasAssociations = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var _for_IHasAssociations)) op_IHasAssociations = _for_IHasAssociations;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, op_IHasAssociations, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcFlowMovingDevice)) return false;
			IfcFlowMovingDevice o = (IfcFlowMovingDevice)item;
			// The same exact-class rule as in SameContent.
			if (IfcClassId.IfcFlowMovingDevice != o.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
			List<IfcId> oo_IHasAssociations = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _forthis_IHasAssociations)) oo_IHasAssociations = _forthis_IHasAssociations;
			List<IfcId> op_IHasAssociations = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var _foritem_IHasAssociations)) op_IHasAssociations = _foritem_IHasAssociations;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, oo_IHasAssociations, thisAddOns, o.Database, op_IHasAssociations, itemAddOns, true);
		}

	}
}
