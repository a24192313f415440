/*
 * Represents one Ifc2x3 sanitary terminal type record that lives in an IfcDatabase. It can be
 * built from parsed attribute strings, from typed values via Spawn, or as a copy into another
 * database. Every public construction computes a content hash and registers the object with its
 * database. ToString writes the attributes back out in the same order they are parsed. SameData,
 * SameContent and ContentHash compare records shallowly, while DeepHash and DeepEquals follow
 * referenced entities and registered add-ons through the owning databases.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	/// <summary>
	/// Adds only PredefinedType to the attributes held by IfcFlowTerminalType; all other fields and
	/// the id and database come from the base.
	/// </summary>
	public sealed class IfcSanitaryTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// An Entry pairs a DataEntry state with a value, so an unset or null attribute keeps its
		/// state instead of a bare enum value.
		/// </summary>
		public readonly Entry<IfcSanitaryTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcSanitaryTerminalType; }

		/// <summary>
		/// The hash is computed before the private constructor runs, because the base constructor
		/// takes it as an argument; parsing, Spawn and AddCopyTo all pass through here.
		/// </summary>
		public IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration happens only after the private constructor has assigned PredefinedType,
			// so the database receives a fully initialised object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash and forwards everything except predefinedType to the base,
		/// which has no slot for it.
		/// </summary>
		private IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcSanitaryTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			// GlobalId must be unique in the target database; a duplicate aborts with a plain
			// Exception naming the guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcSanitaryTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one past the current maximum, for example 121 when MaxIfcId() returns
			// 120.
			return new IfcSanitaryTerminalType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes at positions 1 to 9 of data; position 0 is not read because the
		/// GlobalId arrives already parsed. The bool is false if any attribute failed, but the
		/// object is still constructed and registered either way.
		/// </summary>
		public static (bool, IfcBase) TrySanitaryTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var result = true;
			var IfcDataIndex = 1;
			// A position past the end of data reads as "$", so a list of 5 entries leaves Tag,
			// ElementType and PredefinedType in the "$" state rather than throwing.
			var IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				// A failed attribute is logged and replaced by a null entry so the remaining
				// attributes can still be parsed.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 2;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 3;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 4;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 5;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {IfcDataValue}");
				// Collection attributes fall back to the shared empty collection instead of a null
				// reference, so later ContentEquals and hash calls receive a collection.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			IfcDataIndex = 6;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {IfcDataValue}");
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			IfcDataIndex = 7;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 8;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcId> elementType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {IfcDataValue}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			IfcDataIndex = 9;
			IfcDataValue = IfcDataIndex < data.Count ? data[IfcDataIndex] : "$";
			if (!IfcDataValue.TryFromIfcString(out Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcSanitaryTerminalType {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcSanitaryTerminalTypeEnum> from {IfcDataValue}");
				// The enum falls back to its NULL member with a Null state, so the hash adds no
				// value byte for it.
				predefinedType_10 = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);
			}
			// Construction registers the object even when result is false, so the caller must act
			// on the flag.
			return (result, new IfcSanitaryTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Name, Description, ApplicableOccurrence, Tag and ElementType are written with
			// SelectToIfcString and the database; the other attributes are written without it.
			return IfcId.ToIfcString() + "= IFCSANITARYTERMINALTYPE(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ApplicableOccurrence.SelectToIfcString(Database) + "," +
				HasPropertySets.ToIfcString() + "," +
				RepresentationMaps.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + "," +
				ElementType.SelectToIfcString(Database) + "," +
				PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// PredefinedType is an enum, not a reference, so this type contributes no ids beyond those
		/// the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id-bearing attribute is translated through map. GlobalId is reused unchanged
			// and PredefinedType is passed as is, since neither holds an IfcId.
			var newIfcId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newName_3 = Name.IfcIdCopy(map);
			var newDescription_4 = Description.IfcIdCopy(map);
			var newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var newTag_8 = Tag.IfcIdCopy(map);
			var newElementType_9 = ElementType.IfcIdCopy(map);
			// The result is discarded because the constructor's AddToDatabase call registers the
			// copy in other.
			new IfcSanitaryTerminalType(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				var item_ = item as IfcSanitaryTerminalType;
				// Data equality additionally requires the same GlobalId and OwnerHistory, the two
				// attributes that SameContent and the content hash leave out.
				if (item_ != null && GlobalId == item_.GlobalId && OwnerHistory == item_.OwnerHistory)
					return SameContent(item_);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var item_ = item as IfcSanitaryTerminalType;
				// HasPropertySets uses the Express set comparison while RepresentationMaps uses
				// ContentEquals. ComputeContentHash pairs AddExpressSet and Add with them in the
				// same way, so the hash and this comparison treat each attribute alike.
				if (item_ != null && Name == item_.Name
					&& Description == item_.Description
					&& ApplicableOccurrence == item_.ApplicableOccurrence
					&& HasPropertySets.ContentEqualsExpressSet(item_.HasPropertySets)
					&& RepresentationMaps.ContentEquals(item_.RepresentationMaps)
					&& Tag == item_.Tag
					&& ElementType == item_.ElementType
					&& PredefinedType == item_.PredefinedType
					)
				return true;
			}
			return false;
		}

		/// <summary>
		/// Covers the same attributes as SameContent, excluding GlobalId and OwnerHistory, so
		/// records that differ only in identity get the same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The state byte goes in first and the enum byte only for DataEntry.Value, so a Null
			// entry and an unset one hash differently without reading a meaningless value.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc32.Add((byte)(int)predefinedType_10.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This type is never an add-on to another entity, so it reports no targets.
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes referenced attributes through Database rather than by raw id, so equal structures
		/// in different databases with different ids can hash alike; the add-ons registered for
		/// this id are then folded in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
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
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)(int)PredefinedType.Value);
			
			List<IfcId> addOnsForThis;
			// With no add-on map, or no entry for this id, a null list is passed on.
			var addOnsForThis_ = addOns != null && addOns.TryGetValue(IfcId, out addOnsForThis) ? addOnsForThis : null;
			crc32.Add(Database.DeepHashExpressSet(addOnsForThis_, addOns, true));
			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			// item may belong to another database, which is why each reference comparison below is
			// given both databases and both add-on maps.
			if (item == null)
				return false;
			var item_ = item as IfcSanitaryTerminalType;
			if (item_ == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, item_.Database, item_.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, item_.Database, item_.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_.Database, item_.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_.Database, item_.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, item_.Database, item_.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, item_.Database, item_.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, item_.Database, item_.ElementType, itemAddOns))
				return false;
			// A plain enum comparison suffices because PredefinedType references no other entity.
			if (PredefinedType != item_.PredefinedType)
				return false;

			List<IfcId> addOnsForThis;
			var addOnsForThis_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOnsForThis) ? addOnsForThis : null;
			List<IfcId> addOnsForOther;
			var addOnsForOther_ = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out addOnsForOther) ? addOnsForOther : null;
			// After every attribute matches, the add-on lists registered for each side's own id
			// are compared, either of which may be null.
			return Database.DeepEqualsExpressSet(addOnsForThis_, thisAddOns, item_.Database, addOnsForOther_, itemAddOns, true);
		}
	}
}
