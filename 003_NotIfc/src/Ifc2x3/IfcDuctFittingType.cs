/*
 * Represents one IFC2x3 duct fitting type held in an IfcDatabase, adding a PredefinedType enum to
 * the attributes of its supertypes. The public constructor computes a CRC32 content hash over
 * every attribute except GlobalId and OwnerHistory, then registers the finished object in its
 * database. Spawn, TryDuctFittingTypeFromIfcString and AddCopyTo all create instances through that
 * constructor, so each of them also registers the object. ToString writes the entity back as a
 * STEP line in the same field order the parser reads. SameData and SameContent compare stored
 * values directly, while DeepHash and DeepEquals follow references and add-on lists so that
 * entities in different databases can be matched.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3 
{
	public sealed class IfcDuctFittingType : IfcFlowFittingType
	{
		/// <summary>
		/// Part of the content hash, SameContent and the deep comparisons; being readonly, it
		/// cannot drift from the hash computed at construction.
		/// </summary>
		public readonly Entry<IfcDuctFittingTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcDuctFittingType; }
		/// <summary>
		/// The hash is computed from the content attributes only, so two entities that differ just
		/// in GlobalId or OwnerHistory get the same content hash, which matches what SameContent
		/// compares.
		/// </summary>
		public IfcDuctFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10) : 
			this(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the base and private constructors have set every field, including
			// PredefinedType, so the database only ever sees a fully initialised object.
			AddToDatabase();
		}
		/// <summary>
		/// Keeps hash computation apart from registration: it sets fields and hands the precomputed
		/// hash to the base, but does not add the object to any database.
		/// </summary>
		private IfcDuctFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10, uint contentHash) : 
			base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,contentHash) 
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Creates a new entity under the next free id, for example id 42 when MaxIfcId() returns
		/// 41.
		/// </summary>
		public static IfcDuctFittingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10)
		{
			// A GlobalId may appear only once per database, so a duplicate throws before any id is
			// allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDuctFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcDuctFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Attribute i is read from data[i], with index 0 holding GlobalId, which arrives already
		/// parsed. Any index past the end is read as "$": with five items, indices 5 to 9 all take
		/// that path.
		/// </summary>
		public static (bool, IfcBase) TryDuctFittingTypeFromIfcString(IfcDatabase database, IfcId id,  QGuid globalId_1, List<string> data) 
		{
			string symbol; bool ok = true;
			// On a parse failure the error is logged, ok is cleared and a Null entry is
			// substituted, so parsing carries on and every later field is still read.
			symbol = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (false == symbol.TryFromIfcString(out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			symbol = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> name_3; if (false == symbol.TryFromIfcString(out name_3)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			symbol = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> description_4; if (false == symbol.TryFromIfcString(out description_4)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			symbol = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (false == symbol.TryFromIfcString(out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Failed collection fields fall back to the shared empty id collection rather than to
			// null.
			symbol = (5 < data.Count) ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (false == symbol.TryFromIfcString(out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + symbol); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			symbol = (6 < data.Count) ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (false == symbol.TryFromIfcString(out representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + symbol); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			symbol = (7 < data.Count) ? data[7] : "$"; Entry<IfcId> tag_8; if (false == symbol.TryFromIfcString(out tag_8)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			symbol = (8 < data.Count) ? data[8] : "$"; Entry<IfcId> elementType_9; if (false == symbol.TryFromIfcString(out elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + symbol); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The enum fallback uses IfcDuctFittingTypeEnum.NULL with a Null data state.
			symbol = (9 < data.Count) ? data[9] : "$"; Entry<IfcDuctFittingTypeEnum> predefinedType_10; if (false == symbol.TryFromIfcString(out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error,  "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcDuctFittingTypeEnum> from " + symbol); predefinedType_10 = new Entry<IfcDuctFittingTypeEnum>(DataEntry.Null, IfcDuctFittingTypeEnum.NULL); }
			// The object is built and registered even when ok is false, so callers receive a
			// partially null entity alongside the failure flag.
			return (ok,new IfcDuctFittingType(database, id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10));
		}
		public override string ToString() 
		{ 
			// Field order here must stay in step with the indices read in
			// TryDuctFittingTypeFromIfcString. Select-typed fields need Database to render their
			// values.
			return this.IfcId.ToIfcString() + "= IFCDUCTFITTINGTYPE(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + // 0 : GlobalId of supertype IfcRoot
				OwnerHistory.ToIfcString() + "," + // 1 : OwnerHistory of supertype IfcRoot
				Name.SelectToIfcString(Database) + "," + // 2 : Name of supertype IfcRoot
				Description.SelectToIfcString(Database) + "," + // 3 : Description of supertype IfcRoot
				ApplicableOccurrence.SelectToIfcString(Database) + "," + // 4 : ApplicableOccurrence of supertype IfcTypeObject
				HasPropertySets.ToIfcString() + "," + // 5 : HasPropertySets of supertype IfcTypeObject
				RepresentationMaps.ToIfcString() + "," + // 6 : RepresentationMaps of supertype IfcTypeProduct
				Tag.SelectToIfcString(Database) + "," + // 7 : Tag of supertype IfcTypeProduct
				ElementType.SelectToIfcString(Database) + "," + // 8 : ElementType of supertype IfcElementType
				PredefinedType.ToIfcString() + // 9 : PredefinedType of this IfcDuctFittingType
				");";
		}

		/// <summary>
		/// PredefinedType is a plain enum value, not a reference, so this type adds no ids beyond
		/// those of its supertypes.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		///<summary>copy data to other</summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference is translated through map into the target database's ids, while
			// GlobalId is carried over unchanged. The content hash is then recomputed from the
			// translated ids.
			var ifcId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			// An enum needs no remapping and is copied as it stands.
			var predefinedType_10 = PredefinedType;
			// The constructor registers the copy in other, so the result is not kept here.
			new IfcDuctFittingType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		public override bool SameData(IIfcBase item) 
		{
			if (item != null)
			{
				var other = item as IfcDuctFittingType;
				// SameData is SameContent plus the GlobalId and OwnerHistory checks. Because the
				// class is sealed, the cast succeeds only for this exact type.
				return null != other
				&& GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				&& SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) 
		{
			if (item != null)
			{
				var other = item as IfcDuctFittingType;
				return null != other
				&& Name == other.Name
				&& Description == other.Description
				&& ApplicableOccurrence == other.ApplicableOccurrence
				&& HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
				&& RepresentationMaps.ContentEquals(other.RepresentationMaps)
				&& Tag == other.Tag
				&& ElementType == other.ElementType
				&& PredefinedType == other.PredefinedType;
			}
			return false;
		}

		/// <summary>
		/// Covers exactly the attributes SameContent compares, so entities that are equal by
		/// SameContent also share this hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The data-state byte is always added, but the value byte only when Data is Value. An
			// absent or null PredefinedType therefore adds one byte, whatever placeholder it
			// stores.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this entity never acts as an add-on attached to another one.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes referenced content looked up through Database instead of raw ids, so equal
		/// structures stored under different ids in different databases hash alike. GlobalId and
		/// OwnerHistory are left out, as in the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			// The add-on list recorded for this IfcId, or null when addOns is null or has no entry
			// for it, is hashed as a set and folded in last.
			List<IfcId> list; var nested = addOns != null && addOns.TryGetValue(IfcId, out list) ? list : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, nested, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			// Checks run in the same order as DeepHash and stop at the first mismatch.
			var other = item as IfcDuctFittingType;
			if (null == other) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
			// PredefinedType holds no reference, so it is compared directly rather than through
			// the database.
			if (PredefinedType != other.PredefinedType) { return false; }
			List<IfcId> thisList; var thisNested = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisList) ? thisList : null; 
			List<IfcId> itemList; var itemNested = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemList) ? itemList : null; 
			// Finally, the add-on lists of both entities are compared as sets across the two
			// databases, with a missing entry on either side passed as null.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisNested, thisAddOns, other.Database, itemNested, itemAddOns, true);
		}
	}
} // NotIfc.Ifc2x3
