/*
 * Models a table entity whose name and row and column lists are references to other objects in an
 * IfcDatabase. Each value is wrapped in an Entry that records whether it is present. Tables are
 * parsed from attribute strings, created through Spawn, or copied into another database by
 * AddCopyTo or SpawnDeepCopyTo. A CRC32 hash of the three fields is computed before construction
 * and passed to the base constructor. Spawn and SpawnDeepCopyTo build an unregistered probe with
 * that hash, ask the database for existing matches, and reuse a match either directly or after a
 * deep comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{

public sealed class IfcTable : IfcBase, IIfcMetricValueSelect, IIfcBase, IEquatable<IIfcBase>, IIfcObjectReferenceSelect
{
    public readonly Entry<IfcId> Name;
    /// <summary>
    /// Row and column reference lists; either may be absent, and ReferencedIfcIds also skips a list
    /// that is present but null.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Rows;
    public readonly Entry<ReadOnlyCollection<IfcId>> Columns;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcTable;
    }

    /// <summary>
    /// Computes the content hash, lets the private constructor store the fields, then registers the
    /// table in database. No content lookup is done, so it fits callers that already own the id,
    /// such as parsing or mapped copying.
    /// </summary>
    public IfcTable(
        IfcDatabase database,
        IfcId id,
        Entry<IfcId> name_1,
        Entry<ReadOnlyCollection<IfcId>> rows_2,
        Entry<ReadOnlyCollection<IfcId>> columns_3)
            : this(
                database,
                id,
                name_1,
                rows_2,
                columns_3,
                ComputeContentHash(
                    name_1,
                    rows_2,
                    columns_3
                )
            )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering anything, which lets Spawn and SpawnDeepCopyTo build a
    /// throwaway probe with a null database and IfcId.Null just for the content lookup.
    /// </summary>
    private IfcTable(
        IfcDatabase database,
        IfcId id,
        Entry<IfcId> name_1,
        Entry<ReadOnlyCollection<IfcId>> rows_2,
        Entry<ReadOnlyCollection<IfcId>> columns_3,
        uint contentHash)
            : base(database, id, contentHash)
    {
        Name = name_1;
        Rows = rows_2;
        Columns = columns_3;
    }

    /// <summary>
    /// Returns an existing table of equal content when the database reports one; otherwise it
    /// creates and registers a new one, so repeated calls with equal arguments yield a single
    /// object.
    /// </summary>
    public static IfcTable Spawn(
        IfcDatabase db,
        Entry<IfcId> name_1,
        Entry<ReadOnlyCollection<IfcId>> rows_2,
        Entry<ReadOnlyCollection<IfcId>> columns_3)
    {
        uint hash = ComputeContentHash(
            name_1,
            rows_2,
            columns_3
        );

        var contentCheck = new IfcTable(
            null,
            IfcId.Null,
            name_1,
            rows_2,
            columns_3,
            hash
        );

        var match = db.ExistingIfcId(contentCheck);
        if (match != null)
        {
            // When several ids match, the lowest wins, so matches 7, 3 and 12 return object 3;
            // unlike SpawnDeepCopyTo, the hit is accepted without a DeepEquals check.
            return (IfcTable)
                db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
        }

        // No content match was found so register a new object
        IfcTable obj = new IfcTable(
            db,
            new IfcId(db.MaxIfcId() + 1),
            name_1,
            rows_2,
            columns_3,
            hash
        );

        // The private constructor does not register, so this call is required; a MaxIfcId of 41
        // gives the new table id 42.
        obj.AddToDatabase();
        return obj;
    }

    /// <summary>
    /// Parses attributes in the order name, rows, columns. A missing or unparsable attribute is
    /// logged as an error, clears the flag and is replaced by an absent entry. A table is still
    /// built and registered through the public constructor whatever the flag says.
    /// </summary>
    public static (bool, IfcBase) TryTableFromIfcString(
        IfcDatabase database,
        IfcId id,
        QGuid unused,
        List<string> data)
    {
        bool ok = true;

        // Positions beyond the list are read as "$"; with two strings, for example, columns is
        // parsed from "$".
        var name_1Str = data.Count > 0 ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(
            name_1Str,
            out Entry<IfcId> name_1))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTable " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<IfcId> from " + name_1Str
            );
            name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var rows_2Str = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(
            rows_2Str,
            out Entry<ReadOnlyCollection<IfcId>> rows_2))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTable " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + rows_2Str
            );
            // A failed list falls back to ImportIO.EmptyIfcIdCollection rather than null, so the
            // absent entry still carries an empty list.
            rows_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }

        var columns_3Str = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(
            columns_3Str,
            out Entry<ReadOnlyCollection<IfcId>> columns_3))
        {
            ok = false;
            Messages.Handle(
                Messages.Type.Error,
                "IfcTable " + ImportIO.ToIfcString(id) +
                " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + columns_3Str
            );
            columns_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }


        return (
            ok,
            new IfcTable(
                database,
                id,
                name_1,
                rows_2,
                columns_3
            )
        );
    }

    public override string ToString()
    {
        // Writes the id text, then "= IFCTABLE(", the three attributes separated by commas, and
        // ");". The name goes through SelectToIfcString with the database, while both lists use
        // plain ToIfcString.
        return ImportIO.ToIfcString(IfcId) +
               "= IFCTABLE" +
               '(' +
               ImportIO.SelectToIfcString(Name, Database) +
               ',' +
               ImportIO.ToIfcString(Rows) +
               ',' +
               ImportIO.ToIfcString(Columns) +
               ')' +
               ';';
    }

    /// <summary>
    /// Yields each non-null id the table points to, in the order name, rows, columns. Absent
    /// entries and null lists add nothing, and an id that appears several times is yielded each
    /// time.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        if (Name.Data == DataEntry.Value)
        {
            IfcId id1 = Name.Value;
            if (!id1.IsNull)
                yield return Name.Value;
        }

        if (Rows.Data == DataEntry.Value && Rows.Value != null)
            foreach (IfcId ifcId in Rows.Value.Where(id => !id.IsNull))
                yield return ifcId;

        if (Columns.Data == DataEntry.Value && Columns.Value != null)
            foreach (IfcId ifcId in Columns.Value.Where(id => !id.IsNull))
                yield return ifcId;
    }

    /// <summary>
    /// Translates this id and every reference through map and builds the table in other with the
    /// public constructor, which registers it; no content lookup is made, so an equal table already
    /// in other is not reused.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId copy = IfcId.IfcIdCopy(map);
        Entry<IfcId> name_1Copy = Name.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> rows_2Copy = Rows.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> columns_3Copy = Columns.IfcIdCopy(map);

        new IfcTable(
            other,
            copy,
            name_1Copy,
            rows_2Copy,
            columns_3Copy
        );
    }





    /// <summary>
    /// Returns at once when this table is already in map, so a table reached through several paths
    /// is copied only once per map.
    /// </summary>
    public override void SpawnDeepCopyTo(
        Dictionary<IfcId, IfcId> map,
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target,
        Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        if (map.ContainsKey(IfcId)) return;

        // Referenced objects are spawned first, so the copied entries carry ids valid in target
        // and the hash and probe below describe the table as it would look there.
        Entry<IfcId> name_1Copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> rows_2Copy = Rows.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> columns_3Copy = Columns.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        uint hash = ComputeContentHash(
            name_1Copy,
            rows_2Copy,
            columns_3Copy
        );

        var contentCheck = new IfcTable(
            null,
            IfcId.Null,
            name_1Copy,
            rows_2Copy,
            columns_3Copy,
            hash
        );
        var match = target.ExistingIfcId(contentCheck);

        if (match != null)
        {
            // Candidates are tried in ascending id order, and only one that also passes
            // DeepEquals, add-ons included, is reused. On the first such hit the mapping is
            // recorded and nothing new is created, and this table's add-ons are not copied.
            foreach (var id in match.OrderBy(x => x.Id))
            {
                var existing = (IfcTable)target.GetObject(id);
                bool deepEquals = DeepEquals(thisAddOns, existing, targetAddOns, false);

                if (deepEquals)
                {
                    map.Add(IfcId, id);
                    return;
                }
            }
        }

        // No deep-equal table exists, so a new one gets MaxIfcId plus one in target and is
        // registered explicitly.
        IfcTable copy = new IfcTable(
            target,
            new IfcId(target.MaxIfcId() + 1),
            name_1Copy,
            rows_2Copy,
            columns_3Copy,
            hash
        );
        copy.AddToDatabase();

        map.Add(IfcId, copy.IfcId);

        // Add-ons listed for this table in thisAddOns are copied next and hooked to the new id;
        // ids that have no object in Database are skipped.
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
    /// For a table, data equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// Compares only the three fields, ignoring id and database. Names must be equal under the
    /// Entry != operator, while rows and columns are checked with ContentEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcTable obj)) return false;
        if (Name != obj.Name) return false;
        if (!Rows.ContentEquals(obj.Rows)) return false;
        if (!Columns.ContentEquals(obj.Columns)) return false;
        return true;
    }


    /// <summary>
    /// Feeds name, rows and columns into one CRC32 in that fixed order and returns its inverse.
    /// Keep these fields in step with SameContent so that content-equal tables can be found by the
    /// same hash.
    /// </summary>
    private static uint ComputeContentHash(
        Entry<IfcId> name_1,
        Entry<ReadOnlyCollection<IfcId>> rows_2,
        Entry<ReadOnlyCollection<IfcId>> columns_3)
    {
        Crc32 crc32 = new Crc32();
        ImportIO.Add(crc32, name_1);
        ImportExtensions.Add(crc32, rows_2);
        ImportExtensions.Add(crc32, columns_3);
        return crc32.Inverse;
    }

    /// <summary>
    /// A table attaches to no other object, so it only ever appears as a host for add-ons, never as
    /// one.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes what each field references in Database, then adds this table's own add-on set taken
    /// from addOns. The set is null when addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(
        Dictionary<IfcId, List<IfcId>>? addOns,
        bool callAsAddOn)
    {
        Crc32 crc32 = new Crc32();

        ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, Rows, addOns);
        ImportDeepComparison.AddDeepHash(crc32, Database, Columns, addOns);

        List<IfcId>? selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? x)) ? x : null;
        crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));

        return crc32.Inverse;
    }

    /// <summary>
    /// Returns false for a null item or one of another type. Otherwise it compares the three fields
    /// across both databases, stopping at the first mismatch. It then compares the add-on sets each
    /// side has under its own id.
    /// </summary>
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns,
        bool callAsAddOn)
    {
        if (item == null) return false;
        IfcTable? obj = item as IfcTable;
        if (obj == null) return false;

        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Rows, thisAddOns, obj.Database, obj.Rows, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Columns, thisAddOns, obj.Database, obj.Columns, itemAddOns)) return false;

        List<IfcId>? selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? selfAddOns2)) ? selfAddOns2 : null;
        List<IfcId>? itemAddOns2 = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId>? itemAddOns3)) ? itemAddOns3 : null;

        return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, obj.Database, itemAddOns2, itemAddOns, true);
    }
}
}
