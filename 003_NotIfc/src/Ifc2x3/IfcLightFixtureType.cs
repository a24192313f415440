/*
 * Represents a light fixture type entity stored in an IfcDatabase: the inherited type attributes
 * plus a predefined-type enum. It can be created by Spawn, by parsing positional attribute
 * strings, or by copying into another database, and each of these ends in the public constructor,
 * which hashes the content and registers the object. ToString writes it back as a STEP-style line.
 * SameData and SameContent compare stored values directly, while DeepHash and DeepEquals follow
 * references through ImportDeepComparison and include add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;
using Expr = NotIfc;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcLightFixtureType : IfcFlowTerminalType
	{
		/// <summary>
		/// The only attribute this class adds; it feeds the content hash, ToString and every
		/// comparison below.
		/// </summary>
		public readonly Entry<IfcLightFixtureTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcLightFixtureType;
		/// <summary>
		/// ComputeContentHash runs as a constructor argument, so the hash is ready before the base
		/// constructor runs. AddToDatabase follows, so every object built through this constructor
		/// is registered in the given database, whether it comes from the parser or from AddCopyTo.
		/// </summary>
		public IfcLightFixtureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>?> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>?> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Only assigns the field; registration is left to the public constructor.
		/// </summary>
		private IfcLightFixtureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>?> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>?> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Gives the new entity the next free id, MaxIfcId()+1; if the highest id is 41, the new
		/// one gets 42. Uniqueness is enforced by GlobalId, not by content.
		/// </summary>
		public static IfcLightFixtureType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>?> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>?> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
		{
			// A guid already in the database throws before any id is allocated.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcLightFixtureType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcLightFixtureType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// data holds attribute strings by position. Index 0 is the GlobalId, which the caller has
		/// already parsed into globalId_1, so parsing starts at 1. Each failure logs an error,
		/// clears success and substitutes a Null entry, but parsing goes on so that every bad
		/// attribute is reported.
		/// </summary>
		public static (bool Success, IfcBase Entity) TryLightFixtureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Positions past the end of data are read as "$"; with 5 items, positions 5 to 9 all
			// get "$".
			var i = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<ReadOnlyCollection<IfcId>?> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i);
				// For collections the fallback keeps Data as Null but carries an empty collection
				// as its value instead of null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>?>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			i = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<ReadOnlyCollection<IfcId>?> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>?>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			i = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			i = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcLightFixtureTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcLightFixtureTypeEnum> from " + i);
				predefinedType_10 = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL);
			}
			// The public constructor is used, so the entity is added to the database even when
			// success is false.
			return (success, new IfcLightFixtureType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		/// <summary>
		/// Attributes are written in the same positions the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database; OwnerHistory, the collections and the enum use plain ToIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCLIGHTFIXTURETYPE("
			+ GlobalId.ToIfcString() + ","
			+ OwnerHistory.ToIfcString() + ","
			+ Name.SelectToIfcString(Database) + ","
			+ Description.SelectToIfcString(Database) + ","
			+ ApplicableOccurrence.SelectToIfcString(Database) + ","
			+ HasPropertySets.ToIfcString() + ","
			+ RepresentationMaps.ToIfcString() + ","
			+ Tag.SelectToIfcString(Database) + ","
			+ ElementType.SelectToIfcString(Database) + ","
			+ PredefinedType.ToIfcString()
			+ ");";
		/// <summary>
		/// No references of its own are added, because the enum holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Maps this entity's id and each referenced id through map with IfcIdCopy, while GlobalId
		/// and the enum are kept unchanged. The new object registers itself in other inside the
		/// constructor, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = IfcId.IfcIdCopy(map);
			var globalId_1 = GlobalId;
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			var predefinedType_10 = PredefinedType;
			var newItem = new IfcLightFixtureType(other, id_1, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to what SameContent checks. The content hash leaves out
		/// these two, so two entities that differ only in guid share a hash and pass SameContent,
		/// but fail SameData.
		/// </summary>
		public override bool SameData(IIfcBase? item)
		{
			if (item is null) return false;
			if (!(item is IfcLightFixtureType)) return false;
			var typedItem = (IfcLightFixtureType)item;
			if (GlobalId != typedItem.GlobalId) return false;
			if (OwnerHistory != typedItem.OwnerHistory) return false;
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase? item)
		{
			if (item is null) return false;
			if (!(item is IfcLightFixtureType)) return false;
			var typedItem = (IfcLightFixtureType)item;
			if (Name != typedItem.Name) return false;
			if (Description != typedItem.Description) return false;
			if (ApplicableOccurrence != typedItem.ApplicableOccurrence) return false;
			// HasPropertySets uses the express-set comparison and RepresentationMaps plain
			// ContentEquals, matching the AddExpressSet and Add pairing in ComputeContentHash, so
			// hash and comparison treat each collection the same way.
			if (!HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(typedItem.RepresentationMaps)) return false;
			if (Tag != typedItem.Tag) return false;
			if (ElementType != typedItem.ElementType) return false;
			if (PredefinedType != typedItem.PredefinedType) return false;
			return true;
		}
		/// <summary>
		/// Static so it can run before the object exists. It feeds the content attributes in
		/// declaration order into a Crc32 and returns crc.Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>?> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>?> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The enum adds its Data tag byte, then its value byte only when Data is Value. A Null
			// entry adds one byte and a set one adds two, so a Null entry cannot hash like a set
			// value whose byte happens to match.
			crc.Add((byte)predefinedType_10.Data); if( predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value!);
			return crc.Inverse;
		}

		/// <summary>
		/// This entity attaches itself to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Follows the same field order as ComputeContentHash, but each reference is hashed by
		/// resolving it in Database through ImportDeepComparison with addOns. After that, the
		/// add-on list recorded for this IfcId is hashed, so entities that differ only in their
		/// add-ons hash differently.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data); if( PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value!);
			List<IfcId>? thisAddOnTo;
			// A null addOns dictionary, or no entry for this id, passes null on to
			// DeepHashExpressSet.
			thisAddOnTo = (addOns is not null && addOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOnTo, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// The item may belong to another database, so each side resolves its references through
		/// its own Database and its own add-on map. Fields are checked in DeepHash order, with the
		/// enum compared directly. Finally, the add-on lists looked up under each side's IfcId must
		/// match.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if( item is null) return false;
			if (!(item is IfcLightFixtureType)) return false;
			var typedItem = (IfcLightFixtureType)item;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
			if (PredefinedType != typedItem.PredefinedType) return false;
			List<IfcId>? thisAddOnTo;
			thisAddOnTo = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
			List<IfcId>? itemAddOnTo;
			// value1 is reused as the out variable for the second lookup.
			itemAddOnTo = (itemAddOns is not null && itemAddOns.TryGetValue(typedItem.IfcId, out value1)) ? value1 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, typedItem.Database, itemAddOnTo, itemAddOns, true)) return false;
			return true;
		}
	}

}
