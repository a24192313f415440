/*
 * Holds one structural curve member record in an IfcDatabase, adding a predefined type and an axis
 * reference to the inherited product fields. Records come from parsed attribute strings, from
 * Spawn or from copying, and ToString writes them back in the same attribute order that parsing
 * reads. Equality runs on three levels: SameData adds GlobalId and OwnerHistory to SameContent,
 * and DeepEquals compares referenced objects and add-ons across databases. ComputeContentHash
 * covers the same fields as SameContent, and DeepHash covers the same ones as DeepEquals.
 * SpawnDeepCopyTo uses the content hash to find candidates in the target, then DeepEquals to reuse
 * one before creating a new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	#region IfcStructuralCurveMember_Type
	public class IfcStructuralCurveMember : IfcStructuralMember
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralCurveMember; }

		/// <summary>
		/// Enum attribute, so it is never remapped when copying and is hashed as a single byte.
		/// </summary>
		public readonly Entry<IfcStructuralCurveMemberTypeEnum> PredefinedType;
		/// <summary>
		/// Reference to another record, so it is remapped on copy and reported by ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcId> Axis;

		// Constructor called upon creation of a fresh object (in other words: the object doesn't exist in the database yet).
		public IfcStructuralCurveMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, axis_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, axis_9))
		{
			// Only this public constructor registers the object. The protected one leaves it
			// unregistered, which lets SpawnDeepCopyTo build a probe with a null database and add
			// the real copy explicitly.
			AddToDatabase();
		}

		// Constructor to initialize a database object from database storage types.
		protected IfcStructuralCurveMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			this.PredefinedType = predefinedType_8;
			this.Axis = axis_9;
		}

		#region IfcStructuralCurveMember_Spawn
		// Call this method to create and add a new object to the database.
		public static IfcStructuralCurveMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9)
		{
			// A duplicate GUID throws before any id is allocated. The new id is one past the
			// current maximum, for example 41 gives 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcStructuralCurveMember.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcStructuralCurveMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, axis_9);
		}
		#endregion IfcStructuralCurveMember_Spawn

		#region IfcStructuralCurveMember_ActivationMethods
		/// <summary>
		/// Index 0 of data is not read here because the GUID arrives already parsed, and attributes
		/// start at index 1. The returned flag is false if any attribute failed to parse, but the
		/// object is built and returned either way.
		/// </summary>
		public static (bool, IfcBase) TryStructuralCurveMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string t;
			// A missing trailing attribute reads as "$", the STEP unset marker. A list of 7
			// entries therefore leaves PredefinedType and Axis null instead of throwing.
			t = (1 < data.Count) ? data[1] : "$";
			// On a parse failure the error is logged, ok is cleared and a null entry is
			// substituted, so later attributes are still parsed.
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			t = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralCurveMemberTypeEnum> from " + t); predefinedType_8 = new Entry<IfcStructuralCurveMemberTypeEnum>(DataEntry.Null, IfcStructuralCurveMemberTypeEnum.NULL); }
			t = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> axis_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); axis_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Goes through the public constructor, so the parsed object is added to the database
			// even when ok is false.
			return (ok, new IfcStructuralCurveMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, axis_9));
		}
		#endregion IfcStructuralCurveMember_ActivationMethods

		public override string ToString()
		{
			// The attribute order must match the indices read by
			// TryStructuralCurveMemberFromIfcString. Name, Description and ObjectType are written
			// through the select writer with the database, while the other references are written
			// directly.
			string s = ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALCURVEMEMBER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(Axis)

				+ ");";
			return s;
		}

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Keeps IfcId, GlobalId and all other fields, and swaps only placement and
			// representation. A null id becomes a Null entry rather than a Value holding a null
			// id.
			return new IfcStructuralCurveMember(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType
 , new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId)
 , new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId)
 , PredefinedType, Axis);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Objects with multiple inheritance might return duplicate ids, but that's ok.
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			// Axis is yielded only when it holds a value whose id is not null. PredefinedType
			// holds no reference and is never yielded.
			if (Axis.Data == DataEntry.Value && !Axis.Value.IsNull) { yield return Axis.Value; }
		}

		#region IfcStructuralCurveMember_AddCopyTo
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-bearing field is translated through map. GlobalId and PredefinedType carry
			// over unchanged, and the public constructor registers the copy in other with a
			// freshly computed hash.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> @ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> @name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> @description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> @objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> @objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> @representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> @axis_9 = Axis.IfcIdCopy(map);
			new IfcStructuralCurveMember(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, PredefinedType, axis_9);
		}
		#endregion IfcStructuralCurveMember_AddCopyTo

		#region IfcStructuralCurveMember_SpawnDeepCopyTo
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A source record already in map has been copied or matched before. Returning here
			// keeps shared and cyclic references from being copied twice or recursing forever.
			if (map.ContainsKey(IfcId)) { return; }
			// Referenced records are spawned first, so their target ids exist before this record's
			// hash and probe are built.
			Entry<IfcId> @ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> @axis_9 = Axis.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If the target already has this GUID, a new one is generated rather than clashing.
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, PredefinedType, axis_9);
			// The probe has no database and a Null id and is never registered. It only carries the
			// fields and hash that ExistingIfcId uses to return candidate ids, which may be null.
			IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcStructuralCurveMember(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, PredefinedType, axis_9, contentHash));
			if (existingIds != null)
			{
				// Sorting by id makes the choice deterministic: among several deep-equal
				// candidates, the lowest id is reused.
				foreach (IfcId existingId in existingIds.OrderBy(x => x.Id))
				{
					IfcStructuralCurveMember candidate = (IfcStructuralCurveMember)target.GetObject(existingId);
					if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
					{
						map.Add(IfcId, existingId);
						return;
					}
				}
			}
			// Uses the protected constructor with the hash computed above, so the record is not
			// registered until the next line.
			IfcStructuralCurveMember copy = new IfcStructuralCurveMember(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, PredefinedType, axis_9, contentHash);
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so an add-on that refers back to
			// this record resolves to the copy.
			map.Add(IfcId, copy.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsForThisId) && addOnsForThisId != null)
			{
				// Add-on ids that no longer resolve to an object are skipped.
				foreach (IfcBase addOn in addOnsForThisId.Select(addOnId => Database.GetObject(addOnId)).Where(x => x != null))
				{
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
		#endregion IfcStructuralCurveMember_SpawnDeepCopyTo

		#region IfcStructuralCurveMember_SpawnAddOnTo
		/// <summary>
		/// Does nothing, in line with AddOnTo returning no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		#endregion IfcStructuralCurveMember_SpawnAddOnTo

		#region IfcStructuralCurveMember_SameData
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcStructuralCurveMember _item)
			{
				// GlobalId and OwnerHistory are compared only here, and SameContent leaves them
				// out.
				if (GlobalId != _item.GlobalId) { return false; }
				if (OwnerHistory != _item.OwnerHistory) { return false; }
				return SameContent(item);
			}
			return false;
		}
		#endregion IfcStructuralCurveMember_SameData

		#region IfcStructuralCurveMember_SameContent
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcStructuralCurveMember _item)
			{
				// Rejects subclasses whose ClassId differs, even though the type test above
				// accepted them.
				if (IfcClassId.IfcStructuralCurveMember != _item.ClassId()) { return false; }
				if (Name != _item.Name) { return false; }
				if (Description != _item.Description) { return false; }
				if (ObjectType != _item.ObjectType) { return false; }
				if (ObjectPlacement != _item.ObjectPlacement) { return false; }
				if (Representation != _item.Representation) { return false; }
				if (PredefinedType != _item.PredefinedType) { return false; }
				if (Axis != _item.Axis) { return false; }
				return true;
			}
			return false;
		}
		#endregion IfcStructuralCurveMember_SameContent

		#region IfcStructuralCurveMember_ComputeHash
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, matching SameContent, so records that SameContent
		/// treats as equal get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> @name_3, Entry<IfcId> @description_4, Entry<IfcId> @objectType_5, Entry<IfcId> @objectPlacement_6, Entry<IfcId> @representation_7, Entry<IfcStructuralCurveMemberTypeEnum> @predefinedType_8, Entry<IfcId> @axis_9)
		{
			// For fast comparison of objects, we compute a hash of the content.
			Crc32 h = new Crc32();
			ImportIO.Add(h, name_3);
			ImportIO.Add(h, description_4);
			ImportIO.Add(h, objectType_5);
			ImportIO.Add(h, objectPlacement_6);
			ImportIO.Add(h, representation_7);
			// The presence byte goes in first and the value only when set, so a null entry and a
			// set entry hash differently.
			h.Add((byte)predefinedType_8.Data);
			if (predefinedType_8.Data == DataEntry.Value) { h.Add((byte)predefinedType_8.Value); }
			ImportIO.Add(h, axis_9);
			return h.Inverse;
		}
		#endregion IfcStructuralCurveMember_ComputeHash

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		#region IfcStructuralCurveMember_DeepHash
		/// <summary>
		/// Hashes referenced records through AddDeepHash instead of by raw id. Equal structures in
		/// databases with different ids can therefore hash alike, and the add-ons of this record
		/// are folded in at the end.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 h = new Crc32();
			ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, Representation, addOns);
			h.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { h.Add((byte)PredefinedType.Value); }
			ImportDeepComparison.AddDeepHash(h, Database, Axis, addOns);
			List<IfcId> addOnsForThisId = null;
			// With no add-on map, or no entry for this id, the list stays null and is passed on as
			// null.
			addOns?.TryGetValue(IfcId, out addOnsForThisId);
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsForThisId, addOns, true));
			return h.Inverse;
		}
		#endregion IfcStructuralCurveMember_DeepHash

		#region IfcStructuralCurveMember_DeepEquals
		/// <summary>
		/// Checks the same fields in the same order as DeepHash, so deep-equal records also share a
		/// deep hash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveMember _item)) { return false; }
			// We're not including the id in the hash, but calling this function means we expect them to match.
			if (IfcClassId.IfcStructuralCurveMember != _item.ClassId()) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _item.Database, _item.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _item.Database, _item.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, _item.Database, _item.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, _item.Database, _item.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, _item.Database, _item.Representation, itemAddOns)) { return false; }
			// Compared directly because an enum has no referenced record to follow.
			if (PredefinedType != _item.PredefinedType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Axis, thisAddOns, _item.Database, _item.Axis, itemAddOns)) { return false; }
			List<IfcId> addOnsForThisId = null;
			thisAddOns?.TryGetValue(IfcId, out addOnsForThisId);
			List<IfcId> itemaddOnsForItemId = null;
			itemAddOns?.TryGetValue(_item.IfcId, out itemaddOnsForItemId);
			// Passes null lists when either side has no add-on entry.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsForThisId, thisAddOns, _item.Database, itemaddOnsForItemId, itemAddOns, true);
		}
		#endregion IfcStructuralCurveMember_DeepEquals
	}
	#endregion IfcStructuralCurveMember_Type
}
