/*
 * Models a roof occurrence entity: it builds the record, registers it in an IfcDatabase, writes it
 * back as one STEP text line, and compares or hashes it against other records. Every construction
 * path ends in the public constructor. That constructor first computes a CRC32 content hash over
 * Name through PredefinedType and then calls AddToDatabase, so the new object is in the database
 * as soon as it exists. Spawn makes a new record with a fresh id, TryRoofFromIfcString rebuilds
 * one from parsed fields, and AddCopyTo re-creates one in another database. The equality pair and
 * DeepHash/DeepEquals all walk the same field list, so the hash and the equality checks must
 * change together.
 */
namespace NotIfc.Ifc4x3Add2;
using Obtevia;
using NotIfc;
using System.Collections.Generic;
using Messages = global::Obtevia.Messages;

public sealed class IfcRoof: IfcBuiltElement
{
	/// <summary>
	/// The roof kind carried as an Entry. Its Data tag says whether a value is present, and only
	/// then does Value count in hashing.
	/// </summary>
	public readonly Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> PredefinedType;

	

	public override IfcClassId ClassId() { return IfcClassId.IfcRoof; }

	/// <summary>
	/// Public path: the content hash is computed from the field values before the object exists,
	/// and AddToDatabase runs only after the private constructor has assigned every field. GlobalId
	/// and OwnerHistory are left out of the hash, so two roofs differing only in those fields get
	/// the same content hash.
	/// </summary>
	public IfcRoof( IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_9 )
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }

	/// <summary>
	/// Only assigns fields. Without the public constructor around it, the object is neither hashed
	/// from its own arguments nor registered.
	/// </summary>
	private IfcRoof( IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_9, uint contentHash )
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
	{
		this.PredefinedType = predefinedType_9;
	}

	public static IfcRoof Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_9)
	{
		// Rejects a guid the database already maps to an id by throwing a plain System.Exception,
		// so nothing is created or registered in that case.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcRoof.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// Takes the next id after the current maximum. For example, if MaxIfcId() returns 41, the
		// roof gets id 42.
		return new IfcRoof(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	}

	/// <summary>
	/// Rebuilds a roof from the parsed STEP argument list. Position 0 is not read here because the
	/// global id arrives already parsed as globalId_1. A bad field does not stop the import: it is
	/// logged, replaced by a null entry, and reported through the returned success flag.
	/// </summary>
	public static (bool success, IfcBase item) TryRoofFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
	{
		bool success = true;
		string s;
		// Positions past the end of data are read as "$", so a short list, say 5 items, still
		// fills the fields from positions 5 to 8.
		s = 1 < data.Count ? data[1] : "$";
		// On failure the warning names the entity id and the raw text, success drops to false, and
		// the field becomes a Null entry holding IfcId.Null. The same pattern repeats for every
		// field below.
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
		s = 8 < data.Count ? data[8] : "$";
		// The enum fallback is a Null entry with IfcRoofTypeEnum.NULL, mirroring the id fallback
		// above.
		if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Warning, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRoofTypeEnum> from " + s); predefinedType_9 = new Entry<IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL); }
		// The object is built and registered even when success is false, so callers get a partly
		// nulled record rather than nothing.
		IfcRoof roof = new IfcRoof(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		return (success, roof);
	}

	public override string ToString()
	{
		// Arguments follow the entity's attribute order. Name, Description, ObjectType and Tag go
		// through SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
		// Representation are written as plain references.
		return
			  ImportIO.ToIfcString(this.IfcId) + "=" + " IFCROOF("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
			+ ImportIO.ToIfcString(ObjectPlacement) + ","
			+ ImportIO.ToIfcString(Representation) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ")" + ";";
	}

	/// <summary>
	/// PredefinedType is an enum and holds no id, so this adds nothing to what the base chain
	/// reports.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		// Every id-valued field is remapped through map. GlobalId and PredefinedType carry no ids
		// and are passed on unchanged.
		IfcId newIfcId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> newName = Name.IfcIdCopy(map);
		Entry<IfcId> newDescription = Description.IfcIdCopy(map);
		Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
		Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
		Entry<IfcId> newTag = Tag.IfcIdCopy(map);
		// The result is discarded on purpose: the public constructor registers the copy in other.
		new IfcRoof(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
	}

	public override bool SameData(IIfcBase item)
	{
		if (item is null) return false;
		// Identity fields are checked first; only when GlobalId and OwnerHistory match does the
		// content comparison run.
		if ((item is IfcRoof o) && (GlobalId == o.GlobalId) && (OwnerHistory == o.OwnerHistory)) return SameContent(o);
		return false;
	}

	public override bool SameContent(IIfcBase item)
	{
		if (item is null) return false;
		// Compares exactly the fields that ComputeContentHash covers, using the Entry == operator
		// for each.
		if ((item is IfcRoof o) && (Name == o.Name) && (Description == o.Description) && (ObjectType == o.ObjectType) && (ObjectPlacement == o.ObjectPlacement) && (Representation == o.Representation) && (Tag == o.Tag) && (PredefinedType == o.PredefinedType)) return true;
		return false;
	}

	private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcRoofTypeEnum> predefinedType_9 )
	{
		Obtevia.Crc32 crc32 = new Obtevia.Crc32();
		ImportIO.Add(crc32, name_3);
		ImportIO.Add(crc32, description_4);
		ImportIO.Add(crc32, objectType_5);
		ImportIO.Add(crc32, objectPlacement_6);
		ImportIO.Add(crc32, representation_7);
		ImportIO.Add(crc32, tag_8);
		// The Data tag byte is always added, and the value byte only when a value is present. An
		// unset entry therefore hashes the same whatever its stored Value holds.
		crc32.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value)
		{
			crc32.Add((byte)predefinedType_9.Value);
		
		}
		return crc32.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo()
	{
		return System.Linq.Enumerable.Empty<IfcId>();
	}

	
	/// <summary>
	/// Unlike the content hash, each referenced item is hashed through the database by what it
	/// points to, so equal structures in different databases can hash alike despite different ids.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Obtevia.Crc32 crc32 = new Obtevia.Crc32();
		crc32.AddDeepHash( (IfcDataStorage)Database, Name, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, Description, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, ObjectType, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, ObjectPlacement, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, Representation, addOns);
		crc32.AddDeepHash( (IfcDataStorage)Database, Tag, addOns);
		crc32.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		{
			crc32.Add((byte)PredefinedType.Value);
		
		}
		// Items registered as add-ons to this roof are folded in as well. A missing dictionary or
		// entry passes null.
		List<IfcId> list = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null;
		crc32.Add(Database.DeepHashExpressSet(list, addOns, true));
		return crc32.Inverse;
	}

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null ) return false;
		if ( item is not IfcRoof o ) return false;
		// Field checks run in the same order as DeepHash and stop at the first mismatch. Each
		// reference is resolved in its own object's database.
		if (!((IfcDataStorage)Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.ObjectType, thisAddOns, (IfcDataStorage)o.Database, o.ObjectType, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.ObjectPlacement, thisAddOns, (IfcDataStorage)o.Database, o.ObjectPlacement, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.Representation, thisAddOns, (IfcDataStorage)o.Database, o.Representation, itemAddOns)) return false;
		if (!((IfcDataStorage)Database).DeepEquals(this.Tag, thisAddOns, (IfcDataStorage)o.Database, o.Tag, itemAddOns)) return false;
		// The enum carries no reference, so a direct comparison suffices.
		if (this.PredefinedType != o.PredefinedType) return false;
		List<IfcId> thisAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l)) ? l : null;
		List<IfcId> itemAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> m)) ? m : null;
		// Both records must also have equivalent add-on sets, looked up under each side's own id.
		return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, o.Database, itemAddOnList, itemAddOns, true);
	}

}
