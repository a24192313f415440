/*
 * Models a table column entity with five attributes, each an Entry holding one reference into an
 * IfcDatabase: identifier, name, description, unit and reference path. Parsing, Spawn, AddCopyTo
 * and SpawnDeepCopyTo all compute a CRC32 content hash of the five fields before construction.
 * Spawn and SpawnDeepCopyTo build an unregistered probe with that hash to find existing columns of
 * equal content, then accept a match directly or after DeepEquals. The public constructor
 * registers the new object in its database, while the private one only stores fields.
 * ReferencedIfcIds, DeepHash and DeepEquals walk the five fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{

public sealed class IfcTableColumn : IfcBase
{
    public readonly Entry<IfcId> Identifier;
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    /// <summary>
    /// The unit is the only attribute read as a select during parsing, resolved with the database
    /// at hand.
    /// </summary>
    public readonly Entry<IfcId> Unit;
    public readonly Entry<IfcId> ReferencePath;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcTableColumn;
    }

    /// <summary>
    /// Computes the content hash from the five fields, stores them through the private constructor
    /// and then registers the column under the given id. No search for an equal column is made, so
    /// parsing and mapped copying can place the object exactly where they choose.
    /// </summary>
    public IfcTableColumn(
        IfcDatabase database,
        IfcId id,
        Entry<IfcId> identifier_1,
        Entry<IfcId> name_2,
        Entry<IfcId> description_3,
        Entry<IfcId> unit_4,
        Entry<IfcId> referencePath_5)
            : this(
                database,
                id,
                identifier_1,
                name_2,
                description_3,
                unit_4,
                referencePath_5,
                ComputeContentHash(
                    identifier_1,
                    name_2,
                    description_3,
                    unit_4,
                    referencePath_5
                )
            )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Stores fields and hash only; without registration it can serve as the throwaway probe that
    /// Spawn and SpawnDeepCopyTo build with a null database and IfcId.Null.
    /// </summary>
    private IfcTableColumn(
        IfcDatabase database,
        IfcId id,
        Entry<IfcId> identifier_1,
        Entry<IfcId> name_2,
        Entry<IfcId> description_3,
        Entry<IfcId> unit_4,
        Entry<IfcId> referencePath_5,
        uint contentHash)
            : base(database, id, contentHash)
    {
        Identifier = identifier_1;
        Name = name_2;
        Description = description_3;
        Unit = unit_4;
        ReferencePath = referencePath_5;
    }

    /// <summary>
    /// Looks for a column of equal content before creating one, so calling it twice with equal
    /// entries returns the same object rather than two copies.
    /// </summary>
    public static IfcTableColumn Spawn(
        IfcDatabase db,
        Entry<IfcId> identifier_1,
        Entry<IfcId> name_2,
        Entry<IfcId> description_3,
        Entry<IfcId> unit_4,
        Entry<IfcId> referencePath_5)
    {
        uint hash = ComputeContentHash(
            identifier_1,
            name_2,
            description_3,
            unit_4,
            referencePath_5
        );

        var contentCheck = new IfcTableColumn(
            null,
            IfcId.Null,
            identifier_1,
            name_2,
            description_3,
            unit_4,
            referencePath_5,
            hash
        );

        var match = db.ExistingIfcId(contentCheck);
        if (match != null)
        {
            // The lowest matching id is returned, for example 5 out of 9 and 5, and the hit is
            // taken on content hash lookup alone, without the deep comparison SpawnDeepCopyTo
            // performs.
            return (IfcTableColumn)
                db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
        }

        // No content match was found so register a new object
        IfcTableColumn obj = new IfcTableColumn(
            db,
            new IfcId(db.MaxIfcId() + 1),
            identifier_1,
            name_2,
            description_3,
            unit_4,
            referencePath_5,
            hash
        );

        // Registration is explicit here because the private constructor skips it; with MaxIfcId at
        // 41 the new column becomes 42.
        obj.AddToDatabase();
        return obj;
    }

    /// <summary>
    /// Parses the attributes in declaration order. Any that fails is logged with this id and the
    /// text that was tried, clears the returned flag and is replaced by an absent entry with a null
    /// id.
    /// </summary>
    public static (bool, IfcBase) TryTableColumnFromIfcString(
        IfcDatabase database,
        IfcId id,
        QGuid unused,
        List<string> data)
    {
        bool ok = true;

        // Missing trailing attributes are read as "$"; given three strings, unit and reference
        // path are both parsed from "$".
        var identifier_1Str = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(
            identifier_1Str,
            out Entry<IfcId> identifier_1))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTableColumn " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<IfcId> from " + identifier_1Str
            );
            identifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var name_2Str = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(
            name_2Str,
            out Entry<IfcId> name_2))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTableColumn " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<IfcId> from " + name_2Str
            );
            name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var description_3Str = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(
            description_3Str,
            out Entry<IfcId> description_3))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTableColumn " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<IfcId> from " + description_3Str
            );
            description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var unit_4Str = data.Count > 3 ? data[3] : "$";
        // Unlike the other four attributes, the unit goes through TrySelectFromIfcString, which
        // also receives the database.
        if (!ImportIO.TrySelectFromIfcString(
            unit_4Str,
            database,
            out Entry<IfcId> unit_4))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTableColumn " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<SELECT (IfcId)> from " + unit_4Str
            );
            unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var referencePath_5Str = data.Count > 4 ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(
            referencePath_5Str,
            out Entry<IfcId> referencePath_5))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTableColumn " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<IfcId> from " + referencePath_5Str
            );
            referencePath_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }


        // The column is built and registered through the public constructor even when the flag is
        // false, so callers receive a usable object alongside the error state.
        return (
            ok,
            new IfcTableColumn(
                database,
                id,
                identifier_1,
                name_2,
                description_3,
                unit_4,
                referencePath_5
            )
        );
    }

    public override string ToString()
    {
        // Emits the id text, "= IFCTABLECOLUMN(", the five attributes separated by commas and
        // ");". The first four go through SelectToIfcString with the database, while the reference
        // path uses plain ToIfcString.
        return ImportIO.ToIfcString(IfcId) +
               "= IFCTABLECOLUMN" +
               '(' +
               ImportIO.SelectToIfcString(Identifier, Database) +
               ',' +
               ImportIO.SelectToIfcString(Name, Database) +
               ',' +
               ImportIO.SelectToIfcString(Description, Database) +
               ',' +
               ImportIO.SelectToIfcString(Unit, Database) +
               ',' +
               ImportIO.ToIfcString(ReferencePath) +
               ')' +
               ';';
    }

    /// <summary>
    /// Yields each present, non-null reference in attribute order. Absent entries are skipped, and
    /// an id used by two attributes is yielded twice.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        if (Identifier.Data == DataEntry.Value)
        {
            IfcId id1 = Identifier.Value;
            if (!id1.IsNull)
                yield return Identifier.Value;
        }
        if (Name.Data == DataEntry.Value)
        {
            IfcId id1 = Name.Value;
            if (!id1.IsNull)
                yield return Name.Value;
        }
        if (Description.Data == DataEntry.Value)
        {
            IfcId id1 = Description.Value;
            if (!id1.IsNull)
                yield return Description.Value;
        }
        if (Unit.Data == DataEntry.Value)
        {
            IfcId id1 = Unit.Value;
            if (!id1.IsNull)
                yield return Unit.Value;
        }
        if (ReferencePath.Data == DataEntry.Value)
        {
            IfcId id1 = ReferencePath.Value;
            if (!id1.IsNull)
                yield return ReferencePath.Value;
        }
    }

    /// <summary>
    /// Maps this id and each reference through map and builds the column in other through the
    /// public constructor, so it is registered there. No content match is sought, so a duplicate of
    /// an existing equal column is possible.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId copy = IfcId.IfcIdCopy(map);
        Entry<IfcId> identifier_1Copy = Identifier.IfcIdCopy(map);
        Entry<IfcId> name_2Copy = Name.IfcIdCopy(map);
        Entry<IfcId> description_3Copy = Description.IfcIdCopy(map);
        Entry<IfcId> unit_4Copy = Unit.IfcIdCopy(map);
        Entry<IfcId> referencePath_5Copy = ReferencePath.IfcIdCopy(map);

        new IfcTableColumn(
            other,
            copy,
            identifier_1Copy,
            name_2Copy,
            description_3Copy,
            unit_4Copy,
            referencePath_5Copy
        );
    }





    /// <summary>
    /// Deep copy into target that reuses an equal column when one exists there and records every
    /// result in map.
    /// </summary>
    public override void SpawnDeepCopyTo(
        Dictionary<IfcId, IfcId> map,
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target,
        Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // Already mapped means already copied or reused, so a column reached from several
        // referencing objects is handled once per map.
        if (map.ContainsKey(IfcId)) return;

        // Each referenced object is spawned into target first, which turns the copied entries into
        // target ids before the hash and probe are built from them.
        Entry<IfcId> identifier_1Copy = Identifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_2Copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_3Copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> unit_4Copy = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> referencePath_5Copy = ReferencePath.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        uint hash = ComputeContentHash(
            identifier_1Copy,
            name_2Copy,
            description_3Copy,
            unit_4Copy,
            referencePath_5Copy
        );

        var contentCheck = new IfcTableColumn(
            null,
            IfcId.Null,
            identifier_1Copy,
            name_2Copy,
            description_3Copy,
            unit_4Copy,
            referencePath_5Copy,
            hash
        );
        var match = target.ExistingIfcId(contentCheck);

        if (match != null)
        {
            // Hash matches are only candidates. They are checked in ascending id order with
            // DeepEquals, add-ons included, and the first that passes is mapped and returned
            // without copying this column's add-ons.
            foreach (var id in match.OrderBy(x => x.Id))
            {
                var existing = (IfcTableColumn)target.GetObject(id);
                bool deepEquals = DeepEquals(thisAddOns, existing, targetAddOns, false);

                if (deepEquals)
                {
                    map.Add(IfcId, id);
                    return;
                }
            }
        }

        // Without a deep-equal candidate a fresh column takes the next free id in target and is
        // registered explicitly.
        IfcTableColumn copy = new IfcTableColumn(
            target,
            new IfcId(target.MaxIfcId() + 1),
            identifier_1Copy,
            name_2Copy,
            description_3Copy,
            unit_4Copy,
            referencePath_5Copy,
            hash
        );
        copy.AddToDatabase();

        map.Add(IfcId, copy.IfcId);

        // Add-ons recorded for this column in thisAddOns are then copied and attached to the new
        // id; ids with no object in Database are passed over.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId>? addOns))
        {
            if (addOns != null)
            {
                foreach (var addOnObj in addOns.Select(x => Database!.GetObject(x)).Where(x => x != null))
                {
                    addOnObj!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }
    }



    public override void SpawnAddOnTo(
        Dictionary<IfcId, IfcId> map,
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target,
        Dictionary<IfcId, List<IfcId>> targetAddOns,
        IfcId hookId)
    {
        // Nothing to do, no AddOnTo
    }



    /// <summary>
    /// For a column, data equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// Equality of the five entries under the Entry != operator decides the result; id and database
    /// are ignored, so columns in different databases with the same references compare equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcTableColumn obj)) return false;
        if (Identifier != obj.Identifier) return false;
        if (Name != obj.Name) return false;
        if (Description != obj.Description) return false;
        if (Unit != obj.Unit) return false;
        if (ReferencePath != obj.ReferencePath) return false;
        return true;
    }


    /// <summary>
    /// Adds the five entries to one CRC32 in attribute order and returns its inverse. Changing the
    /// fields or their order here or in SameContent without the other breaks lookup of equal
    /// content.
    /// </summary>
    private static uint ComputeContentHash(
        Entry<IfcId> identifier_1,
        Entry<IfcId> name_2,
        Entry<IfcId> description_3,
        Entry<IfcId> unit_4,
        Entry<IfcId> referencePath_5)
    {
        Crc32 crc32 = new Crc32();
        ImportIO.Add(crc32, identifier_1);
        ImportIO.Add(crc32, name_2);
        ImportIO.Add(crc32, description_3);
        ImportIO.Add(crc32, unit_4);
        ImportIO.Add(crc32, referencePath_5);
        return crc32.Inverse;
    }

    /// <summary>
    /// A column attaches to nothing, so it never acts as an add-on of another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Combines the deep hash of what each attribute references in Database with the hash of this
    /// column's own add-on set, which is null when addOns is null or lacks this id.
    /// </summary>
    public override uint DeepHash(
        Dictionary<IfcId, List<IfcId>>? addOns,
        bool callAsAddOn)
    {
        Crc32 crc32 = new Crc32();

        ImportDeepComparison.AddDeepHash(crc32, Database, Identifier, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, Unit, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, ReferencePath, addOns);

        List<IfcId>? selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? x)) ? x : null;
        crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));

        return crc32.Inverse;
    }

    /// <summary>
    /// Returns false for a null item or another type. Otherwise it compares the five attributes
    /// deeply across the two databases and returns false at the first mismatch. Finally it compares
    /// the add-on sets found under each side's own id.
    /// </summary>
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns,
        bool callAsAddOn)
    {
        if (item == null) return false;
        IfcTableColumn? obj = item as IfcTableColumn;
        if (obj == null) return false;

        if (!ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, obj.Database, obj.Identifier, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, obj.Database, obj.Unit, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ReferencePath, thisAddOns, obj.Database, obj.ReferencePath, itemAddOns)) return false;

        List<IfcId>? selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? selfAddOns2)) ? selfAddOns2 : null;
        List<IfcId>? itemAddOns2 = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId>? itemAddOns3)) ? itemAddOns3 : null;

        return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, obj.Database, itemAddOns2, itemAddOns, true);
    }
}
}
