/// Generated code. Do not modify.
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Adds two enum attributes, AssemblyPlace and PredefinedType, to the inherited ones. Two
	/// inherited attributes are id collections rather than single ids, which changes how they are
	/// parsed, hashed and compared.
	/// </summary>
	public sealed class IfcFurnitureType : IfcFurnishingElementType
	{
		/// <summary>
		/// AssemblyPlace and PredefinedType are values, not references. They are never remapped on
		/// copy and are compared directly, even in DeepEquals.
		/// </summary>
		public readonly Entry<IfcAssemblyPlaceEnum> AssemblyPlace;
		public readonly Entry<IfcFurnitureTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcFurnitureType;

		/// <summary>Must call AddToDatabase</summary>
		public IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11))
		{
			// The content hash covers every attribute except GlobalId and OwnerHistory, matching
			// SameContent. Registration runs only after both enum fields have been assigned.
			AddToDatabase();
		}
		
		/// <summary>
		/// Assigns fields only and does not register the element. Every `new IfcFurnitureType` in
		/// this class passes thirteen arguments, so each one goes through the public constructor,
		/// which adds the element afterwards.
		/// </summary>
		IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			AssemblyPlace = assemblyPlace_10;
			PredefinedType = predefinedType_11;
		}

		public static IfcFurnitureType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11)
		{
			// A duplicate guid throws before any id is taken.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFurnitureType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			
			// The new id is the current maximum plus one. For example, if #99 is the highest id,
			// the element becomes #100. Construction also registers the element.
			return new IfcFurnitureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11);
	    }

		/// <summary>
		/// Index 0 of data is not read, because the guid is passed in as globalId_1. Reading runs
		/// by position from index 1 to index 10.
		/// </summary>
		public static (bool valid, IfcBase element) TryFurnitureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool validResult = true;

			string dataString;
			// Missing trailing values become "$", the STEP unset marker. For example, a record
			// with seven values reads indexes 7 to 10 as "$".
			dataString = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(dataString, out ownerHistory_2))
			{
				// On failure, the flag is cleared, an error naming the element id and raw text is
				// reported, and a Null entry stands in so construction still happens.
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(dataString, out name_3))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(dataString, out description_4))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if(!ImportIO.TryFromIfcString(dataString, out applicableOccurrence_5))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (5 < data.Count) ? data[5] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if(!ImportIO.TryFromIfcString(dataString, out hasPropertySets_6))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
				// A collection that fails to parse becomes a Null entry holding
				// ImportIO.EmptyIfcIdCollection. The entry therefore still carries a collection
				// object rather than a null reference.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			dataString = (6 < data.Count) ? data[6] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
			if(!ImportIO.TryFromIfcString(dataString, out representationMaps_7))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			dataString = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(dataString, out tag_8))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if(!ImportIO.TryFromIfcString(dataString, out elementType_9))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (9 < data.Count) ? data[9] : "$";
			Entry<IfcAssemblyPlaceEnum> assemblyPlace_10;
			if(!ImportIO.TryFromIfcString(dataString, out assemblyPlace_10))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAssemblyPlaceEnum> from " + dataString);
				// The enum fallbacks pair DataEntry.Null with the NULL member. The hashes only add
				// the value byte when Data is Value, so these placeholders never reach a hash.
				assemblyPlace_10 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
			}
			dataString = (10 < data.Count) ? data[10] : "$";
			Entry<IfcFurnitureTypeEnum> predefinedType_11;
			if(!ImportIO.TryFromIfcString(dataString, out predefinedType_11))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcFurnitureTypeEnum> from " + dataString);
				predefinedType_11 = new Entry<IfcFurnitureTypeEnum>(DataEntry.Null, IfcFurnitureTypeEnum.NULL);
			}

			// The element is built and registered even when validResult is false. The flag is only
			// returned for the caller to act on.
			var element = new IfcFurnitureType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11);

			return (validResult, element);
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them. The two collections and the
		/// enums go through ToIfcString, while the attributes written by SelectToIfcString also
		/// receive Database.
		/// </summary>
		public override string ToString() 
			=> IfcId.ToIfcString()  + "= IFCFURNITURETYPE(" 
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				+ ImportIO.ToIfcString(HasPropertySets) + ","
				+ ImportIO.ToIfcString(RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.SelectToIfcString(ElementType, Database) + ","
				+ ImportIO.ToIfcString(AssemblyPlace) + ","
				+ ImportIO.ToIfcString(PredefinedType)
			+ ");";

		/// <summary>
		/// Neither enum holds an id, so the base list already covers every reference this class
		/// holds.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// This element's id and every id-bearing entry, including the two collection entries,
			// are translated through map. GlobalId and both enums are passed on unchanged. The
			// public constructor then adds the copy to other.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			var copy = new IfcFurnitureType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, AssemblyPlace, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			var other = item as IfcFurnitureType;
			if(other == null) return false;
			// Adds GlobalId and OwnerHistory on top of SameContent, so elements with equal content
			// but different guids differ here.
			if(GlobalId != other.GlobalId) return false;
			if(OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares the same nine attributes that ComputeContentHash hashes. If an attribute is
		/// added to one, add it to the other as well.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			var other = item as IfcFurnitureType;
			if(other == null) return false;
			if(Name != other.Name) return false;
			if(Description != other.Description) return false;
			if(ApplicableOccurrence != other.ApplicableOccurrence) return false;
			// HasPropertySets uses the set helper and RepresentationMaps the plain one. The same
			// split appears in ComputeContentHash (AddExpressSet and Add), DeepHash and
			// DeepEquals. If the helper for either collection changes, change it in all four
			// places so comparison and hashing agree.
			if(!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets)) return false;
			if(!ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps)) return false;
			if(Tag != other.Tag) return false;
			if(ElementType != other.ElementType) return false;
			if(AssemblyPlace != other.AssemblyPlace) return false;
			if(PredefinedType != other.PredefinedType) return false;

			return true;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11)
		{
			// CRC32 over the content attributes in declaration order. Changing the order changes
			// every computed hash.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			// HasPropertySets is hashed with AddExpressSet, mirroring ContentEqualsExpressSet in
			// SameContent.
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// Each enum adds its Data byte, followed by its value byte only when Data is Value.
			// For example, with both enums set the two lines add four bytes, and with both Null
			// they add two.
			crc.Add((byte)assemblyPlace_10.Data); if(assemblyPlace_10.Data == DataEntry.Value) crc.Add((byte)assemblyPlace_10.Value);
			crc.Add((byte)predefinedType_11.Data); if(predefinedType_11.Data == DataEntry.Value) crc.Add((byte)predefinedType_11.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Empty sequence: this class names no element that it attaches to.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			// References are hashed through AddDeepHash with Database and addOns rather than by
			// adding the raw id entries. GlobalId and OwnerHistory are left out, as in
			// ComputeContentHash.
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			// The set helper is used for HasPropertySets, matching DeepEqualsExpressSet in
			// DeepEquals.
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)AssemblyPlace.Data); if(AssemblyPlace.Data == DataEntry.Value) crc.Add((byte)AssemblyPlace.Value);
			crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// The add-on list is found under this element's own IfcId. A null map or a missing key
			// passes null to DeepHashExpressSet.
			var others = (addOns != null && addOns.TryGetValue(IfcId, out var map)) ? map : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, others, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			var other = item as IfcFurnitureType;
			if(other == null) return false;
			// Each pair is compared with each side resolved in its own Database and add-on map,
			// following DeepHash's attribute order.
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			// HasPropertySets uses the set comparison, matching the hashing in DeepHash.
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// The enums are compared by value, consistent with hashing their bytes in DeepHash.
			if(AssemblyPlace != other.AssemblyPlace) return false;
			if(PredefinedType != other.PredefinedType) return false;
			// Each side looks up its add-on list under its own IfcId in its own map, because the
			// two elements may have different ids. The two lists are then compared with the set
			// helper.
			var others = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var map)) ? map : null;
			var otherOthers = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherMap)) ? otherMap : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, others, thisAddOns, other.Database, otherOthers, itemAddOns, true);
		}
	}
}
