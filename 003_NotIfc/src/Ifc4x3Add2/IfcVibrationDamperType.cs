/*
 * Holds one vibration damper type record in an IfcDatabase and supports parsing it from attribute
 * strings, writing it back as one entity line, copying it into another database, and comparing it
 * both shallowly and deeply. The public constructor computes a CRC32 content hash over every
 * attribute except GlobalId and OwnerHistory, passes it through the private constructor to the
 * base, and then calls AddToDatabase. Spawn picks the next id above the database maximum and
 * throws on a GUID that is already present. The parser substitutes null entries for attributes it
 * cannot read and reports failure through a flag. Deep hashing and deep equality walk the
 * attributes in the same order and then fold in any add-on entities keyed by this entity's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcVibrationDamperType : IfcElementComponentType
	{
		/// <summary>
		/// The only attribute this class adds to the base; all the others are inherited.
		/// </summary>
		public readonly Entry<IfcVibrationDamperTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcVibrationDamperType;
        /// <summary>
        /// The hash is computed before either constructor body runs. AddToDatabase runs only after
        /// the chained constructor has assigned PredefinedType, so the entity is fully built before
        /// it is registered.
        /// </summary>
        public IfcVibrationDamperType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationDamperTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{ AddToDatabase(); }
		/// <summary>
		/// Takes a precomputed hash and does not register the entity itself; only the public
		/// constructor calls AddToDatabase.
		/// </summary>
		private IfcVibrationDamperType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationDamperTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		public static IfcVibrationDamperType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationDamperTypeEnum> predefinedType_10)
		{
			// A non-null id for the GUID means the GUID is already taken. In that case no entity
			// is created and a plain Exception carrying the GUID text is thrown.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcVibrationDamperType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one above the current maximum. For example, a maximum of 41 gives id
			// 42. The public constructor then hashes and registers the entity.
			return new IfcVibrationDamperType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Index 0 of data is the GlobalId, which arrives already parsed as globalId_1, so only
		/// indexes 1 through 9 are read here. The entity is constructed and registered even when
		/// allOk comes back false.
		/// </summary>
		public static (bool, IfcBase) TryVibrationDamperTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool allOk=true; string item;
			// When the list is short, each missing trailing item is read as the literal "$". For
			// example, a list of five items makes indexes 5 through 9 all "$".
			item = (1 < data.Count ? data[1] : "$");
			// On failure the error is logged with the entity id and the raw text, and a Null entry
			// takes the attribute's place so construction can still go ahead.
			if (!item.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (2 < data.Count ? data[2] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> name_3)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (3 < data.Count ? data[3] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> description_4)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (4 < data.Count ? data[4] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (5 < data.Count ? data[5] : "$");
			// A failed collection falls back to the shared empty id collection rather than to a
			// null reference.
			if (!item.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			item = (6 < data.Count ? data[6] : "$");
			if (!item.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			item = (7 < data.Count ? data[7] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> tag_8)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (8 < data.Count ? data[8] : "$");
			if (!item.TryFromIfcString(out Entry<IfcId> elementType_9)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (9 < data.Count ? data[9] : "$");
			// A failed enum falls back to its NULL member under a Null entry.
			if (!item.TryFromIfcString(out Entry<IfcVibrationDamperTypeEnum> predefinedType_10)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcVibrationDamperType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum> from " + item); predefinedType_10 = new Entry<IfcVibrationDamperTypeEnum>(DataEntry.Null, IfcVibrationDamperTypeEnum.NULL); }
			// This goes through the public constructor, so a partly failed parse still yields a
			// hashed entity that has been added to the database.
			return (allOk, new IfcVibrationDamperType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes are written in the same order the parser reads them: GlobalId first, then
		/// indexes 1 to 9. Name, Description, ApplicableOccurrence, Tag and ElementType are
		/// rendered through SelectToIfcString with the database, while the others use their own
		/// ToIfcString.
		/// </summary>
		public override string ToString() { return (IfcId.ToIfcString() + "= IFCVIBRATIONDAMPERTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");"); }
		/// <summary>
		/// PredefinedType is an enum rather than an id, so this class adds no references beyond the
		/// base's.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Every id reference, including this entity's own id, is translated through map. GlobalId
		/// and PredefinedType are carried over unchanged. The public constructor adds the new
		/// entity to other, which is why the object it returns is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_copy = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map), name_3_copy = Name.IfcIdCopy(map), description_4_copy = Description.IfcIdCopy(map), applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map), representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8_copy = Tag.IfcIdCopy(map), elementType_9_copy = ElementType.IfcIdCopy(map);
			new IfcVibrationDamperType(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType);
		}
		/// <summary>
		/// A null or differently typed item makes the pattern fail, so the result is false.
		/// Otherwise GlobalId and OwnerHistory are checked on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) { return ((item != null) ? item as IfcVibrationDamperType : null) is IfcVibrationDamperType entity && GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory && SameContent(entity); }
		/// <summary>
		/// The attribute set and the comparison calls must stay in step with ComputeContentHash, so
		/// that equal content gives an equal hash. Here HasPropertySets uses the set-style
		/// comparison and RepresentationMaps the plain one.
		/// </summary>
		public override bool SameContent(IIfcBase item) { return ((item != null) ? item as IfcVibrationDamperType : null) is IfcVibrationDamperType entity && Name == entity.Name && Description == entity.Description && ApplicableOccurrence == entity.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(entity.HasPropertySets) && RepresentationMaps.ContentEquals(entity.RepresentationMaps) && Tag == entity.Tag && ElementType == entity.ElementType && PredefinedType == entity.PredefinedType; }
        /// <summary>
        /// GlobalId and OwnerHistory are left out, matching SameContent, so two entities that
        /// differ only in those still share a content hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationDamperTypeEnum> predefinedType_10)
        {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The presence flag is always hashed. The enum byte is added only when Data is Value,
			// so a Null entry and a value entry never feed identical bytes.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this entity is never treated as an add-on of another.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Follows references through the database and uses the same attribute order as
		/// ComputeContentHash. The add-on contribution is then mixed in at the end.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			List<IfcId> addList; // there are potentially add-ons
			// addOns may be null. In that case, or when this id has no entry, a null list is
			// passed on.
			addList = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
			// The whole add-on set is reduced to one hash value before it is mixed into this
			// entity's hash.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addList, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares against an entity that may live in a different database, with each side using
		/// its own add-on map. The checks stop at the first attribute that differs.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcVibrationDamperType entity)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)entity.Database, entity.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)entity.Database, entity.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)entity.Database, entity.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, entity.Database, entity.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)entity.Database, entity.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)entity.Database, entity.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)entity.Database, entity.ElementType, itemAddOns)) { return false; }
			// The enum is compared directly because it holds no references to follow.
			if (PredefinedType != entity.PredefinedType) { return false; }
			List<IfcId> thisAddList; // there are potentially add-ons
			// Each side looks up its add-ons in its own map under its own id, since the two ids
			// may differ across databases.
			thisAddList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
			List<IfcId> itemAddList; // there are potentially add-ons
			itemAddList = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var i) ? i : null;
			// Once all attributes match, the result depends only on whether the two add-on sets
			// are deeply equal.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddList, thisAddOns, entity.Database, itemAddList, itemAddOns, true);
		}
	}
}
