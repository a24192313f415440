/*
 * Holds one kerb type record of an IFC database: the base type fields plus a predefined type enum.
 * Objects are made in three ways, all through the public constructor, which registers each one in
 * its database. Spawn gives a new guid the next free id, TryKerbTypeFromIfcString builds one from
 * the split fields of a record, and AddCopyTo rebuilds one in another database with its ids
 * remapped. A CRC32 over every field except guid and owner history is computed before the base
 * constructor runs. ToString writes the record back, and the Same and Deep methods compare objects
 * shallowly and deeply; the deep ones also take in the add-on objects listed under this id.
 */
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcKerbType : IfcBuiltElementType
{
	/// <summary>
	/// The only field this class adds; its Data tag says whether a value is present, and it holds
	/// no reference to another object.
	/// </summary>
	public readonly Entry<IfcKerbTypeEnum> PredefinedType;
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcKerbType;
	}
	/// <summary>
	/// Computes the content hash from the arguments first, since the base constructor needs it,
	/// then hands everything to the private constructor and registers the finished object with
	/// AddToDatabase. Spawn, parsing and AddCopyTo all come through here, so each new object is
	/// added to its database once.
	/// </summary>
	public IfcKerbType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcKerbTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Only assigns fields and does not register, so it can take the precomputed hash without
	/// adding the object twice.
	/// </summary>
	IfcKerbType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcKerbTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
	}
	/// <summary>
	/// Throws if the guid is already in the database. Otherwise the new object takes the id one
	/// above the current maximum: if the highest id is 41, it gets 42.
	/// </summary>
	public static IfcKerbType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcKerbTypeEnum> predefinedType_10)
	{
		IfcId? ifcIdForGuid = db.GetIfcIdForGuid(globalId_1);
		if (ifcIdForGuid.HasValue)
		{
			throw new global::System.Exception("IfcKerbType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		return new IfcKerbType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}
	/// <summary>
	/// data holds the record's fields in file order. Index 0 is the guid, passed in already as
	/// globalId_1, so reading starts at index 1. A field that fails to parse is logged as an error
	/// and replaced with a null entry, and the returned flag turns false. The object is still built
	/// and registered even then, so callers must check the bool.
	/// </summary>
	public static global::System.ValueTuple<bool, IfcBase> TryKerbTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, global::System.Collections.Generic.List<string> data)
	{
		// Fields past the end of data are read as "$", the STEP null. A record with six fields
		// leaves indices 6 to 9 null.
		string text = ((1 < data.Count) ? data[1] : "$");
		bool flag = true;
		Entry<IfcId> ownerHistory_;
		if (!text.TryFromIfcString(out ownerHistory_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			ownerHistory_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((2 < data.Count) ? data[2] : "$");
		Entry<IfcId> name_;
		if (!text.TryFromIfcString(out name_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((3 < data.Count) ? data[3] : "$");
		Entry<IfcId> description_;
		if (!text.TryFromIfcString(out description_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			description_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((4 < data.Count) ? data[4] : "$");
		Entry<IfcId> applicableOccurrence_;
		if (!text.TryFromIfcString(out applicableOccurrence_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			applicableOccurrence_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((5 < data.Count) ? data[5] : "$");
		Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_;
		if (!text.TryFromIfcString(out hasPropertySets_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
			// A collection that fails to parse falls back to a null entry that still holds an
			// empty id collection, not a null reference.
			hasPropertySets_ = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		text = ((6 < data.Count) ? data[6] : "$");
		Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_;
		if (!text.TryFromIfcString(out representationMaps_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
			representationMaps_ = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		text = ((7 < data.Count) ? data[7] : "$");
		Entry<IfcId> tag_;
		if (!text.TryFromIfcString(out tag_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			tag_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((8 < data.Count) ? data[8] : "$");
		Entry<IfcId> elementType_;
		if (!text.TryFromIfcString(out elementType_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
			elementType_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		text = ((9 < data.Count) ? data[9] : "$");
		Entry<IfcKerbTypeEnum> predefinedType_;
		if (!text.TryFromIfcString(out predefinedType_))
		{
			flag = false;
			global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcKerbType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcKerbTypeEnum> from " + text);
			// An enum that fails to parse becomes a null entry with the NULL member.
			predefinedType_ = new Entry<IfcKerbTypeEnum>(DataEntry.Null, IfcKerbTypeEnum.NULL);
		}
		return new global::System.ValueTuple<bool, IfcBase>(item1: flag, item2: new IfcKerbType(database, id, globalId_1, ownerHistory_, name_, description_, applicableOccurrence_, hasPropertySets_, representationMaps_, tag_, elementType_, predefinedType_));
	}
	public override string ToString()
	{
		// Fields are written in the same order indices 0 to 9 are read by the parser. Name,
		// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
		// the database. The other fields are written with ToIfcString alone.
		return ImportIO.ToIfcString(IfcId) + "= IFCKERBTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}
	public override global::System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		// The enum holds no ids, so the base list of references is complete.
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Every field that carries ids is passed through map. The guid and the predefined type are
	/// copied unchanged. The public constructor registers the new object in other, so the discarded
	/// result is intended.
	/// </summary>
	public override void AddCopyTo(global::System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		IfcId ifcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> entry = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> entry2 = Name.IfcIdCopy(map);
		Entry<IfcId> entry3 = Description.IfcIdCopy(map);
		Entry<IfcId> entry4 = ApplicableOccurrence.IfcIdCopy(map);
		Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> entry5 = HasPropertySets.IfcIdCopy(map);
		Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> entry6 = RepresentationMaps.IfcIdCopy(map);
		Entry<IfcId> entry7 = Tag.IfcIdCopy(map);
		Entry<IfcId> entry8 = ElementType.IfcIdCopy(map);
		_ = new IfcKerbType(other, ifcId, GlobalId, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType);
	}
	public override bool SameData(IIfcBase item)
	{
		// Guid and owner history are checked here and left out of SameContent. Two objects that
		// differ only in these two fields have the same content but not the same data.
		if (item != null && item is IfcKerbType ifcKerbType && !(GlobalId != ifcKerbType.GlobalId) && !(OwnerHistory != ifcKerbType.OwnerHistory))
		{
			return SameContent(ifcKerbType);
		}
		return false;
	}
	public override bool SameContent(IIfcBase item)
	{
		// Compares the same fields that ComputeContentHash hashes. HasPropertySets uses the set
		// helper, while RepresentationMaps uses ContentEquals, matching the helpers used in the
		// hash.
		if (item != null && item is IfcKerbType ifcKerbType && !(Name != ifcKerbType.Name) && !(Description != ifcKerbType.Description) && !(ApplicableOccurrence != ifcKerbType.ApplicableOccurrence) && HasPropertySets.ContentEqualsExpressSet(ifcKerbType.HasPropertySets) && RepresentationMaps.ContentEquals(ifcKerbType.RepresentationMaps) && !(Tag != ifcKerbType.Tag) && !(ElementType != ifcKerbType.ElementType))
		{
			return PredefinedType == ifcKerbType.PredefinedType;
		}
		return false;
	}
	/// <summary>
	/// Hashes the fields that SameContent compares, with the matching helper for each collection,
	/// so objects of equal content get equal hashes.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcKerbTypeEnum> predefinedType_10)
	{
		global::Obtevia.Crc32 crc = new global::Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, applicableOccurrence_5);
		ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
		ImportExtensions.Add(crc, representationMaps_7);
		ImportIO.Add(crc, tag_8);
		ImportIO.Add(crc, elementType_9);
		// The Data tag byte goes in first, and the enum value follows only when the tag is Value.
		// A null entry and one holding a value therefore always feed different bytes.
		crc.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
		{
			crc.Add((byte)predefinedType_10.Value);
		}
		return crc.Inverse;
	}
	public override global::System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
	{
		// A kerb type is never an add-on of another object.
		return global::System.Linq.Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Covers the same fields and helpers as ComputeContentHash, but references are hashed through
	/// ImportDeepComparison with the database and add-on map rather than as stored ids. The hash of
	/// this object's own add-ons is added last.
	/// </summary>
	public override uint DeepHash(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		global::Obtevia.Crc32 crc = new global::Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		{
			crc.Add((byte)PredefinedType.Value);
		}
		// The add-on list is looked up under this object's IfcId. A null map or a missing key
		// passes null.
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null, addOns, true));
		return crc.Inverse;
	}
	/// <summary>
	/// Goes through the same fields and helpers as DeepHash, in the same order, and returns false
	/// at the first difference. Guid and owner history are not compared. Each side's add-on list is
	/// then looked up in its own map under its own IfcId, since the two objects may sit in
	/// different databases with different ids.
	/// </summary>
	public override bool DeepEquals(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
		{
			return false;
		}
		if (!(item is IfcKerbType ifcKerbType))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcKerbType.Database, ifcKerbType.Name, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcKerbType.Database, ifcKerbType.Description, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, ifcKerbType.Database, ifcKerbType.ApplicableOccurrence, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifcKerbType.Database, ifcKerbType.HasPropertySets, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, ifcKerbType.Database, ifcKerbType.RepresentationMaps, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcKerbType.Database, ifcKerbType.Tag, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, ifcKerbType.Database, ifcKerbType.ElementType, itemAddOns))
		{
			return false;
		}
		// The enum holds no reference, so it is compared directly instead of through the deep
		// helpers.
		if (PredefinedType != ifcKerbType.PredefinedType)
		{
			return false;
		}
		global::System.Collections.Generic.List<IfcId> thisAddOns2 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) ? value : null);
		global::System.Collections.Generic.List<IfcId> value2;
		global::System.Collections.Generic.List<IfcId> itemAddOns2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcKerbType.IfcId, out value2)) ? value2 : null);
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, ifcKerbType.Database, itemAddOns2, itemAddOns, true);
	}
}
}
