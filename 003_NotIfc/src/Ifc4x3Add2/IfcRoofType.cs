/*
 * Models a roof type definition entity. It follows the same lifecycle as the occurrence class:
 * construct, hash, register, serialize, copy and compare. It adds two id collections,
 * HasPropertySets and RepresentationMaps, plus ElementType. The public constructor computes a
 * CRC32 over Name through PredefinedType before calling AddToDatabase, and SameContent, DeepHash
 * and DeepEquals visit the same field list. HasPropertySets is handled everywhere by the
 * ExpressSet variants of each helper, and RepresentationMaps by the plain collection variants.
 * Keeping those two choices consistent across hashing and equality is what holds the hash and
 * equality results in agreement.
 */
namespace NotIfc.Ifc4x3Add2;
using Obtevia;
using NotIfc;
using System.Collections.Generic;
using Messages = global::Obtevia.Messages;

public sealed class IfcRoofType: IfcBuiltElementType
{
	/// <summary>
	/// Kind of roof the type describes. It is hashed by tag byte and, only when set, by value byte.
	/// </summary>
	public readonly Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> PredefinedType;

	

	public override IfcClassId ClassId() { return IfcClassId.IfcRoofType; }

	/// <summary>
	/// The hash is taken from the arguments before the object exists, and registration follows
	/// field assignment. GlobalId and OwnerHistory stay out of the hash.
	/// </summary>
	public IfcRoofType( IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_10 )
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }

	/// <summary>
	/// Assigns PredefinedType after the base chain stores the rest. It neither hashes nor registers
	/// the object.
	/// </summary>
	private IfcRoofType( IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_10, uint contentHash )
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		this.PredefinedType = predefinedType_10;
	}

	public static IfcRoofType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_10)
	{
		// A guid already present in db aborts the call with a System.Exception before any id is
		// used.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcRoofType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one above the database's current maximum. For example, if MaxIfcId()
		// returns 7, the new type gets id 8.
		return new IfcRoofType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}

	/// <summary>
	/// Reads positions 1 to 9 of the parsed argument list, with the global id supplied separately.
	/// Each failing field is logged, nulled and flagged through success, and the object is still
	/// built.
	/// </summary>
	public static (bool success, IfcBase item) TryRoofTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
	{
		bool success = true;
		string s;
		// Missing trailing positions are read as "$", just as explicit ones are.
		s = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 5 < data.Count ? data[5] : "$";
		// A failed collection parse yields a Null entry holding the shared empty id collection
		// rather than a null reference.
		if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		s = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		s = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 9 < data.Count ? data[9] : "$";
		// Falls back to a Null entry with IfcRoofTypeEnum.NULL.
		if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoofType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRoofTypeEnum> from " + s); predefinedType_10 = new Entry<IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL); }
		// Constructed and registered even when some fields failed.
		IfcRoofType roofType = new IfcRoofType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		return (success, roofType);
	}

	public override string ToString()
	{
		// Name, Description, ApplicableOccurrence, Tag and ElementType are written through the
		// select path with the database; OwnerHistory and both collections are written as plain
		// references.
		return
			  ImportIO.ToIfcString(this.IfcId) + "=" + " IFCROOFTYPE("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			+ ImportIO.ToIfcString(HasPropertySets) + ","
			+ ImportIO.ToIfcString(RepresentationMaps) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.SelectToIfcString(ElementType, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ")" + ";";
	}

	/// <summary>
	/// PredefinedType contributes no ids here, so the result is whatever the base chain reports.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		// Each id-bearing field, including both collections, is remapped through map. GlobalId and
		// PredefinedType are reused as they are.
		IfcId newIfcId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> newName = Name.IfcIdCopy(map);
		Entry<IfcId> newDescription = Description.IfcIdCopy(map);
		Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
		// Collections are remapped as whole entries, so a Null collection entry passes through the
		// same call as a filled one.
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
		Entry<IfcId> newTag = Tag.IfcIdCopy(map);
		Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
		// Building through the public constructor is what adds the copy to other; the reference is
		// not kept.
		new IfcRoofType(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
	}

	public override bool SameData(IIfcBase item)
	{
		if (item is null) return false;
		// GlobalId and OwnerHistory must match before the content comparison is consulted.
		if ((item is IfcRoofType o) && (GlobalId == o.GlobalId) && (OwnerHistory == o.OwnerHistory)) return SameContent(o);
		return false;
	}

	public override bool SameContent(IIfcBase item)
	{
		if (item is null) return false;
		// HasPropertySets uses the set comparison and RepresentationMaps the plain one, matching
		// the way ComputeContentHash adds each of them.
		if ((item is IfcRoofType o) && (Name == o.Name) && (Description == o.Description) && (ApplicableOccurrence == o.ApplicableOccurrence) && (HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)) && (RepresentationMaps.ContentEquals(o.RepresentationMaps)) && (Tag == o.Tag) && (ElementType == o.ElementType) && (PredefinedType == o.PredefinedType)) return true;
		return false;
	}

	private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_10 )
	{
		Obtevia.Crc32 crc32 = new Obtevia.Crc32();
		ImportIO.Add(crc32, name_3);
		ImportIO.Add(crc32, description_4);
		ImportIO.Add(crc32, applicableOccurrence_5);
		// HasPropertySets goes through the set-specific hash, while RepresentationMaps below uses
		// the plain collection hash.
		crc32.AddExpressSet(hasPropertySets_6);
		crc32.Add(representationMaps_7);
		ImportIO.Add(crc32, tag_8);
		ImportIO.Add(crc32, elementType_9);
		// The tag byte is always hashed and the value byte only when present, so unset entries
		// hash identically.
		crc32.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
		{
			crc32.Add((byte)predefinedType_10.Value);
		
		}
		return crc32.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo()
	{
		return System.Linq.Enumerable.Empty<IfcId>();
	}

	
	/// <summary>
	/// Referenced items are hashed by content through the database rather than by raw id. The set
	/// variant is again used for HasPropertySets.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Obtevia.Crc32 crc32 = new Obtevia.Crc32();
		crc32.AddDeepHash( (IfcDataStorage)Database, Name, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, Description, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, ApplicableOccurrence, addOns);
		crc32.AddDeepHashExpressSet( Database, HasPropertySets, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, RepresentationMaps, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, Tag, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, ElementType, addOns);
		crc32.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		{
			crc32.Add((byte)PredefinedType.Value);
		
		}
		// Add-ons registered under this type's id are hashed as one more set. Without a dictionary
		// or entry, null is passed.
		List<IfcId> list = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null;
		crc32.Add(Database.DeepHashExpressSet(list, addOns, true));
		return crc32.Inverse;
	}

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null ) return false;
		if ( item is not IfcRoofType o ) return false;
		// Same field order as DeepHash, returning false at the first difference. Each side
		// resolves references in its own database.
		if (!((IfcDataStorage)Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
		// Property sets go through the set form of deep equality, in line with how DeepHash treats
		// them.
		if (!Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.RepresentationMaps, thisAddOns, (IfcDataStorage)o.Database, o.RepresentationMaps, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.Tag, thisAddOns, (IfcDataStorage)o.Database, o.Tag, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.ElementType, thisAddOns, (IfcDataStorage)o.Database, o.ElementType, itemAddOns)) return false;
		// Compared directly because the enum holds no reference.
		if (this.PredefinedType != o.PredefinedType) return false;
		List<IfcId> thisAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null;
		List<IfcId> itemAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> m)) ? m : null;
		// The final result also requires equivalent add-on sets for the two records.
		return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, o.Database, itemAddOnList, itemAddOns, true);
	}

}
