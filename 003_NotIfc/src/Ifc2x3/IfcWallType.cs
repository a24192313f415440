/*
 * Represents one IFCWALLTYPE record held in an IfcDatabase. Construction computes a CRC32 content
 * hash and registers the object, parsing fills attributes from STEP fields, ToString writes them
 * back, AddCopyTo remaps ids into another database, and SameData, SameContent, DeepHash and
 * DeepEquals compare at increasing depth. Beyond its inherited attributes it holds only
 * PredefinedType, an enum that holds no ids, so copying passes it through unchanged and deep
 * comparison checks it directly. HasPropertySets goes through the ExpressSet variants of hashing
 * and comparison, matching its EXPRESS SET type, while RepresentationMaps uses the plain variants.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcWallType : IfcBuildingElementType

	{
		/// <summary>
		/// Wrapped in an Entry so an unset value can be told apart from a set one: Data says which
		/// case applies, and Value holds the enum only when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcWallTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcWallType;

		/// <summary>
		/// The hash is computed before chaining and covers every attribute except GlobalId and
		/// OwnerHistory, including PredefinedType.
		/// </summary>
		public IfcWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration follows full initialisation, so parsing and copying through this
			// constructor also add the type to the database.
			AddToDatabase();
		}

		/// <summary>
		/// PredefinedType is stored here because the base takes no such argument, yet the
		/// contentHash passed to the base already includes it.
		/// </summary>
		private IfcWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcWallType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum> predefinedType_10)
		{
			// A GUID already mapped in db throws rather than creating a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWallType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum: a MaxIfcId() of 99 gives #100.
			return new IfcWallType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads the attributes at indexes 1 to 9 of data, with the GlobalId already parsed as
		/// globalId_1. Each failed field is logged and replaced by a null Entry, and success is set
		/// false. The type is still constructed and registered, so a failed parse still leaves an
		/// object in the database.
		/// </summary>
		public static (bool success, IfcBase result) TryWallTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Missing trailing fields read as "$", the STEP unset marker: with data.Count 8,
			// indexes 8 and 9 are both "$".
			var field1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(field1, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(field2, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field2); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(field3, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field3); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(field4, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field4); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field5 = 5 < data.Count ? data[5] : "$";
			// A failed collection becomes a null Entry carrying ImportIO.EmptyIfcIdCollection, so
			// later code gets an empty collection rather than a null reference.
			if (!ImportIO.TryFromIfcString(field5, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field5); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var field6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(field6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field6); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var field7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(field7, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field7); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(field8, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field8); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field9 = 9 < data.Count ? data[9] : "$";
			// An unparsable predefined type falls back to a null Entry holding
			// IfcWallTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(field9, out Entry<IfcWallTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWallTypeEnum> from " + field9); predefinedType_10 = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL); }
			// This goes through the public constructor, so the result is already registered in
			// database.
			return (success, new IfcWallType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// The order must match the parse indexes. Name, Description, ApplicableOccurrence, Tag
			// and ElementType go through SelectToIfcString with the database, while the two
			// collections and PredefinedType are written directly.
			return ImportIO.ToIfcString(IfcId) + "= IFCWALLTYPE("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + "," 
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				+ ImportIO.ToIfcString(HasPropertySets) + ","
				+ ImportIO.ToIfcString(RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.SelectToIfcString(ElementType, Database) + "," 
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds nothing beyond the base list, because PredefinedType holds no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds()
				;
		}

		/// <summary>
		/// Every id-bearing attribute is translated through map. PredefinedType and GlobalId are
		/// passed unchanged, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = IfcId.IfcIdCopy(map);
			var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var copyName_3 = Name.IfcIdCopy(map);
			var copyDescription_4 = Description.IfcIdCopy(map);
			var copyApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var copyHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var copyRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var copyTag_8 = Tag.IfcIdCopy(map);
			var copyElementType_9 = ElementType.IfcIdCopy(map);
			var copy = new IfcWallType(other, copyId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			// Identity attributes are checked first, and content is left to SameContent.
			if(item is IfcWallType typedItem 
				&& GlobalId == typedItem.GlobalId
				&& OwnerHistory == typedItem.OwnerHistory)
			{
				return SameContent(typedItem);
			}

			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
			// ContentEquals. The remaining attributes, PredefinedType included, are compared with
			// ==.
			if (item is IfcWallType typedItem
				&& Name == typedItem.Name
				&& Description == typedItem.Description
				&& ApplicableOccurrence == typedItem.ApplicableOccurrence
				&& HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets)
				&& RepresentationMaps.ContentEquals(typedItem.RepresentationMaps)
				&& Tag == typedItem.Tag
				&& ElementType == typedItem.ElementType
				&& PredefinedType == typedItem.PredefinedType)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The order of the calls fixes the hash. PredefinedType always adds its Data byte and adds
		/// its Value byte only when set, so an unset type adds one byte and a set type adds two. An
		/// unset type and one set to the first enum value therefore hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(applicableOccurrence_5);
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			hash.Add(tag_8);
			hash.Add(elementType_9);
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;
		}

		/// <summary>
		/// A wall type is never an add-on to another entity, so it reports none.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows ComputeContentHash's attribute order, but each reference is hashed through
		/// Database with addOns instead of by its stored value. HasPropertySets takes the
		/// ExpressSet variant, and PredefinedType is hashed the same two-step way as in the content
		/// hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			// The add-on list is keyed by this type's IfcId; when there is no dictionary or no
			// entry, null is passed on.
			var addOns2 = (addOns != null && addOns.TryGetValue(IfcId, out var addOns3)) ? addOns3 : null;
			// The add-on list is folded in last, after every attribute.
			hash.Add(Database.DeepHashExpressSet(addOns2, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash's order and stops at the first mismatch, with GlobalId and OwnerHistory
		/// left out. PredefinedType refers to no entity, so it is compared directly with != instead
		/// of through ImportDeepComparison.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}

			if (!(item is IfcWallType typedItem))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns))
			{
				return false;
			}

			if (PredefinedType != typedItem.PredefinedType)
			{
				return false;
			}

			// Each side's add-on list comes from its own dictionary under its own IfcId, since the
			// two types may live in different databases.
			var addOns2 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOns3)) ? addOns3 : null;
			var addOns4 = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var addOns5)) ? addOns5 : null;
			if (!Database.DeepEqualsExpressSet(addOns2, thisAddOns, typedItem.Database, addOns4, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
	}
}
