/*
 * Represents one fan type entity held in an IfcDatabase and moves it between a line of text, a
 * database and comparisons. Spawn, TryFanTypeFromIfcString and AddCopyTo all create it through the
 * public constructor, which hashes the content and then calls AddToDatabase. SameData and
 * SameContent compare references by id. DeepHash and DeepEquals follow references through the
 * database and also include the add-ons registered for the entity. The content hash, SameContent,
 * DeepHash and DeepEquals cover the same attributes in the same order, so an attribute added to
 * one must be added to all.
 */
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcFanType : IfcFlowMovingDeviceType
{
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcFanType;
	}

	/// <summary>
	/// An Entry carries a null/value flag (Data) together with the value, and the hashes count the
	/// value only when Data is DataEntry.Value.
	/// </summary>
	public readonly Entry<IfcFanTypeEnum> PredefinedType;

	/// <summary>
	/// ComputeContentHash runs on the arguments before the base constructor does, and the body
	/// registers the entity only after every field, including PredefinedType, has been set.
	/// </summary>
	public IfcFanType(IfcDatabase database, IfcId id,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> applicableOccurrence_5,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
		Entry<IfcId> tag_8,
		Entry<IfcId> elementType_9,
		Entry<IfcFanTypeEnum> predefinedType_10)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Takes the precomputed hash so the hash can be produced as a constructor argument. It does
	/// not register the entity, so it is reached only through the public constructor.
	/// </summary>
	private IfcFanType(IfcDatabase database, IfcId id,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> applicableOccurrence_5,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
		Entry<IfcId> tag_8,
		Entry<IfcId> elementType_9,
		Entry<IfcFanTypeEnum> predefinedType_10,
		uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
	}

	/// <summary>
	/// Registers a new fan type under id MaxIfcId() + 1, so if the highest id is 41 the new id is
	/// 42. A GUID that the database already contains makes it throw instead of creating a
	/// duplicate.
	/// </summary>
	public static IfcFanType Spawn(IfcDatabase db,
		Obtevia.QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> applicableOccurrence_5,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
		Entry<IfcId> tag_8,
		Entry<IfcId> elementType_9,
		Entry<IfcFanTypeEnum> predefinedType_10)
	{
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
		{
			throw new System.Exception("IfcFanType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		else
		{
			return new IfcFanType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
	}

	/// <summary>
	/// Index 0 of data is not read here, because globalId_1 arrives already parsed. Indices 1 to 9
	/// map in order to the attributes after it. A field that fails to parse is logged as an error
	/// and replaced by a null entry, so the entity is still created and registered. The returned
	/// flag is true only if every field parsed.
	/// </summary>
	public static (bool, IfcBase) TryFanTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
	{
		string str;
		bool all = true;
		// A short list yields "$" for absent fields instead of an index error. For example, with
		// five items, indices 5 to 9 are all read as "$".
		str = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			// The fallback lets construction go on, and the failure is reported through all rather
			// than through an exception.
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(str, out name_3))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(str, out description_4))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> applicableOccurrence_5;
		if (!ImportIO.TryFromIfcString(str, out applicableOccurrence_5))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 5 < data.Count ? data[5] : "$";
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
		if (!ImportIO.TryFromIfcString(str, out hasPropertySets_6))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
			// Collection attributes fall back to the shared empty id collection, not to null.
			hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		str = 6 < data.Count ? data[6] : "$";
		Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
		if (!ImportIO.TryFromIfcString(str, out representationMaps_7))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
			representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		str = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> tag_8;
		if (!ImportIO.TryFromIfcString(str, out tag_8))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 8 < data.Count ? data[8] : "$";
		Entry<IfcId> elementType_9;
		if (!ImportIO.TryFromIfcString(str, out elementType_9))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str);
			elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		str = 9 < data.Count ? data[9] : "$";
		Entry<IfcFanTypeEnum> predefinedType_10;
		if (!ImportIO.TryFromIfcString(str, out predefinedType_10))
		{
			all = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcFanTypeEnum> from " + str);
			// The enum fallback pairs a Null flag with the NULL member.
			predefinedType_10 = new Entry<IfcFanTypeEnum>(DataEntry.Null, IfcFanTypeEnum.NULL);
		}
		// The public constructor adds the entity to database even when all is false.
		return (all, new IfcFanType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
	}

	/// <summary>
	/// Emits the id, "= IFCFANTYPE(", the attributes in parse order separated by commas, and ");".
	/// Name, Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString
	/// with the database, and the rest go through ToIfcString.
	/// </summary>
	public override string ToString()
	{
		return ImportIO.ToIfcString(this.IfcId) + "= IFCFANTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	}

	/// <summary>
	/// PredefinedType holds no id, so this type adds no references beyond the base ones.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	/// <summary>
	/// Recreates this entity in other, with its own id and every reference translated through map.
	/// GlobalId and PredefinedType carry over unchanged, and the public constructor registers the
	/// copy in other.
	/// </summary>
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Despite its name, this holds the mapped IfcId of this entity, which is passed below as
		// the id argument.
		var globalId_2 = SharedExtensions.IfcIdCopy(this.IfcId, map);
		var ownerHistory_3 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_4 = ImportExtensions.IfcIdCopy(Name, map);
		var description_5 = ImportExtensions.IfcIdCopy(Description, map);
		var applicableOccurrence_6 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
		var hasPropertySets_7 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
		var representationMaps_8 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
		var tag_9 = ImportExtensions.IfcIdCopy(Tag, map);
		var elementType_10 = ImportExtensions.IfcIdCopy(ElementType, map);
		new IfcFanType(other, globalId_2, GlobalId, ownerHistory_3, name_4, description_5, applicableOccurrence_6, hasPropertySets_7, representationMaps_8, tag_9, elementType_10, PredefinedType);
	}

	/// <summary>
	/// Needs another fan type with the same GlobalId and OwnerHistory, after which it defers to
	/// SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcFanType x && GlobalId == x.GlobalId
		&& OwnerHistory == x.OwnerHistory)
		{
			return SameContent(x);
		}
		else return false;
	}

	/// <summary>
	/// Compares every attribute except GlobalId and OwnerHistory, so references match only when
	/// they hold the same ids. HasPropertySets uses the set comparison and RepresentationMaps the
	/// plain one, which is how ComputeContentHash adds them.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcFanType x && Name == x.Name
		&& Description == x.Description
		&& ApplicableOccurrence == x.ApplicableOccurrence
		&& ImportExtensions.ContentEqualsExpressSet(HasPropertySets, x.HasPropertySets)
		&& ImportExtensions.ContentEquals(RepresentationMaps, x.RepresentationMaps)
		&& Tag == x.Tag
		&& ElementType == x.ElementType
		&& PredefinedType == x.PredefinedType)
		{
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Hashes the attributes that SameContent compares, so entities equal by SameContent get equal
	/// hashes. For PredefinedType the flag byte is always added and the value byte only when the
	/// flag is DataEntry.Value, so two null entries hash alike.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10)
	{
		var crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, applicableOccurrence_5);
		ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
		ImportExtensions.Add(crc, representationMaps_7);
		ImportIO.Add(crc, tag_8);
		ImportIO.Add(crc, elementType_9);
		crc.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
		crc.Add((byte)predefinedType_10.Value);
		return crc.Inverse;
	}

	/// <summary>
	/// A fan type attaches to no other entity as an add-on.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
	{
		return System.Linq.Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Hashes attributes by following references through Database rather than by raw id. It then
	/// folds in a set hash of the add-ons listed under this entity's id, passing null when addOns
	/// is null or has no entry for it.
	/// </summary>
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		crc.Add((byte)PredefinedType.Value);
		System.Collections.Generic.List<IfcId>? theseAddOns;
		theseAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out theseAddOns) ? theseAddOns : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Checks the type first and then each attribute across the two databases, returning false at
	/// the first difference. PredefinedType is compared directly because it holds no reference.
	/// Last, the add-on lists of the two sides, each looked up by that side's own id, are compared
	/// as sets.
	/// </summary>
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		System.Collections.Generic.List<IfcId>? thatAddOns;
		if (item is not IfcFanType x) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) return false;
		if (PredefinedType != x.PredefinedType) return false;
		System.Collections.Generic.List<IfcId>? theseAddOns;
		theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out theseAddOns) ? theseAddOns : null;
		thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out thatAddOns) ? thatAddOns : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, x.Database, thatAddOns, itemAddOns, true);
	}
}
}
