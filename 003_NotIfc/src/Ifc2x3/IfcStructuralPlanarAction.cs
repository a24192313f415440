/*
 * Represents one structural planar action record and carries a projected-or-true-length value on
 * top of the attributes its base class holds. Records enter a database in three ways: Spawn
 * creates a new record under the next free id, TryStructuralPlanarActionFromIfcString builds one
 * from parsed text fields, and AddCopyTo rebuilds one in another database through an id map. Each
 * of these goes through the public constructor. That constructor hashes the content first, chains
 * to the protected constructor, and registers the finished record with AddToDatabase. ToString
 * writes the attributes back as one text line in the same order the parser reads them. The Same*,
 * DeepHash and DeepEquals members compare records either by raw ids or by following their
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
	public class IfcStructuralPlanarAction : IfcStructuralAction
	{

		/// <summary>
		/// The twelfth attribute. It is set only in the protected constructor. It is an enum entry
		/// rather than a reference, so copying leaves it unchanged and it adds nothing to
		/// ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralPlanarAction;
		}
		/// <summary>
		/// The content hash covers attributes 3 to 12 and leaves out GlobalId and OwnerHistory. It
		/// is computed before the base constructor runs, so the base receives it at construction
		/// time. AddToDatabase runs last, after ProjectedOrTrue has been assigned, so the database
		/// only ever receives a fully populated record.
		/// </summary>
		public IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and only stores the extra field. Registration happens in the
		/// public constructor, not here.
		/// </summary>
		protected IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, contentHash)
		{
			this.ProjectedOrTrue = projectedOrTrue_12;
		}
		/// <summary>
		/// Throws if the guid is already present, which keeps guids unique within one database. The
		/// new id is one above the current maximum: if MaxIfcId() returns 41, the record gets id
		/// 42.
		/// </summary>
		public static IfcStructuralPlanarAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcStructuralPlanarAction.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcStructuralPlanarAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12);
		}

		/// <summary>
		/// Field i of data (1 to 11) becomes attribute i+1. data[0] is not read, because the guid
		/// arrives already parsed in globalId_1. A parse failure does not stop the import: it logs
		/// a warning, clears ok and stores a Null entry, and later fields are still parsed.
		/// </summary>
		public static (bool, IfcBase) TryStructuralPlanarActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			var ok = true;
			String s;
			// A short field list is padded with the STEP unset marker "$". For example, with 5
			// fields, indices 5 to 11 all parse as unset attributes instead of throwing an index
			// error.
			s = data.Count <= 1 ? "$" : data[1];
			// The fallback is a Null entry with a Null id, so a malformed reference is treated as
			// absent rather than pointing at some id.
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 2 ? "$" : data[2];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 3 ? "$" : data[3];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 4 ? "$" : data[4];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 5 ? "$" : data[5];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 6 ? "$" : data[6];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 7 ? "$" : data[7];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> appliedLoad_8)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 8 ? "$" : data[8];
			// Enum fallbacks use the enum's NULL member together with DataEntry.Null, matching how
			// ComputeContentHash skips the value byte for non-Value entries.
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from " + s); globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL); }
			s = data.Count <= 9 ? "$" : data[9];
			if(!ImportIO.TryFromIfcString(s, out Entry<bool> destabilizingLoad_10)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s); destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false); }
			s = data.Count <= 10 ? "$" : data[10];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> causedBy_11)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); causedBy_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = data.Count <= 11 ? "$" : data[11];
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcStructuralPlanarAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProjectedOrTrueLengthEnum> from " + s); projectedOrTrue_12 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL); }
			// The record is constructed, and through the public constructor registered, even when
			// ok is false. Callers must check the flag to learn that some attributes were replaced
			// by Null.
			return (ok, new IfcStructuralPlanarAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12));
		}


		/// <summary>
		/// Attributes appear in the order the parser reads them. Name, Description and ObjectType
		/// go through SelectToIfcString with the Database, which is needed to write what those
		/// entries refer to; the other references are written as ids.
		/// </summary>
		public override String ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= " + "IFCSTRUCTURALPLANARACTION" + "(" + global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.ToIfcString(AppliedLoad) + ","
				+ ImportIO.ToIfcString(GlobalOrLocal) + ","
				+ ImportIO.ToIfcString(DestabilizingLoad) + ","
				+ ImportIO.ToIfcString(CausedBy) + ","
				+ ImportIO.ToIfcString(ProjectedOrTrue) + ");" + "";
		}

		/// <summary>
		/// This class adds no reference-valued attribute of its own, so the base list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id-valued attribute, including the record's own id, is translated through map into
		/// the id space of other. GlobalId, GlobalOrLocal, DestabilizingLoad and ProjectedOrTrue
		/// hold no ids and are passed unchanged. The public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId_0 = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			var causedBy_11 = CausedBy.IfcIdCopy(map);
			var copy = new IfcStructuralPlanarAction(other, ifcId_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, causedBy_11, ProjectedOrTrue);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content comparison. Two records with the same
		/// content but different guids therefore match in SameContent but not here.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null) { return false; }
			if(!(item is IfcStructuralPlanarAction)) { return false; }
			var cItem = (IfcStructuralPlanarAction)item;
			if(GlobalId != cItem.GlobalId) { return false; }
			if(OwnerHistory != cItem.OwnerHistory) { return false; }
			return SameContent(cItem);
		}

		/// <summary>
		/// Compares entries directly, so references match only when they hold the same id;
		/// referenced records are not followed. The ClassId check rejects subclasses that report a
		/// different class id.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) { return false; }
			if(!(item is IfcStructuralPlanarAction)) { return false; }
			var cItem = (IfcStructuralPlanarAction)item;
			if(IfcClassId.IfcStructuralPlanarAction != cItem.ClassId()) { return false; }
			if(Name != cItem.Name) { return false; }
			if(Description != cItem.Description) { return false; }
			if(ObjectType != cItem.ObjectType) { return false; }
			if(ObjectPlacement != cItem.ObjectPlacement) { return false; }
			if(Representation != cItem.Representation) { return false; }
			if(AppliedLoad != cItem.AppliedLoad) { return false; }
			if(GlobalOrLocal != cItem.GlobalOrLocal) { return false; }
			if(DestabilizingLoad != cItem.DestabilizingLoad) { return false; }
			if(CausedBy != cItem.CausedBy) { return false; }
			if(ProjectedOrTrue != cItem.ProjectedOrTrue) { return false; }
			return true;
		}

		/// <summary>
		/// Enum entries are hashed as their Data byte, followed by the value byte only when Data is
		/// Value. An unset entry therefore hashes the same whatever placeholder value it holds, and
		/// it still differs from a set one.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if(globalOrLocal_9.Data == DataEntry.Value) { crc.Add((byte)globalOrLocal_9.Value); }
			ImportIO.Add(crc, destabilizingLoad_10);
			ImportIO.Add(crc, causedBy_11);
			crc.Add((byte)projectedOrTrue_12.Data);
			if(projectedOrTrue_12.Data == DataEntry.Value) { crc.Add((byte)projectedOrTrue_12.Value); }
			return crc.Inverse;
		}

		/// <summary>
		/// An empty sequence means this record attaches itself to no other record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Referenced records are hashed through the Database rather than by id. Equivalent
		/// structures stored under different ids in different databases can therefore hash alike.
		/// As in the content hash, GlobalId and OwnerHistory are left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data); if(GlobalOrLocal.Data == DataEntry.Value) { crc.Add((byte)GlobalOrLocal.Value); }
			ImportIO.Add(crc, DestabilizingLoad);
			ImportDeepComparison.AddDeepHash(crc, Database, CausedBy, addOns);
			crc.Add((byte)ProjectedOrTrue.Data); if(ProjectedOrTrue.Data == DataEntry.Value) { crc.Add((byte)ProjectedOrTrue.Value); }
			// The record's add-ons are looked up under its own id. If there is no dictionary or no
			// entry, null is passed on.
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
			// The add-on set is folded in last, so records that differ only in attached add-ons
			// hash differently.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash. References are compared
		/// structurally across the two databases, while the enums and the bool are compared
		/// directly. Each side's add-on dictionary is used to resolve that side's references.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) { return false; }
			if(!(item is IfcStructuralPlanarAction)) { return false; }
			var cItem = (IfcStructuralPlanarAction)item;
			if(IfcClassId.IfcStructuralPlanarAction != cItem.ClassId()) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cItem.Database, cItem.Name, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cItem.Database, cItem.Description, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, cItem.Database, cItem.ObjectType, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, cItem.Database, cItem.ObjectPlacement, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, cItem.Database, cItem.Representation, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, cItem.Database, cItem.AppliedLoad, itemAddOns)) { return false; }
			if(GlobalOrLocal != cItem.GlobalOrLocal) { return false; }
			if(DestabilizingLoad != cItem.DestabilizingLoad) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, CausedBy, thisAddOns, cItem.Database, cItem.CausedBy, itemAddOns)) { return false; }
			if(ProjectedOrTrue != cItem.ProjectedOrTrue) { return false; }
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
			// The other record's add-ons are looked up under its own id in its own dictionary,
			// because the two records may come from different databases.
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out List<IfcId> b) ? b : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, cItem.Database, otherAddOns, itemAddOns, true);
		}
	}
}
