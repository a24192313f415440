/*
 * Represents one fastener entity in an IfcDatabase, following the same pattern as IfcFanType.
 * Spawn, TryFastenerFromIfcString and AddCopyTo all create it through the public constructor,
 * which computes a content hash and registers the entity. Apart from GlobalId, every attribute is
 * either a single id reference or the PredefinedType enum, so no collection helpers are needed.
 * The content hash, SameContent, DeepHash and DeepEquals walk the same seven attributes in the
 * same order.
 */
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcFastener : IfcElementComponent
{
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcFastener;
	}

	/// <summary>
	/// The predefined kind of fastener, stored together with its null/value flag.
	/// </summary>
	public readonly Entry<IfcFastenerTypeEnum> PredefinedType;

	/// <summary>
	/// Hashes the seven content attributes before chaining, then registers the finished entity
	/// through AddToDatabase.
	/// </summary>
	public IfcFastener(IfcDatabase database, IfcId id,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8,
		Entry<IfcFastenerTypeEnum> predefinedType_9)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Only reachable through the public constructor, and it sets fields without registering the
	/// entity.
	/// </summary>
	private IfcFastener(IfcDatabase database, IfcId id,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8,
		Entry<IfcFastenerTypeEnum> predefinedType_9,
		uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
	{
		PredefinedType = predefinedType_9;
	}

	/// <summary>
	/// Registers a new fastener under id MaxIfcId() + 1, so if the highest id is 7 the new one is
	/// 8. A GUID already in the database throws instead.
	/// </summary>
	public static IfcFastener Spawn(IfcDatabase db,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8,
		Entry<IfcFastenerTypeEnum> predefinedType_9)
	{
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
		{
			throw new System.Exception("IfcFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		else
		{
			return new IfcFastener(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
	}

	/// <summary>
	/// Reads indices 1 to 8 of data into the attributes after the GUID, logging and nulling any
	/// field that fails to parse. The entity is created and registered either way, and the bool is
	/// true only if every field parsed.
	/// </summary>
	public static (bool, IfcBase) TryFastenerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
	{
		string str;
		bool all = true;
		// Absent fields read as "$". For example, with three items, indices 3 to 8 all get "$".
		str = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(str, out name_3))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(str, out description_4))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> objectType_5;
		if (!ImportIO.TryFromIfcString(str, out objectType_5))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 5 < data.Count ? data[5] : "$";
		Entry<IfcId> objectPlacement_6;
		if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 6 < data.Count ? data[6] : "$";
		Entry<IfcId> representation_7;
		if (!ImportIO.TryFromIfcString(str, out representation_7))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> tag_8;
		if (!ImportIO.TryFromIfcString(str, out tag_8))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 8 < data.Count ? data[8] : "$";
		Entry<IfcFastenerTypeEnum> predefinedType_9;
		if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFastener {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcFastenerTypeEnum> from " + str);
			// A failed enum parse yields a Null flag with the NULL member, which
			// ComputeContentHash reduces to the flag byte alone.
			predefinedType_9 = new Entry<IfcFastenerTypeEnum>(DataEntry.Null, IfcFastenerTypeEnum.NULL);
		}
		return (all, new IfcFastener(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
	}

	/// <summary>
	/// Output order matches the parse indices. Name, Description, ObjectType and Tag are written
	/// with SelectToIfcString, while ObjectPlacement and Representation use ToIfcString, as
	/// OwnerHistory does.
	/// </summary>
	public override string ToString()
	{
		return ImportIO.ToIfcString(this.IfcId) + "= IFCFASTENER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}

	/// <summary>
	/// No references beyond the base class, because PredefinedType is not an id.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	/// <summary>
	/// Copies into other with this entity's id and its seven references mapped through map, keeping
	/// GlobalId and PredefinedType as they are. The public constructor registers the copy in other.
	/// </summary>
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// This holds the mapped IfcId of this entity, not a GUID.
		var globalId_2 = SharedExtensions.IfcIdCopy(this.IfcId, map);
		var ownerHistory_3 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_4 = ImportExtensions.IfcIdCopy(Name, map);
		var description_5 = ImportExtensions.IfcIdCopy(Description, map);
		var objectType_6 = ImportExtensions.IfcIdCopy(ObjectType, map);
		var objectPlacement_7 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
		var representation_8 = ImportExtensions.IfcIdCopy(Representation, map);
		var tag_9 = ImportExtensions.IfcIdCopy(Tag, map);
		new IfcFastener(other, globalId_2, GlobalId, ownerHistory_3, name_4, description_5, objectType_6, objectPlacement_7, representation_8, tag_9, PredefinedType);
	}

	/// <summary>
	/// Requires equal GlobalId and OwnerHistory before deferring to SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcFastener x && GlobalId == x.GlobalId
		&& OwnerHistory == x.OwnerHistory)
		{
			return SameContent(x);
		}
		else return false;
	}

	/// <summary>
	/// Compares the seven content attributes by value, so references match only when they hold the
	/// same id.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcFastener x && Name == x.Name
		&& Description == x.Description
		&& ObjectType == x.ObjectType
		&& ObjectPlacement == x.ObjectPlacement
		&& Representation == x.Representation
		&& Tag == x.Tag
		&& PredefinedType == x.PredefinedType)
		{
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Uses the same order as SameContent. The flag byte of PredefinedType is added first, and its
	/// value byte only when a value is present.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFastenerTypeEnum> predefinedType_9)
	{
		var crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		ImportIO.Add(crc, objectPlacement_6);
		ImportIO.Add(crc, representation_7);
		ImportIO.Add(crc, tag_8);
		crc.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value)
		crc.Add((byte)predefinedType_9.Value);
		return crc.Inverse;
	}

	/// <summary>
	/// A fastener is not an add-on of any other entity.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
	{
		return System.Linq.Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Deep-hashes the six referencing content attributes through Database, then the flag and value
	/// of PredefinedType. Last it adds the set hash of this entity's add-on list, passing null when
	/// addOns has no entry for it.
	/// </summary>
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		crc.Add((byte)PredefinedType.Value);
		System.Collections.Generic.List<IfcId>? theseAddOns;
		theseAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out theseAddOns) ? theseAddOns : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Returns false at the first mismatch, checking type, then each attribute across the two
	/// databases, then PredefinedType. Only when all of these match are the two add-on lists, each
	/// found by its own side's id, compared as sets.
	/// </summary>
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		System.Collections.Generic.List<IfcId>? thatAddOns;
		if (item is not IfcFastener x) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
		if (PredefinedType != x.PredefinedType) return false;
		System.Collections.Generic.List<IfcId>? theseAddOns;
		theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out theseAddOns) ? theseAddOns : null;
		thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out thatAddOns) ? thatAddOns : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, x.Database, thatAddOns, itemAddOns, true);
	}
}
}
