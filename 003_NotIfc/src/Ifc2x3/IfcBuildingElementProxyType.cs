/*
 * Holds one record of this entity type in an IfcDatabase and moves it between text, memory and
 * other databases. Records come from a split text line (TryBuildingElementProxyTypeFromIfcString),
 * from Spawn, or from AddCopyTo. Each path ends in the public constructor. That constructor
 * computes a content hash and registers the object with AddToDatabase. ToString writes the fields
 * back in the same order the parser reads them. SameData and SameContent compare attributes
 * directly. DeepHash and DeepEquals follow references and add-on lists through each object's own
 * database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;


namespace NotIfc.Ifc2x3 {

/// <summary>
/// Adds PredefinedType to the inherited attributes and supplies type-specific parsing, writing,
/// copying, hashing and comparison.
/// </summary>
public sealed class IfcBuildingElementProxyType : IfcBuildingElementType
{
	/// <summary>
	/// The Data flag tells a null entry from one carrying a Value. The hash and the deep hash read
	/// Value only when Data is DataEntry.Value.
	/// </summary>
	public readonly Entry<IfcBuildingElementProxyTypeEnum> PredefinedType;
	public override IfcClassId ClassId() {
		return IfcClassId.IfcBuildingElementProxyType;
	}

	/// <summary>
	/// The chained private constructor runs first, so every field, including PredefinedType, is set
	/// before AddToDatabase. The content hash covers name through predefinedType and leaves out
	/// globalId and ownerHistory.
	/// </summary>
	public
	IfcBuildingElementProxyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	{
		// Every public construction registers itself here, including those made by Spawn, the
		// parser and AddCopyTo.
		AddToDatabase();
	}

	/// <summary>
	/// Takes an already computed hash and only assigns fields. It does not register, so it is
	/// reached only through the public constructor.
	/// </summary>
	private IfcBuildingElementProxyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		this.PredefinedType = predefinedType_10;
	}

    /// <summary>
    /// Refuses a guid the database already maps to an id. Otherwise it takes the next id after the
    /// current maximum: if MaxIfcId() returns 41, the new record gets id 42.
    /// </summary>
    public static IfcBuildingElementProxyType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10) {
		if(db.GetIfcIdForGuid(globalId_1) != null) {
			throw new Exception("IfcBuildingElementProxyType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		return new IfcBuildingElementProxyType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// data[0] is not read here; the guid arrives as globalId_1. Any field beyond data.Count is
    /// replaced by "$" and parsed like text. A field that fails to parse is logged, gets a
    /// DataEntry.Null fallback and clears succeed. Parsing then carries on, so every bad field is
    /// reported in one pass.
    /// </summary>
    public static (bool succeeded, IfcBase value) TryBuildingElementProxyTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
        string source;
        bool succeed = true;
        source = (1 < data.Count) ? data[1] : "$";
        Entry<IfcId> ownerHistory_2;
        if (!ImportIO.TryFromIfcString(source, out ownerHistory_2)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (2 < data.Count) ? data[2] : "$";
        Entry<IfcId> name_3;
        if (!ImportIO.TryFromIfcString(source, out name_3)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (3 < data.Count) ? data[3] : "$";
        Entry<IfcId> description_4;
        if (!ImportIO.TryFromIfcString(source, out description_4)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (4 < data.Count) ? data[4] : "$";
        Entry<IfcId> applicableOccurrence_5;
        if (!ImportIO.TryFromIfcString(source, out applicableOccurrence_5)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (5 < data.Count) ? data[5] : "$";
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
        if (!ImportIO.TryFromIfcString(source, out hasPropertySets_6)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + source);
			// Collection fallbacks use an empty collection rather than a null reference, so later
			// enumeration and hashing still have a list to work on.
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        source = (6 < data.Count) ? data[6] : "$";
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
        if (!ImportIO.TryFromIfcString(source, out representationMaps_7)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + source);
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        source = (7 < data.Count) ? data[7] : "$";
        Entry<IfcId> tag_8;
        if (!ImportIO.TryFromIfcString(source, out tag_8)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (8 < data.Count) ? data[8] : "$";
        Entry<IfcId> elementType_9;
        if (!ImportIO.TryFromIfcString(source, out elementType_9)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (9 < data.Count) ? data[9] : "$";
        Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum> predefinedType_10;
        if (!ImportIO.TryFromIfcString(source, out predefinedType_10)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum> from " + source);
            // The enum fallback pairs DataEntry.Null with the NULL member, so the hash adds only
            // the flag byte for it.
            predefinedType_10 = new Entry<Ifc2x3.IfcBuildingElementProxyTypeEnum>(DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL);
        }

        // The record is built, and so registered, even when succeed is false. The caller gets both
        // the flag and the object.
        return (succeed, new IfcBuildingElementProxyType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

	public override string ToString()
	{
		// Name, Description, ApplicableOccurrence, Tag and ElementType are written with
		// SelectToIfcString, which is given the Database. The other fields are written with
		// ToIfcString. The field order matches the parser's indices 1 to 9.
		return this.IfcId.ToIfcString() + @"= IFCBUILDINGELEMENTPROXYTYPE(" + global::ImportIO.ToIfcString(GlobalId) + @"," + OwnerHistory.ToIfcString() + @"," + Name.SelectToIfcString(Database) + @"," + Description.SelectToIfcString(Database) + @"," + ApplicableOccurrence.SelectToIfcString(Database) + @"," + HasPropertySets.ToIfcString() + @"," + RepresentationMaps.ToIfcString() + @"," + Tag.SelectToIfcString(Database) + @"," + ElementType.SelectToIfcString(Database) + @"," + PredefinedType.ToIfcString() + ");";
	}

    /// <summary>
    /// Yields only the base type's references. PredefinedType holds an enum value, not an id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        foreach(IfcId referencedObject in base.ReferencedIfcIds()) {
            yield return referencedObject;
        }
        yield break;
    }

    /// <summary>
    /// Maps this record's own id and every id-carrying entry through map. GlobalId and
    /// PredefinedType are passed over unchanged. Construction through the public constructor
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        IfcId thisIfcId_0 = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
        Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
        Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
        Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
        Entry<IfcId> elementType_9 = this.ElementType.IfcIdCopy(map);
        new IfcBuildingElementProxyType(other, thisIfcId_0, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    /// <summary>
    /// Requires the same GlobalId and OwnerHistory, then defers to SameContent for all remaining
    /// fields.
    /// </summary>
    public override bool SameData(IIfcBase item) {
        if(item != null) {
            IfcBuildingElementProxyType o = item as IfcBuildingElementProxyType;
            if(o != null && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory) {
                return SameContent(o);
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the same fields, in the same way, as ComputeContentHash: the ExpressSet variant for
    /// HasPropertySets and plain ContentEquals for RepresentationMaps. If a field or comparer
    /// changes here, change the hash to match, or records that compare equal may hash differently.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
        if(item != null) {
            IfcBuildingElementProxyType o = item as IfcBuildingElementProxyType;
            if(o != null && Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets) && RepresentationMaps.ContentEquals(o.RepresentationMaps) && Tag == o.Tag && ElementType == o.ElementType && PredefinedType == o.PredefinedType) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A CRC32 over the attributes in declaration order, returned through Inverse. The enum adds
    /// one byte for its Data flag, and a second byte for its value only when the flag is Value.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10)
    {
        Crc32 crc = new Crc32();
        ImportIO.Add(crc, name_3);
        ImportIO.Add(crc, description_4);
        ImportIO.Add(crc, applicableOccurrence_5);
        ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
        ImportExtensions.Add(crc, representationMaps_7);
        ImportIO.Add(crc, tag_8);
        ImportIO.Add(crc, elementType_9);
        crc.Add((byte)predefinedType_10.Data);
        if (predefinedType_10.Data == DataEntry.Value) {
            crc.Add((byte)predefinedType_10.Value);
        }
        return crc.Inverse;

    }

	/// <summary>
	/// This type contributes no add-on targets.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() {
		yield break;
	}

	/// <summary>
	/// Get a value reflecting the data of the item. Also used to speed up DeepEquals.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		// Reference-bearing attributes go through AddDeepHash with the database and addOns, so
		// referenced records shape the hash. PredefinedType is hashed directly, as in
		// ComputeContentHash.
		Crc32 hasher = new Crc32();
		/* Calculate hash of attributes by stepping through all attributes in the order above */
		/* Non referenced properties can be just added, otherwise use AddDeepHash function */
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Name, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Description, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.ApplicableOccurrence, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, this.HasPropertySets, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.RepresentationMaps, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Tag, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.ElementType, addOns);
		hasher.Add((byte)this.PredefinedType.Data);
		if (this.PredefinedType.Data == DataEntry.Value) {
			hasher.Add((byte)this.PredefinedType.Value);
		}

		// Yields null when addOns is null or has no list under this record's IfcId. That null list
		// is still passed to DeepHashExpressSet.
		List<IfcId> addOnsAddOn, addOnsEntry =
			addOns != null && addOns.TryGetValue(IfcId, out addOnsAddOn) ? addOnsAddOn : null;
		hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsEntry, addOns, callAsAddOn: true));

		/* return hasher instance */
		return hasher.Inverse;
	}

	/// <summary>
	/// Compares two items with a deeper look.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
		IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		// A null item, or one of another class, is never deep-equal.
		if (item == null) {
			return false;
		}

		if (!(item is IfcBuildingElementProxyType other)) {
			return false;
		}

		// Each reference attribute is resolved in its own side's database, so records from two
		// different databases can compare equal. The checks follow DeepHash's order and stop at
		// the first mismatch.
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns,
				other.Database, other.Name, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns,
				other.Database, other.Description, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns,
				other.Database, other.ApplicableOccurrence, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns,
				other.Database, other.HasPropertySets, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns,
				other.Database, other.RepresentationMaps, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns,
				other.Database, other.Tag, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns,
				other.Database, other.ElementType, itemAddOns)) {
			return false;
		}
		// PredefinedType has no references and is compared as a plain entry.
		if (this.PredefinedType != other.PredefinedType) {
			return false;
		}

		// Each side's add-on list is looked up under its own IfcId. A null dictionary or a missing
		// key gives null for that side.
		List<IfcId> thisAddOnsAddOn, thisAddOnsEntry =
			thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsAddOn) ? thisAddOnsAddOn : null,
			itemAddOnsAddOn, itemAddOnsEntry =
			itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOnsAddOn) ? itemAddOnsAddOn : null;
		// With all attributes equal, the result rests on whether the two add-on lists match as
		// sets.
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsEntry, thisAddOns,
			other.Database, itemAddOnsEntry, itemAddOns, callAsAddOn: true);
	}

}
}
