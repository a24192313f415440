/*
 * Represents one distribution-element-type record in an IfcDatabase, created directly, through
 * Spawn or from imported attribute strings, and registered in the database on public construction.
 * Its content is seven attributes, Name through ElementType, including two id collections.
 * HasPropertySets goes through set-style helpers (AddExpressSet, ContentEqualsExpressSet,
 * AddDeepHashExpressSet, DeepEqualsExpressSet), while RepresentationMaps uses the plain ones.
 * GlobalId and OwnerHistory are left out of the content and checked only by SameData. DeepHash and
 * DeepEquals compare by following references through the database and fold in the caller's add-on
 * lists for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;
using static Obtevia.Messages;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcDistributionElementType : IfcElementType
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionElementType; }

		/// <summary>
		/// Hashes the seven content attributes first and then calls AddToDatabase, so every
		/// instance from this constructor is registered in database. That includes instances from
		/// Spawn, import and AddCopyTo.
		/// </summary>
		public IfcDistributionElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Accepts a precomputed hash and skips AddToDatabase, leaving registration to the caller.
		/// </summary>
		protected IfcDistributionElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}

		/// <summary>
		/// Throws if the guid is already mapped, keeping guids unique in the database. The id is
		/// the current maximum plus one: with 41 as maximum the new type gets 42.
		/// </summary>
		public static IfcDistributionElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDistributionElementType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcDistributionElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
		}

		/// <summary>
		/// Attribute strings are read by position from data[1] (OwnerHistory) to data[8]
		/// (ElementType); index 0 is skipped because GlobalId is already parsed. Positions past the
		/// end of data read as "$". Each failed parse logs an error, sets the returned flag to
		/// false and substitutes a null entry. The object is constructed and registered whether or
		/// not parsing succeeded.
		/// </summary>
		public static (bool, IfcBase) TryDistributionElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var correct = true;
			var str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute OwnerHistory:Entry<IfcId>:$"
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Name:Entry<IfcId>:$"
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Description:Entry<IfcId>:$"
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute ApplicableOccurrence:Entry<IfcId>:$"
			str = 5 < data.Count ? data[5] : "$";
			// For the two collection attributes, a failed parse falls back to an entry marked Null
			// that holds the shared empty id collection rather than a null reference.
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // "Attribute HasPropertySets:Entry<ReadOnlyCollection<IfcId>>:$"
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // "Attribute RepresentationMaps:Entry<ReadOnlyCollection<IfcId>>:$"
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Tag:Entry<IfcId>:$"
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute ElementType:Entry<IfcId>:$"
			return (correct, new IfcDistributionElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
		}

		/// <summary>
		/// The two collections are written with plain ToIfcString, and the select-typed attributes
		/// through SelectToIfcString with the database. Argument order matches the parser, so a
		/// written line can be read back position for position.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONELEMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this type's id and every reference, including both collections, through map
		/// into other's id space. The guid stays the same, and the public constructor adds the copy
		/// to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory = OwnerHistory.IfcIdCopy(map);
			var name_2 = Name.IfcIdCopy(map);
			var description_3 = Description.IfcIdCopy(map);
			var applicableOccurrence_4 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_5 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_6 = RepresentationMaps.IfcIdCopy(map);
			var tag_7 = Tag.IfcIdCopy(map);
			var elementType_8 = ElementType.IfcIdCopy(map);
			new IfcDistributionElementType(other, id, GlobalId, ownerHistory, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8);
		}

		/// <summary>
		/// Compares identity (GlobalId and OwnerHistory) first and then defers to SameContent for
		/// the remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			if (item is not IfcDistributionElementType i) { return false; }
			if (GlobalId != i.GlobalId) { return false; }
			if (OwnerHistory != i.OwnerHistory) { return false; }
			return SameContent(i);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			if (item is not IfcDistributionElementType i) { return false; }
			// Rejects derived types that the pattern above lets through whose ClassId is not
			// exactly IfcDistributionElementType.
			if (IfcClassId.IfcDistributionElementType != i.ClassId()) { return false; }
			if (Name != i.Name) { return false; }
			if (Description != i.Description) { return false; }
			if (ApplicableOccurrence != i.ApplicableOccurrence) { return false; }
			// HasPropertySets and RepresentationMaps use different comparisons. Each collection
			// must be compared here the same way it is treated in ComputeContentHash, DeepHash and
			// DeepEquals, or objects judged equal could hash differently.
			if (!HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets)) { return false; }
			if (!RepresentationMaps.ContentEquals(i.RepresentationMaps)) { return false; }
			if (Tag != i.Tag) { return false; }
			if (ElementType != i.ElementType) { return false; }
			return true;
		}

		/// <summary>
		/// Builds a CRC32 over the seven content attributes in declaration order and returns its
		/// Inverse. GlobalId and OwnerHistory are excluded, matching SameContent, and changing the
		/// order would change every hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			return hash.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this type is not registered as an add-on of any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what each attribute refers to through the database rather than the raw ids, with
		/// HasPropertySets hashed as a set. The add-on ids recorded for this type are then hashed
		/// as a set and appended; if addOns is null or has no entry for the id, none are used.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			IList<IfcId> ie = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ie, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Follows DeepHash's attribute order and set handling, comparing this database's
		/// references with those of the other object's database. Each side's add-on list is fetched
		/// by its own id, null when absent, and compared as a set at the end.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is not IfcDistributionElementType data) { return false; }
			if (IfcClassId.IfcDistributionElementType != data.ClassId()) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, data.Database, data.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, data.Database, data.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, data.Database, data.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, data.Database, data.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, data.Database, data.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, data.Database, data.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, data.Database, data.ElementType, itemAddOns)) { return false; }
			IList<IfcId> ieThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lThis)) ? lThis : null;
			IList<IfcId> ieItem = (itemAddOns != null && itemAddOns.TryGetValue(data.IfcId, out var lItem)) ? lItem : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ieThis, thisAddOns, data.Database, ieItem, itemAddOns, true);
		}
	}
}
