/*
 * Holds one pipe-fitting type record of an IFC database and handles its whole life there: reading
 * it from the parsed fields of a STEP record, creating it fresh with Spawn, writing it back out,
 * copying it into another database, and comparing or hashing it. Every route shown here to a new
 * object ends in the public constructor, which computes a CRC-32 content hash over the fields
 * other than GlobalId and OwnerHistory and then registers the object with AddToDatabase. The
 * shallow checks (SameContent, ComputeContentHash) and the deep checks (DeepHash, DeepEquals) walk
 * the same eight fields in the same order, so changing how one field is handled means changing it
 * in all four.
 */
namespace NotIfc.Ifc4x3Add2
{
    #region Header
    #endregion
    using System;
	using System.Collections.Generic;
	using System.Linq;
	using static global::ImportIO;
	using Obtevia;

	public sealed class IfcPipeFittingType 
		: IfcFlowFittingType
	{
		/// <summary>
		/// Optional enum value whose Data tag tells whether a value is present; both the tag and
		/// the value take part in hashing and equality.
		/// </summary>
		public readonly Entry<IfcPipeFittingTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPipeFittingType;
		}

		/// <summary>
		/// Computes the content hash from the given fields before the base is built, then registers
		/// the finished object in database. The id is taken as given; Spawn, the parser and
		/// AddCopyTo each choose it before calling.
		/// </summary>
		public IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			this.AddToDatabase();
		}
		
		/// <summary>
		/// Only stores the fields and does no registration; being private, it is reached solely
		/// through the public constructor, so every object built by this class ends up in its
		/// database.
		/// </summary>
		private IfcPipeFittingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcPipeFittingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			// A GUID may appear only once per database, and a clash throws instead of returning
			// the entity that already holds it.
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
			{
                throw new Exception("IfcPipeFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// New ids are one past the current maximum: a database whose highest id is 41 gives
			// this object id 42.
			var id = new IfcId(db.MaxIfcId() + 1);
			return new IfcPipeFittingType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses the fields of one record. data[0] is not read here because the GlobalId arrives
		/// already parsed in globalId_1; data[1] to data[9] map in order to the remaining nine
		/// attributes.
		/// </summary>
		public static (bool, IfcBase) TryPipeFittingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// A record with too few fields is padded with "$", the STEP unset marker: a list of 4
			// strings leaves applicableOccurrence through predefinedType (indices 4 to 9) to be
			// parsed from "$".
			var string_3 = 1 < data.Count ? data[1] : "$";
			// A field that fails to parse is logged as an error, marks the result as failed, and
			// is replaced by a Null entry so parsing continues with the next field.
			if (!string_3.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_3); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_4 = 2 < data.Count ? data[2] : "$";
			if (!string_4.TryFromIfcString(out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_4); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_5 = 3 < data.Count ? data[3] : "$";
			if (!string_5.TryFromIfcString(out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_5); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_6 = 4 < data.Count ? data[4] : "$";
			if (!string_6.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_6); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_7 = 5 < data.Count ? data[5] : "$";
			// Collection attributes fall back to the shared empty id collection rather than to a
			// null reference.
			if (!string_7.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + string_7); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var string_8 = 6 < data.Count ? data[6] : "$";
			if (!string_8.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + string_8); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var string_9 = 7 < data.Count ? data[7] : "$";
			if (!string_9.TryFromIfcString(out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_9); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_10 = 8 < data.Count ? data[8] : "$";
			if (!string_10.TryFromIfcString(out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_10); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_11 = 9 < data.Count ? data[9] : "$";
			if (!string_11.TryFromIfcString(out Entry<IfcPipeFittingTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPipeFittingTypeEnum> from " + string_11); predefinedType_10 = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL); }
			// The object is built and registered even when success is false, so the caller
			// receives a partly Null entity together with the flag.
			return (success, new IfcPipeFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them. Name, Description,
			// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString, which is
			// given the database; the other attributes use ToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPIPEFITTINGTYPE(" + this.GlobalId.ToIfcString() + "," + this.OwnerHistory.ToIfcString() + "," + this.Name.SelectToIfcString( Database) + "," + this.Description.SelectToIfcString( Database) + "," + this.ApplicableOccurrence.SelectToIfcString( Database) + "," + this.HasPropertySets.ToIfcString() + "," + this.RepresentationMaps.ToIfcString() + "," + this.Tag.SelectToIfcString( Database) + "," + this.ElementType.SelectToIfcString( Database) + "," + this.PredefinedType.ToIfcString() + ");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			// PredefinedType holds no ids, so the base class's list of references already covers
			// this type.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Recreates this object in other with every id-valued field translated through map, while
		/// GlobalId and PredefinedType carry over unchanged. The copy registers itself through the
		/// public constructor, so nothing has to be returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = this.IfcId.IfcIdCopy(map);
			var ownerHistory = this.OwnerHistory.IfcIdCopy(map);
			var name = this.Name.IfcIdCopy(map);
			var description = this.Description.IfcIdCopy(map);
			var applicableOccurrence = this.ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets = this.HasPropertySets.IfcIdCopy(map);
			var representationMaps = this.RepresentationMaps.IfcIdCopy(map);
			var tag = this.Tag.IfcIdCopy(map);
			var elementType = this.ElementType.IfcIdCopy(map);
			var nc = new IfcPipeFittingType(other, copyId, this.GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, this.PredefinedType);
		}
		
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcPipeFittingType t)
			{
				// Identity fields must match before the content is compared, because SameContent
				// on its own ignores GlobalId and OwnerHistory.
				if (this.GlobalId == t.GlobalId && this.OwnerHistory == t.OwnerHistory)
				{
					return this.SameContent(t);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcPipeFittingType t)
			{
				// HasPropertySets uses the Express-set comparison and RepresentationMaps the plain
				// one, matching how ComputeContentHash, DeepHash and DeepEquals treat the two
				// collections.
				if (this.Name == t.Name && this.Description == t.Description && this.ApplicableOccurrence == t.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) && this.RepresentationMaps.ContentEquals(t.RepresentationMaps) && this.Tag == t.Tag && this.ElementType == t.ElementType && this.PredefinedType == t.PredefinedType )
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Covers exactly the fields SameContent compares, so two objects that have the same
		/// content get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeFittingTypeEnum> predefinedType_10)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The Data tag byte is added first and the value byte only when a value is present, so
			// a Null entry and a set entry hash differently.
			crc32.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_10.Value); }
			return crc32.Inverse;
		}

		/// <summary>
		/// This type attaches to no other entity, so it contributes no add-on links.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return new IfcId[] {};
		}
		
		/// <summary>
		/// Unlike the content hash, this follows referenced ids into the database and hashes what
		/// they point to, so copies with different id numbers but equal referenced data agree.
		/// After its own fields it folds in the hash of the add-on entities that addOns lists under
		/// this id; a null map or a missing entry passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(this.Database, this.Name, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.Description, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns); // Entry<IfcId>
			crc32.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns); // Entry<ReadOnlyCollection<IfcId>>
			crc32.AddDeepHash(this.Database, this.RepresentationMaps, addOns); // Entry<ReadOnlyCollection<IfcId>>
			crc32.AddDeepHash(this.Database, this.Tag, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.ElementType, addOns); // Entry<IfcId>
			crc32.Add((byte)this.PredefinedType.Data); if (this.PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)this.PredefinedType.Value); }
			var addOnToThis = addOns is null ? null : addOns.TryGetValue(this.IfcId, out var localList) ? localList : null;
			crc32.Add(this.Database.DeepHashExpressSet(addOnToThis, addOns, true));
			return crc32.Inverse;
		}
		
		/// <summary>
		/// Walks the fields in DeepHash's order and stops at the first difference; the two objects
		/// may sit in different databases, and each side is resolved with its own add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcPipeFittingType t)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, t.Database, t.Description, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, t.Database, t.ApplicableOccurrence, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, t.Database, t.HasPropertySets, itemAddOns)) { return false; } // Entry<ReadOnlyCollection<IfcId>>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, t.Database, t.RepresentationMaps, itemAddOns)) { return false; } // Entry<ReadOnlyCollection<IfcId>>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, t.Database, t.Tag, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, t.Database, t.ElementType, itemAddOns)) { return false; } // Entry<IfcId>
			// The enum has no references to follow, so direct equality is enough.
			if (this.PredefinedType != t.PredefinedType) return false;
			var addOnToThis = thisAddOns is null ? null : thisAddOns.TryGetValue(this.IfcId, out var localThisList) ? localThisList : null;
			var addOnToItem = itemAddOns is null ? null : itemAddOns.TryGetValue(t.IfcId, out var localItemList) ? localItemList : null;
			// The add-on entities attached to each side must also match deeply for the two objects
			// to count as equal.
			if (!this.Database.DeepEqualsExpressSet(addOnToThis, thisAddOns, t.Database, addOnToItem, itemAddOns, true)) { return false; }
			return true;
		}
	}
	#region Footer
	#endregion
}
