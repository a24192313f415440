/*
 * Holds one vibration isolator occurrence in an IfcDatabase, with the same lifecycle as the damper
 * type: parse from attribute strings, write one entity line, copy with id remapping, and compare
 * through content hashes or deep traversal. The public constructor hashes every attribute except
 * GlobalId and OwnerHistory, hands the hash to the base through the private constructor, and then
 * calls AddToDatabase. Spawn assigns the next id above the maximum and throws when the GUID is
 * already in use. All references here are single ids, so no collection handling is involved.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcVibrationIsolator : IfcElementComponent
	{
		/// <summary>
		/// The only attribute beyond those inherited from the base.
		/// </summary>
		public readonly Entry<IfcVibrationIsolatorTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcVibrationIsolator;
        /// <summary>
        /// ComputeContentHash runs before any constructor body. AddToDatabase runs last, after
        /// PredefinedType has been set.
        /// </summary>
        public IfcVibrationIsolator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not register the entity; registration belongs to the public constructor.
		/// </summary>
		private IfcVibrationIsolator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		public static IfcVibrationIsolator Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9)
		{
			// A GUID that already maps to an id aborts creation with a plain Exception.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcVibrationIsolator.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// For example, a database whose highest id is 99 gives the new isolator id 100.
			return new IfcVibrationIsolator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// data index 0 is the GlobalId, passed in as globalId_1, so indexes 1 through 8 are parsed
		/// here. The entity is built and registered whatever allOk turns out to be.
		/// </summary>
		public static (bool, IfcBase) TryVibrationIsolatorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool allOk=true; string item;
			// Each missing trailing item is read as "$". For example, a list of six items makes
			// indexes 6 through 8 all "$".
			item = (1 < data.Count ? data[1] : "$");
			// A parse failure logs an error with the id and raw text, clears allOk, and
			// substitutes a Null entry.
			if (!item.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (2 < data.Count ? data[2] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> name_3)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (3 < data.Count ? data[3] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> description_4)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (4 < data.Count ? data[4] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> objectType_5)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (5 < data.Count ? data[5] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (6 < data.Count ? data[6] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> representation_7)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (7 < data.Count ? data[7] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> tag_8)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (8 < data.Count ? data[8] : "$");
			// An unparsable enum becomes a Null entry holding the NULL member.
			if (!item.TryFromIfcString(out Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum> from " + item); predefinedType_9 = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL); }
			// Uses the public constructor, so the entity is hashed and added even after errors.
			return (allOk, new IfcVibrationIsolator(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// The output order matches the parser: GlobalId, then indexes 1 to 8. Name, Description,
		/// ObjectType and Tag go through SelectToIfcString with the database, while OwnerHistory,
		/// ObjectPlacement, Representation and PredefinedType use their own ToIfcString.
		/// </summary>
		public override string ToString() { return (IfcId.ToIfcString() + "= IFCVIBRATIONISOLATOR(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + PredefinedType.ToIfcString() + ");"); }
		/// <summary>
		/// The enum attribute holds no id, so the base's references are the complete set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// This entity's id and all seven id attributes are translated through map. GlobalId and
		/// PredefinedType are reused as they are, and the public constructor adds the copy to
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_copy = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map), name_3_copy = Name.IfcIdCopy(map), description_4_copy = Description.IfcIdCopy(map), objectType_5_copy = ObjectType.IfcIdCopy(map), objectPlacement_6_copy = ObjectPlacement.IfcIdCopy(map), representation_7_copy = Representation.IfcIdCopy(map), tag_8_copy = Tag.IfcIdCopy(map);
			new IfcVibrationIsolator(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
		}
		/// <summary>
		/// Null or another type yields false. Otherwise GlobalId and OwnerHistory are checked
		/// together with the content.
		/// </summary>
		public override bool SameData(IIfcBase item) { return ((item != null) ? item as IfcVibrationIsolator : null) is IfcVibrationIsolator entity && GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory && SameContent(entity); }
		/// <summary>
		/// Every attribute is a single entry compared with ==. The list must match
		/// ComputeContentHash, so that equal content implies an equal hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) { return ((item != null) ? item as IfcVibrationIsolator : null) is IfcVibrationIsolator entity && Name == entity.Name && Description == entity.Description && ObjectType == entity.ObjectType && ObjectPlacement == entity.ObjectPlacement && Representation == entity.Representation && Tag == entity.Tag && PredefinedType == entity.PredefinedType; }
        /// <summary>
        /// GlobalId and OwnerHistory are excluded, just as SameContent excludes them.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9)
        {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The flag byte is always added, and the enum byte only when Data is Value, which
			// keeps a Null entry distinct from any value.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }
			return crc.Inverse;
		}
		/// <summary>
		/// Returns nothing, so this entity is never an add-on of another.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes the referenced entities through the database in content-hash order, then mixes in
		/// the hash of this entity's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			List<IfcId> addList; // there are potentially add-ons
			// A null map or a missing key leaves addList null, and that null is passed on as it
			// is.
			addList = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addList, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks attributes in order across two databases and stops at the first mismatch. The
		/// enum is compared directly, and the add-on sets are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcVibrationIsolator entity)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)entity.Database, entity.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)entity.Database, entity.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)entity.Database, entity.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)entity.Database, entity.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)entity.Database, entity.Representation, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)entity.Database, entity.Tag, itemAddOns)) { return false; }
			if (PredefinedType != entity.PredefinedType) { return false; }
			List<IfcId> thisAddList; // there are potentially add-ons
			// Each side uses its own map and its own id, because the ids need not match across
			// databases.
			thisAddList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
			List<IfcId> itemAddList; // there are potentially add-ons
			itemAddList = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var i) ? i : null;
			// Reached only when all attributes match, so the add-on sets decide the result.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddList, thisAddOns, entity.Database, itemAddList, itemAddOns, true);
		}
	}
}
