/*
 * Holds one type record of this kind in an IfcDatabase and builds it either from explicit
 * arguments or from parsed text tokens. It writes the record back as one text line and compares or
 * hashes it against other records. The public constructor computes a CRC32 content hash over every
 * field except GlobalId and OwnerHistory, then registers the record through AddToDatabase, and
 * Spawn, the parser and AddCopyTo all create records through it. Two fields are id collections:
 * HasPropertySets goes through the ExpressSet variants of hashing and comparison, and
 * RepresentationMaps goes through the plain variants. SameContent, SameData, DeepHash and
 * DeepEquals give equality at increasing depth, the deep pair following references and including
 * each record's add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcInterceptorType : IfcFlowTreatmentDeviceType
	{
		/// <summary>
		/// Not stored by the base class, so every hash, comparison and copy below handles it
		/// explicitly; it holds no id, so copies reuse it unchanged.
		/// </summary>
		public readonly Entry<IfcInterceptorTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcInterceptorType;
		}
		/// <summary>
		/// The hash is computed from the arguments before the private constructor runs, and
		/// AddToDatabase runs only after PredefinedType is assigned, so the record is complete when
		/// it is registered.
		/// </summary>
		public IfcInterceptorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)){AddToDatabase();}
		/// <summary>
		/// Does not register the record; it is reached only through the public constructor, which
		/// supplies the hash and then calls AddToDatabase.
		/// </summary>
		IfcInterceptorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Refuses a GlobalId the database already maps to an id, and gives the new record the next
		/// free number: if MaxIfcId() returns 41, the record gets id 42.
		/// </summary>
		public static IfcInterceptorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10)
		{
			var maybeGuid = db.GetIfcIdForGuid(globalId_1);
			if (maybeGuid != null) throw new Exception("IfcInterceptorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcInterceptorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Reads attributes by position from data[1] to data[9]; index 0 is never read here because
		/// the GlobalId arrives as an argument. An index past the end of the list is read as the
		/// token "$", so with a 7-element list, indices 7, 8 and 9 get "$". A token that fails to
		/// parse logs a warning, clears success and is replaced by a Null entry, so parsing always
		/// continues to the end.
		/// </summary>
		public static (bool, IfcBase) TryInterceptorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string token;
			token = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(token, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				name_3 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(token, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				description_4 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(token, out applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 5 < data.Count ? data[5] : "$";
			// The two collection fields fall back to a Null entry holding
			// ImportIO.EmptyIfcIdCollection, not IfcId.Null.
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(token, out hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null , ImportIO.EmptyIfcIdCollection);
			}
			token = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(token, out representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null , ImportIO.EmptyIfcIdCollection);
			}
			token = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(token, out tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				tag_8 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(token, out elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				elementType_9 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 9 < data.Count ? data[9] : "$";
			// The fallback for the enum attribute pairs DataEntry.Null with
			// IfcInterceptorTypeEnum.NULL.
			Entry<IfcInterceptorTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(token, out predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInterceptorTypeEnum> from " + token);
				predefinedType_10 = new Entry<IfcInterceptorTypeEnum>(DataEntry.Null , IfcInterceptorTypeEnum.NULL);
			}
			// The record is built and registered even when success is false, so the caller gets a
			// usable object together with the failure flag.
			return (success, new IfcInterceptorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them, so the output can be
			// parsed again by TryInterceptorTypeFromIfcString. Name, Description,
			// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
			// database, and the rest go through ToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCINTERCEPTORTYPE("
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
		/// Contributes no ids of its own, because the only field added here is an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps this record's id and every id-bearing field, both collections included, through
		/// map. GlobalId and PredefinedType carry over unchanged, and the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idCopy = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> nameCopy_3 = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionCopy_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrenceCopy_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySetsCopy_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMapsCopy_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tagCopy_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementTypeCopy_9 = ElementType.IfcIdCopy(map);
			new IfcInterceptorType(other, idCopy, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, applicableOccurrenceCopy_5, hasPropertySetsCopy_6, representationMapsCopy_7, tagCopy_8, elementTypeCopy_9, PredefinedType);
		}
		/// <summary>
		/// Differs from SameContent only by also requiring equal GlobalId and OwnerHistory; a
		/// record of any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (((object)item as IfcInterceptorType) is var typedItem_src && typedItem_src != null) {
			if (GlobalId != typedItem_src.GlobalId) return false;
			if (OwnerHistory != typedItem_src.OwnerHistory) return false;
			return SameContent(typedItem_src);
		}			
			return false;
		}
		/// <summary>
		/// Compares exactly the fields fed to ComputeContentHash. HasPropertySets uses
		/// ContentEqualsExpressSet, matching AddExpressSet in the hash, and RepresentationMaps uses
		/// ContentEquals, matching the plain Add.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (((object)item as IfcInterceptorType) is var typedItem_src && typedItem_src != null) { 
			if (Name != typedItem_src.Name) return false;
			if (Description != typedItem_src.Description) return false;
			if (ApplicableOccurrence != typedItem_src.ApplicableOccurrence) return false;
			if (!HasPropertySets.ContentEqualsExpressSet(typedItem_src.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(typedItem_src.RepresentationMaps)) return false;
			if (Tag != typedItem_src.Tag) return false;
			if (ElementType != typedItem_src.ElementType) return false;
			if (PredefinedType != typedItem_src.PredefinedType) return false;
			return true;
		}	
			return false;
		}
		/// <summary>
		/// Hashes fields in declaration order. The enum adds its Data state byte, and its value
		/// byte only when Data is Value, so two Null entries hash alike. Changing which collection
		/// uses the ExpressSet variant here must be mirrored in SameContent, DeepHash and
		/// DeepEquals.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10){Crc32 hasher = new Crc32(); ImportIO.Add(hasher, name_3); ImportIO.Add(hasher, description_4); ImportIO.Add(hasher, applicableOccurrence_5); hasher.AddExpressSet(hasPropertySets_6); hasher.Add(representationMaps_7); ImportIO.Add(hasher, tag_8); ImportIO.Add(hasher, elementType_9); hasher.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == DataEntry.Value) hasher.Add((byte)predefinedType_10.Value); return hasher.Inverse;}
		/// <summary>
		/// Returns an empty sequence, so this record is not attached as an add-on to any other
		/// record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike the content hash, each reference field goes through ImportDeepComparison with
		/// this record's database and the add-on map. HasPropertySets again takes the ExpressSet
		/// variant. The hash ends with the add-on list stored under this record's IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hasher = new Crc32();
			ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ElementType, addOns);
			hasher.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
			// With addOns null, or no entry for this IfcId, the set hash is computed from a null
			// list.
			var hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Checks the same fields in the same order as DeepHash, with the same ExpressSet choice
		/// for HasPropertySets, and stops at the first mismatch. The enum is compared directly, and
		/// each side's add-on list is looked up by its own IfcId in its own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			var typedItem = item as IfcInterceptorType;
			if(typedItem == null) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
			if(this.PredefinedType != typedItem.PredefinedType) return false;
			var hasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnList) ? thisAddOnList : null;
			var otherAddOns= itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemAddOnList) ? itemAddOnList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, hasAddOns, thisAddOns, typedItem.Database, otherAddOns, itemAddOns, true);
		}
	}
}
