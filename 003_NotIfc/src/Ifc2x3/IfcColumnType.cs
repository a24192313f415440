/*
 * Represents a column type entity in an IfcDatabase: the building-element-type attributes plus a
 * predefined type held as an enum entry. Spawn, the string parser and AddCopyTo all build through
 * the public constructor, which hashes eight attribute entries and then registers the instance.
 * The predefined type is the one attribute that holds no id, so it is hashed and compared by its
 * own value and passed through copies untouched. Property sets go through the ExpressSet variants
 * of hashing and comparison, while representation maps use the plain ones, and that split is kept
 * the same in every method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Column type entity: the building-element-type attributes plus a predefined column type, with its
	/// content hash taken at construction.
	/// </summary>
	public sealed class IfcColumnType : IfcBuildingElementType
	{
		/// <summary>
		/// Set once in the private constructor. It takes part in the content hash, SameContent,
		/// DeepHash and DeepEquals, but adds nothing to ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcColumnTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcColumnType;
		}

		/// <summary>
		/// Hashes every attribute except global id and owner history, then registers the type once
		/// both the base fields and PredefinedType have been set.
		/// </summary>
		public IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
				Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
				Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
					hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
					ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Reached only from the public constructor. The base stores the precomputed hash, and
		/// PredefinedType is assigned here before the public constructor's AddToDatabase call runs.
		/// </summary>
		IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
				Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
				Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10,
				uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
					hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcColumnType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
				Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
				Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
		{
			// The lookup returns null when the guid is free; any other result throws before an id
			// is allocated, leaving the database unchanged.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcColumnType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is the current maximum plus one, for example 108 when the largest id is
			// 107. The public constructor registers the instance.
			return new IfcColumnType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Fields 1 to 9 map in order from owner history through predefined type; field 0 is
		/// skipped because the global id is passed in already parsed. Any trailing field missing
		/// from a short list is read as "$". Each failure is logged, clears the flag and is
		/// replaced by a null entry, but the type is still built and registered.
		/// </summary>
		public static (bool,IfcBase) TryColumnTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok_1 = true;
			var ownerHistory_2 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ownerHistory_2, out Entry<IfcId> ownerHistory_3))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ownerHistory_2);
				ownerHistory_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var name_4 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(name_4, out Entry<IfcId> name_5))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + name_4);
				name_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var description_7 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(description_7, out Entry<IfcId> description_8))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + description_7);
				description_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var applicableOccurrence_10 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(applicableOccurrence_10, out Entry<IfcId> applicableOccurrence_11))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + applicableOccurrence_10);
				applicableOccurrence_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var hasPropertySets_13 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(hasPropertySets_13, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_14))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + hasPropertySets_13);
				// A list field that fails falls back to a null entry carrying the shared empty
				// collection, so the entry holds an empty collection rather than none.
				hasPropertySets_14 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var representationMaps_16 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(representationMaps_16, out Entry<ReadOnlyCollection<IfcId>> representationMaps_17))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + representationMaps_16);
				representationMaps_17 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var tag_19 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(tag_19, out Entry<IfcId> tag_20))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tag_19);
				tag_20 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var elementType_22 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(elementType_22, out Entry<IfcId> elementType_23))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + elementType_22);
				elementType_23 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var predefinedType_25 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(predefinedType_25, out Entry<IfcColumnTypeEnum> predefinedType_26))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcColumnType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcColumnTypeEnum> from " + predefinedType_25);
				// The enum fallback pairs a null entry with the NULL member.
				predefinedType_26 = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL);
			}
			// The flag reports whether all nine fields parsed. The returned type is registered in
			// either case.
			return (ok_1, new IfcColumnType(database, id, globalId_1, 
				ownerHistory_3, name_5, description_8, applicableOccurrence_11, 
				hasPropertySets_14, representationMaps_17, tag_20, elementType_23, predefinedType_26)
			);
		}

		/// <summary>
		/// Attributes are written in the parser's field order, with the predefined type last.
		/// Entries that need the database to render are given it through SelectToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString()+"= IFCCOLUMNTYPE("
				+ GlobalId.ToIfcString()+","
				+ OwnerHistory.ToIfcString()+","
				+ Name.SelectToIfcString(Database)+","
				+ Description.SelectToIfcString(Database)+","
				+ ApplicableOccurrence.SelectToIfcString(Database)+","
				+ HasPropertySets.ToIfcString()+","
				+ RepresentationMaps.ToIfcString()+","
				+ Tag.SelectToIfcString(Database)+","
				+ ElementType.SelectToIfcString(Database)+","
				+ PredefinedType.ToIfcString()+");";
		}

		/// <summary>
		/// PredefinedType holds no ids, so the base list is returned as it is.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// This is the same id translation the extension calls below perform, written here as a
			// static call on the type's own id.
			var newId_29 = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_30 = OwnerHistory.IfcIdCopy(map);
			var name_31 = Name.IfcIdCopy(map);
			var description_32 = Description.IfcIdCopy(map);
			var applicableOccurrence_33 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_34 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_35 = RepresentationMaps.IfcIdCopy(map);
			var tag_36 = Tag.IfcIdCopy(map);
			var elementType_37 = ElementType.IfcIdCopy(map);
			// PredefinedType is passed through unchanged because it holds no id. The public
			// constructor recomputes the hash and registers the copy in other.
			new IfcColumnType(other, newId_29, GlobalId, 
				ownerHistory_30, name_31, description_32, applicableOccurrence_33, 
				hasPropertySets_34, representationMaps_35, tag_36, elementType_37, PredefinedType);
		}

		/// <summary>
		/// Requires an equal global id and owner history first, then defers to SameContent for the
		/// remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcColumnType typedItem)
				{
					return GlobalId == typedItem.GlobalId
						&& OwnerHistory == typedItem.OwnerHistory
						&& SameContent(typedItem);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcColumnType typedItem)
				{
					// Property sets use the ExpressSet comparison and representation maps the
					// plain one. The same split appears in ComputeContentHash, DeepHash and
					// DeepEquals, so changing how one field is compared needs the matching change
					// in all of them to keep equal content at equal hashes.
					return Name == typedItem.Name
						&& Description == typedItem.Description
						&& ApplicableOccurrence == typedItem.ApplicableOccurrence
						&& HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets)
						&& RepresentationMaps.ContentEquals(typedItem.RepresentationMaps)
						&& Tag == typedItem.Tag
						&& ElementType == typedItem.ElementType
						&& PredefinedType == typedItem.PredefinedType;
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes exactly the fields SameContent compares, in a fixed order; reordering the adds
		/// changes the hash values produced.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
		{
			var hashCode_1 = new Crc32();
			ImportIO.Add(hashCode_1, name_3);
			ImportIO.Add(hashCode_1, description_4);
			ImportIO.Add(hashCode_1, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hashCode_1, hasPropertySets_6);
			ImportExtensions.Add(hashCode_1, representationMaps_7);
			ImportIO.Add(hashCode_1, tag_8);
			ImportIO.Add(hashCode_1, elementType_9);
			// The entry's state byte goes in first, and the value byte follows only when the state
			// is Value. An entry without a value therefore adds a single byte whatever it stores,
			// so two such entries with the same state hash alike.
			hashCode_1.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) hashCode_1.Add((byte)predefinedType_10.Value);
			return hashCode_1.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashCode_13 = new Crc32();
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hashCode_13, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, ElementType, addOns);
			// This uses the same two-step scheme as the content hash: a predefined type without a
			// value contributes only its state byte.
			hashCode_13.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hashCode_13.Add((byte)PredefinedType.Value);
			List<IfcId> elems_16;
			// Add-ons are looked up under this type's own id. Null is passed on when there is no
			// map or no entry for the id.
			elems_16 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> id_17) ? id_17 : null;
			hashCode_13.Add(SharedDeepComparison.DeepHashExpressSet(Database, elems_16, addOns, true));
			return hashCode_13.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcColumnType typedItem)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
			// The predefined type is compared directly because it refers to nothing in either
			// database.
			if (PredefinedType != typedItem.PredefinedType) return false;
			List<IfcId> elems_16;
			elems_16 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> id_17) ? id_17 : null;
			List<IfcId> elems_18;
			elems_18 = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> id_19) ? id_19 : null;
			// Only once every attribute matches are the two add-on lists compared, each looked up
			// under its own side's id.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, elems_16, thisAddOns, typedItem.Database, elems_18, itemAddOns, true)) return false;
			return true;
		}
	}
}
