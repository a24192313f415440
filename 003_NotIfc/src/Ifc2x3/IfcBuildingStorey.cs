/*
 * Holds one record of this entity type, which adds Elevation to the inherited spatial attributes.
 * Records come from Spawn, from a split text line or from AddCopyTo. All three paths pass through
 * the public constructor, which hashes the content and registers the object. ToString writes
 * fields in the parser's order. SameData and SameContent compare fields directly, while DeepHash
 * and DeepEquals resolve references and add-on lists through each record's own database.
 */
using System;
using System.Collections.Generic;
using Obtevia;


namespace NotIfc.Ifc2x3 {
public sealed class IfcBuildingStorey : IfcSpatialStructureElement
{
	/// <summary>
	/// Kept as an Entry, so a missing elevation is a DataEntry.Null flag rather than a sentinel
	/// number.
	/// </summary>
	public readonly Entry<double> Elevation;
	public override IfcClassId ClassId() {
		return IfcClassId.IfcBuildingStorey;
	}

	/// <summary>
	/// Field assignment in the private constructor finishes before AddToDatabase. The hash covers
	/// name through elevation but not globalId or ownerHistory.
	/// </summary>
	public
	IfcBuildingStorey(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10))
	{
		// Reached by Spawn, by parsing and by AddCopyTo, so each of them registers the new record.
		AddToDatabase();
	}

	/// <summary>
	/// Only assigns Elevation after the base call. It does not register and is used only by
	/// chaining.
	/// </summary>
	private IfcBuildingStorey(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
	{
		this.Elevation = elevation_10;
	}

    /// <summary>
    /// Throws when the guid is already known. Otherwise the id is one past MaxIfcId(): a database
    /// whose maximum is 7 gives id 8.
    /// </summary>
    public static IfcBuildingStorey Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10) {
		if(db.GetIfcIdForGuid(globalId_1) != null) {
			throw new Exception("IfcBuildingStorey.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		return new IfcBuildingStorey(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10);
    }

    /// <summary>
    /// Indices 1 to 9 map to ownerHistory through elevation; index 0 is not read. Fields past the
    /// list end become "$". A failed field is logged, given a Null-flagged fallback and clears
    /// succeed, and parsing continues.
    /// </summary>
    public static (bool succeeded, IfcBase value) TryBuildingStoreyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
        string source;
        bool succeed = true;
        source = (1 < data.Count) ? data[1] : "$";
        Entry<IfcId> ownerHistory_2;
        if (!ImportIO.TryFromIfcString(source, out ownerHistory_2)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (2 < data.Count) ? data[2] : "$";
        Entry<IfcId> name_3;
        if (!ImportIO.TryFromIfcString(source, out name_3)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (3 < data.Count) ? data[3] : "$";
        Entry<IfcId> description_4;
        if (!ImportIO.TryFromIfcString(source, out description_4)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (4 < data.Count) ? data[4] : "$";
        Entry<IfcId> objectType_5;
        if (!ImportIO.TryFromIfcString(source, out objectType_5)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (5 < data.Count) ? data[5] : "$";
        Entry<IfcId> objectPlacement_6;
        if (!ImportIO.TryFromIfcString(source, out objectPlacement_6)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (6 < data.Count) ? data[6] : "$";
        Entry<IfcId> representation_7;
        if (!ImportIO.TryFromIfcString(source, out representation_7)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (7 < data.Count) ? data[7] : "$";
        Entry<IfcId> longName_8;
        if (!ImportIO.TryFromIfcString(source, out longName_8)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + source);
            longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        source = (8 < data.Count) ? data[8] : "$";
        Entry<IfcElementCompositionEnum> compositionType_9;
        if (!ImportIO.TryFromIfcString(source, out compositionType_9)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElementCompositionEnum> from " + source);
            compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
        }
        source = (9 < data.Count) ? data[9] : "$";
        Entry<double> elevation_10;
        if (!ImportIO.TryFromIfcString(source, out elevation_10)) {
            succeed = false;
            Messages.Handle(Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + source);
            // The 0.0 value comes with DataEntry.Null, so it marks an absent entry, not a parsed
            // elevation of zero.
            elevation_10 = new Entry<double>(DataEntry.Null, 0.0);
        }

        // Built and registered whether or not every field parsed.
        return (succeed, new IfcBuildingStorey(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10));
    }

	public override string ToString()
	{
		// ObjectPlacement and Representation are written with ToIfcString. Name, Description,
		// ObjectType and LongName are written with SelectToIfcString, which is given the Database.
		return this.IfcId.ToIfcString() + @"= IFCBUILDINGSTOREY(" + global::ImportIO.ToIfcString(GlobalId) + @"," + OwnerHistory.ToIfcString() + @"," + Name.SelectToIfcString(Database) + @"," + Description.SelectToIfcString(Database) + @"," + ObjectType.SelectToIfcString(Database) + @"," + ObjectPlacement.ToIfcString() + @"," + Representation.ToIfcString() + @"," + LongName.SelectToIfcString(Database) + @"," + CompositionType.ToIfcString() + @"," + Elevation.ToIfcString() + ");";
	}

    /// <summary>
    /// No references beyond the base; CompositionType and Elevation are values, not ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        foreach(IfcId referencedObject in base.ReferencedIfcIds()) {
            yield return referencedObject;
        }
        yield break;
    }

    /// <summary>
    /// Id-carrying entries and this record's own id are remapped through map. CompositionType and
    /// Elevation are value entries and are copied as they are. The copy registers itself in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        IfcId thisIfcId_0 = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
        Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
        Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
        Entry<IfcId> objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
        Entry<IfcId> representation_7 = this.Representation.IfcIdCopy(map);
        Entry<IfcId> longName_8 = this.LongName.IfcIdCopy(map);
        new IfcBuildingStorey(other, thisIfcId_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, Elevation);
    }

    /// <summary>
    /// Same GlobalId and OwnerHistory first, then the content check.
    /// </summary>
    public override bool SameData(IIfcBase item) {
        if(item != null) {
            IfcBuildingStorey o = item as IfcBuildingStorey;
            if(o != null && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory) {
                return SameContent(o);
            }
        }
        return false;
    }

    /// <summary>
    /// Covers exactly the fields hashed by ComputeContentHash. A field added to one of the two must
    /// be added to the other, or records that compare equal may hash differently.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
        if(item != null) {
            IfcBuildingStorey o = item as IfcBuildingStorey;
            if(o != null && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && LongName == o.LongName && CompositionType == o.CompositionType && Elevation == o.Elevation) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// CRC32 over the fields in declaration order. CompositionType adds its flag byte, plus a value
    /// byte only when the flag is Value; Elevation is added after it.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevation_10)
    {
        Crc32 crc = new Crc32();
        ImportIO.Add(crc, name_3);
        ImportIO.Add(crc, description_4);
        ImportIO.Add(crc, objectType_5);
        ImportIO.Add(crc, objectPlacement_6);
        ImportIO.Add(crc, representation_7);
        ImportIO.Add(crc, longName_8);
        crc.Add((byte)compositionType_9.Data);
        if (compositionType_9.Data == DataEntry.Value) {
            crc.Add((byte)compositionType_9.Value);
        }
        ImportIO.Add(crc, elevation_10);
        return crc.Inverse;

    }

	/// <summary>
	/// No add-on targets come from this type.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() {
		yield break;
	}

	/// <summary>
	/// Get a value reflecting the data of the item. Also used to speed up DeepEquals.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		// Reference fields are hashed through the database, so referenced records feed the result.
		// CompositionType and Elevation are added directly, as in the content hash.
		Crc32 hasher = new Crc32();
		/* Calculate hash of attributes by stepping through all attributes in the order above */
		/* Non referenced properties can be just added, otherwise use AddDeepHash function */
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Name, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Description, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.Representation, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, this.LongName, addOns);
		hasher.Add((byte)this.CompositionType.Data);
		if (this.CompositionType.Data == DataEntry.Value) {
			hasher.Add((byte)this.CompositionType.Value);
		}
		ImportIO.Add(hasher, this.Elevation);

		// Yields null when addOns is null or lacks this IfcId. The null list still goes into the
		// set hash.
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
		// Null or a different class never matches.
		if (item == null) {
			return false;
		}

		if (!(item is IfcBuildingStorey other)) {
			return false;
		}

		// Each side resolves its own references in its own database. The checks stop at the first
		// mismatching field, in the same order as DeepHash.
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns,
				other.Database, other.Name, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns,
				other.Database, other.Description, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns,
				other.Database, other.ObjectType, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns,
				other.Database, other.ObjectPlacement, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns,
				other.Database, other.Representation, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(this.Database, this.LongName, thisAddOns,
				other.Database, other.LongName, itemAddOns)) {
			return false;
		}
		// Value fields are compared directly without database lookups.
		if (this.CompositionType != other.CompositionType) {
			return false;
		}
		if (this.Elevation != other.Elevation) {
			return false;
		}

		// Each add-on list is found under its own record's IfcId, with null for a missing
		// dictionary or key.
		List<IfcId> thisAddOnsAddOn, thisAddOnsEntry =
			thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsAddOn) ? thisAddOnsAddOn : null,
			itemAddOnsAddOn, itemAddOnsEntry =
			itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOnsAddOn) ? itemAddOnsAddOn : null;
		// The final result depends on the two add-on lists matching as sets.
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsEntry, thisAddOns,
			other.Database, itemAddOnsEntry, itemAddOns, callAsAddOn: true);
	}

}
}
