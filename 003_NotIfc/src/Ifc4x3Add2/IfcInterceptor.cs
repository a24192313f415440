/*
 * Holds one record of this kind in an IfcDatabase and builds it either from explicit arguments or
 * from parsed text tokens. It writes the record back as one text line and compares or hashes it
 * against other records. The public constructor computes a CRC32 content hash over every field
 * except GlobalId and OwnerHistory, then registers the record through AddToDatabase, and Spawn,
 * the parser and AddCopyTo all create records through it. Equality comes in three levels:
 * SameContent compares field values directly, SameData also checks GlobalId and OwnerHistory, and
 * DeepHash/DeepEquals follow references through ImportDeepComparison and include each record's
 * add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcInterceptor : IfcFlowTreatmentDevice
	{
		/// <summary>
		/// Not stored by the base class, so every hash, comparison and copy below handles it
		/// explicitly; it holds no id, so copies reuse it unchanged.
		/// </summary>
		public readonly Entry<IfcInterceptorTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcInterceptor;
		}
		/// <summary>
		/// The hash is computed from the arguments before the private constructor runs, and
		/// AddToDatabase runs only after PredefinedType is assigned, so the record is complete when
		/// it is registered.
		/// </summary>
		public IfcInterceptor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)){AddToDatabase();}
		/// <summary>
		/// Does not register the record; it is reached only through the public constructor, which
		/// supplies the hash and then calls AddToDatabase.
		/// </summary>
		IfcInterceptor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Refuses a GlobalId the database already maps to an id, and gives the new record the next
		/// free number: if MaxIfcId() returns 41, the record gets id 42.
		/// </summary>
		public static IfcInterceptor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9)
		{
			var maybeGuid = db.GetIfcIdForGuid(globalId_1);
			if (maybeGuid != null) throw new Exception("IfcInterceptor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcInterceptor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// Reads attributes by position from data[1] to data[8]; index 0 is never read here because
		/// the GlobalId arrives as an argument. An index past the end of the list is read as the
		/// token "$", so with a 5-element list, indices 5 through 8 all get "$". A token that fails
		/// to parse logs a warning, clears success and is replaced by a Null entry, so parsing
		/// always continues to the end.
		/// </summary>
		public static (bool, IfcBase) TryInterceptorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string token;
			token = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(token, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				name_3 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(token, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				description_4 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(token, out objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				objectType_5 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(token, out objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(token, out representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				representation_7 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(token, out tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				tag_8 = new Entry<IfcId>(DataEntry.Null , IfcId.Null);
			}
			token = 8 < data.Count ? data[8] : "$";
			// The fallback for the enum attribute pairs DataEntry.Null with
			// IfcInterceptorTypeEnum.NULL instead of IfcId.Null.
			Entry<IfcInterceptorTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(token, out predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.WARNING, "IfcInterceptor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInterceptorTypeEnum> from " + token);
				predefinedType_9 = new Entry<IfcInterceptorTypeEnum>(DataEntry.Null , IfcInterceptorTypeEnum.NULL);
			}
			// The record is built and registered even when success is false, so the caller gets a
			// usable object together with the failure flag.
			return (success, new IfcInterceptor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them, so the output can be
			// parsed again by TryInterceptorFromIfcString. Name, Description, ObjectType and Tag
			// go through SelectToIfcString with the database, and the rest go through ToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCINTERCEPTOR("
+ global::ImportIO.ToIfcString(GlobalId) + ","
+ ImportIO.ToIfcString(OwnerHistory) + ","
+ ImportIO.SelectToIfcString(Name, Database) + ","
+ ImportIO.SelectToIfcString(Description, Database) + ","
+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
+ ImportIO.ToIfcString(ObjectPlacement) + ","
+ ImportIO.ToIfcString(Representation) + ","
+ ImportIO.SelectToIfcString(Tag, Database) + ","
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
		/// Remaps this record's id and every id-bearing field through map. GlobalId and
		/// PredefinedType carry over unchanged, and the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idCopy = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> nameCopy_3 = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionCopy_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectTypeCopy_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacementCopy_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representationCopy_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tagCopy_8 = Tag.IfcIdCopy(map);
			new IfcInterceptor(other, idCopy, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType);
		}
		/// <summary>
		/// Differs from SameContent only by also requiring equal GlobalId and OwnerHistory; a
		/// record of any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (((object)item as IfcInterceptor) is var typedItem_src && typedItem_src != null) {
			if (GlobalId != typedItem_src.GlobalId) return false;
			if (OwnerHistory != typedItem_src.OwnerHistory) return false;
			return SameContent(typedItem_src);
		}			
			return false;
		}
		/// <summary>
		/// Compares exactly the fields fed to ComputeContentHash, so records that compare equal
		/// here also have equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (((object)item as IfcInterceptor) is var typedItem_src && typedItem_src != null) { 
			if (Name != typedItem_src.Name) return false;
			if (Description != typedItem_src.Description) return false;
			if (ObjectType != typedItem_src.ObjectType) return false;
			if (ObjectPlacement != typedItem_src.ObjectPlacement) return false;
			if (Representation != typedItem_src.Representation) return false;
			if (Tag != typedItem_src.Tag) return false;
			if (PredefinedType != typedItem_src.PredefinedType) return false;
			return true;
		}	
			return false;
		}
		/// <summary>
		/// The enum adds its Data state byte, and its value byte only when Data is Value, so two
		/// Null entries hash alike whatever enum value they hold. Adding or reordering a field here
		/// must be matched in SameContent to keep hash and equality consistent.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9){Crc32 hasher = new Crc32(); ImportIO.Add(hasher, name_3); ImportIO.Add(hasher, description_4); ImportIO.Add(hasher, objectType_5); ImportIO.Add(hasher, objectPlacement_6); ImportIO.Add(hasher, representation_7); ImportIO.Add(hasher, tag_8); hasher.Add((byte)predefinedType_9.Data); if(predefinedType_9.Data == DataEntry.Value) hasher.Add((byte)predefinedType_9.Value); return hasher.Inverse;}
		/// <summary>
		/// Returns an empty sequence, so this record is not attached as an add-on to any other
		/// record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike the content hash, each reference field goes through AddDeepHash with this
		/// record's database and the add-on map, and the enum is hashed as in ComputeContentHash.
		/// The hash ends with the add-on list stored under this record's IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hasher = new Crc32();
			ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
			hasher.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
			// With addOns null, or no entry for this IfcId, the set hash is computed from a null
			// list.
			var hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Checks the same fields in the same order as DeepHash and stops at the first mismatch.
		/// The enum is compared directly, and each side's add-on list is looked up by its own IfcId
		/// in its own map before the two lists are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			var typedItem = item as IfcInterceptor;
			if(typedItem == null) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if(this.PredefinedType != typedItem.PredefinedType) return false;
			var hasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnList) ? thisAddOnList : null;
			var otherAddOns= itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemAddOnList) ? itemAddOnList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, hasAddOns, thisAddOns, typedItem.Database, otherAddOns, itemAddOns, true);
		}
	}
}
