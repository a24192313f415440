// ReSharper disable RedundantNameQualifier
// ReSharper disable BuiltInTypeReferenceStyle
// ReSharper disable PartialMethodWithSinglePart

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// This entity differentiates between the  characteristics of air terminals as related to their type. A type generally carries information that is common to all elements of a certain type (i.e. all of the same name).
	/// <remarks>
	/// Definition from IFC4.3: This entity differentiates between the  characteristics of air terminals as related to their type. A type generally carries information that is common to all elements of a certain type (i.e. all of the same name).
	/// </remarks>
	/// </summary>
	public sealed class IfcAirTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Returns the fixed class tag for this entity, which callers can use to tell entity kinds
		/// apart without a type test.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcAirTerminalType;
		}

		/// <summary>
		/// The only field this class adds to the inherited type attributes. It is an enumeration
		/// value wrapped in an Entry, so it holds no entity id and needs no remapping when copied.
		/// </summary>
		public readonly Entry<IfcAirTerminalTypeEnum> PredefinedType;

		/// <summary>
		/// Public constructor used by Spawn, by TryAirTerminalTypeFromIfcString and by AddCopyTo.
		/// It computes the content hash from every attribute except GlobalId and OwnerHistory, then
		/// registers the new object in the database.
		/// </summary>
		public IfcAirTerminalType
		(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10
		) :
		this
		(
			database, id,
			globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
		)
		{
			// Registration happens here and not in the private constructor, so it runs only after
			// all fields, including PredefinedType, have been assigned.
			AddToDatabase();
		}

		/// <summary>
		/// Private constructor that receives a precomputed hash and only stores fields. It does not
		/// register the object, so any new caller must go through the public constructor to get it
		/// added.
		/// </summary>
		private IfcAirTerminalType
		(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10, uint contentHash
		) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			// Assigned after the base constructor returns, because the base takes the inherited
			// attributes and the hash but not this value.
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a fresh entity in db under the next free id.
		/// </summary>
		public static IfcAirTerminalType Spawn
		(
			IfcDatabase db,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10
		)
		{
			// A duplicate GlobalId is rejected with an exception before anything is built, so this
			// path never adds a second entity with the same guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAirTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The id is one above the current maximum. For example, if MaxIfcId returns 41, the
			// new entity gets id 42.
			return new IfcAirTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds an entity from the already split attribute strings of one record. data[0] is
		/// never read, because the global id arrives parsed in globalId_1. The first slot is false
		/// when any field failed to parse, but an entity is always constructed and returned.
		/// </summary>
		public static ( bool, IfcBase ) TryAirTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true unless some field fails. A failure does not stop the parsing of later
			// fields, so every bad field gets its own error message.
			var r = true;
			// A record with fewer fields than expected is read as if the missing ones held "$".
			// With a data.Count of 5, fields 5 to 9 all fall back to "$" instead of throwing an
			// index exception.
			var x = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> ownerHistory_2))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				// On failure the field becomes a Null entry so that construction can still go
				// ahead.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> name_3))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> description_4))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> applicableOccurrence_5))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + x);
				// Collection fields fall back to a Null entry holding the shared empty id
				// collection instead of a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			x = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + x);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			x = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> tag_8))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> elementType_9))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcAirTerminalTypeEnum> predefinedType_10))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAirTerminalTypeEnum> from " + x);
				// The enum fallback pairs the NULL member of the enumeration with a Null data
				// flag.
				predefinedType_10 = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL);
			}
			// The entity is built through the public constructor, so it is added to the database
			// even when r is false.
			return (r, new IfcAirTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the entity as one record line, with the attributes in the same order that
		/// TryAirTerminalTypeFromIfcString reads them. Changing the order here breaks reading back
		/// what was written.
		/// </summary>
		public override string ToString()
		{
			// Name, Description, ApplicableOccurrence, Tag and ElementType are written with
			// SelectToIfcString, which is also given the database. The owner history, both
			// collections and the enum use plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCAIRTERMINALTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");"
			;
		}

		/// <summary>
		/// PredefinedType is an enum and holds no id, so the inherited list of referenced ids is
		/// complete for this class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies this entity into other, translating every id it holds through map. GlobalId and
		/// PredefinedType are carried over unchanged because they are not ids.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcIdCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
			var name_3Copy = Name.IfcIdCopy(map);
			var description_4Copy = Description.IfcIdCopy(map);
			var applicableOccurrence_5Copy = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6Copy = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7Copy = RepresentationMaps.IfcIdCopy(map);
			var tag_8Copy = Tag.IfcIdCopy(map);
			var elementType_9Copy = ElementType.IfcIdCopy(map);
			// The new object is not kept here, because the public constructor registers it in
			// other.
			new IfcAirTerminalType(other, ifcIdCopy, GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, applicableOccurrence_5Copy, hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, PredefinedType);
		}

		/// <summary>
		/// Full equality: the identity fields are compared first, then all content through
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcAirTerminalType c)) return false;
			if (GlobalId != c.GlobalId) return false;
			if (OwnerHistory != c.OwnerHistory) return false;
			// SameContent repeats the null and type checks, but they cannot fail here because c
			// has already passed them.
			return SameContent(c);
		}

		/// <summary>
		/// Equality that ignores GlobalId and OwnerHistory, so two entities with the same
		/// attributes but different guids compare equal. It checks the same fields as
		/// ComputeContentHash, so equal content gives an equal hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcAirTerminalType c)) return false;
			if (Name != c.Name) return false;
			if (Description != c.Description) return false;
			if (ApplicableOccurrence != c.ApplicableOccurrence) return false;
			// HasPropertySets is compared with the set variant and RepresentationMaps with plain
			// ContentEquals. Both hash methods make the same split, so changing one side without
			// the other would let equal objects hash differently.
			if (!HasPropertySets.ContentEqualsExpressSet(c.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(c.RepresentationMaps)) return false;
			if (Tag != c.Tag) return false;
			if (ElementType != c.ElementType) return false;
			if (PredefinedType != c.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// CRC32 over the content attributes in declaration order. GlobalId and OwnerHistory are
		/// left out to match SameContent.
		/// </summary>
		private static uint ComputeContentHash
		(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9,
			Entry<IfcAirTerminalTypeEnum> predefinedType_10
		)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The data flag is hashed first, so a Null entry and an entry holding a value hash
			// differently.
			crc32.Add((byte)predefinedType_10.Data);
		    // The enum value is added as one byte, and only when the entry actually holds a value.
		    if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
			// Inverse is returned as the final CRC value.
			return crc32.Inverse;
		}
		/// <summary>
		/// This type does not attach to any other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Covers the same fields in the same order as ComputeContentHash, but each reference is
		/// passed to AddDeepHash with the database and the add-on map instead of being hashed as a
		/// bare id. The add-ons registered for this entity are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc32.AddDeepHash(Database, RepresentationMaps, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.AddDeepHash(Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			List<IfcId> thisAddOns = null;
			// With a null map, or no entry for this id, null is passed on as the add-on list.
			var thisAddOnsFound = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnsFound ? thisAddOns : null, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Deep equality between this entity and one that may live in another database. Each side's
		/// references are resolved against its own database and add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcAirTerminalType c)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, c.Database, c.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, c.Database, c.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, c.Database, c.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, c.Database, c.ElementType, itemAddOns)) return false;
			// Compared directly, because the enum has no reference to follow.
			if (PredefinedType != c.PredefinedType) return false;
			List<IfcId> thisAddOnsItems = null;
			// Each side's add-on list is looked up under its own id in its own map, because the
			// two ids can differ across databases.
			var thisAddOnsFound = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsItems);
			List<IfcId> itemAddOnsItems = null;
			var itemAddOnsFound = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out itemAddOnsItems);
			// The final step compares the two add-on lists, with null standing for a missing list.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsFound ? thisAddOnsItems : null, thisAddOns, c.Database, itemAddOnsFound ? itemAddOnsItems : null, itemAddOns, true);
		}
	}
}
