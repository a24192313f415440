/*
 * Holds a table record made of an optional name reference and two id collections for rows and
 * columns, with no guid or owner history. Spawn reuses an equal record already in the database and
 * creates one only when there is none. The public constructor, used by parsing and copying, always
 * registers a new object. Content hashing, SameContent, DeepHash and DeepEquals cover Name, Rows
 * and Columns in that order, and ToString writes the record back as one text entity line.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;


    using Obtevia;

    /// <summary>
    /// Implementing the two select interfaces lets a table stand wherever either select type is
    /// accepted.
    /// </summary>
    public sealed class IfcTable : IfcBase, IIfcMetricValueSelect, IIfcObjectReferenceSelect
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<ReadOnlyCollection<IfcId>> Rows;
        public readonly Entry<ReadOnlyCollection<IfcId>> Columns;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTable;
        }
        /// <summary>
        /// Computes the content hash and registers the object. Spawn avoids this path so it can
        /// check for an existing equal record first.
        /// </summary>
        public IfcTable(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> rows_2, Entry<ReadOnlyCollection<IfcId>> columns_3)
            : this(database, id, name_1, rows_2, columns_3, ComputeContentHash(name_1, rows_2, columns_3)) { AddToDatabase(); }

        /// <summary>
        /// The base gets no guid, only the database, the id and the content hash.
        /// </summary>
        private IfcTable(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> rows_2, Entry<ReadOnlyCollection<IfcId>> columns_3, uint contentHash)
            : base(database, id, contentHash)
        {
            this.Name = name_1;
            this.Rows = rows_2;
            this.Columns = columns_3;
        }
        /// <summary>
        /// Deduplicating factory: returns an existing record with equal content if there is one,
        /// otherwise registers a new one with id MaxIfcId() + 1.
        /// </summary>
        public static IfcTable Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> rows_2, Entry<ReadOnlyCollection<IfcId>> columns_3)
        {
            var contentHash = ComputeContentHash(name_1, rows_2, columns_3);
            // The probe uses the private constructor with a null database and IfcId.Null, so it is
            // not registered; it only carries the content and hash for the lookup.
            var existing = db.ExistingIfcId(new IfcTable(null, IfcId.Null, name_1, rows_2, columns_3, contentHash));
            if (existing != null)
                return (IfcTable) db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));

            var ret = new IfcTable(db, new IfcId(db.MaxIfcId() + 1), name_1, rows_2, columns_3, contentHash);

            // Explicit registration is needed because the private constructor does not register.
            ret.AddToDatabase();
            return ret;
        }
        /// <summary>
        /// data[0] to data[2] map to Name, Rows and Columns, and globalId is not read. A parse
        /// failure logs an error, substitutes a null entry and sets the flag to false, but the
        /// table is still built and registered through the public constructor. Unlike Spawn, this
        /// path does not look for an existing equal record.
        /// </summary>
        public static (bool, IfcBase) TryTableFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            var res = true;
            var obj00 = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(obj00, out Entry<IfcId> parObj00))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcTable " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj00);
                parObj00 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj01 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(obj01, out Entry<ReadOnlyCollection<IfcId>> parObj01))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcTable " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj01);
                parObj01 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            var obj02 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(obj02, out Entry<ReadOnlyCollection<IfcId>> parObj02))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcTable " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj02);
                parObj02 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }


            return (res, new IfcTable(database,id,parObj00, parObj01, parObj02));
        }
        public override string ToString()
        {
            // Name goes through SelectToIfcString with the database; Rows and Columns are written
            // as id lists.
            return ImportIO.ToIfcString(IfcId) + "= IFCTABLE(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(Rows) + "," + ImportIO.ToIfcString(Columns) + ");";
        }
        /// <summary>
        /// Yields Name, then each non-null row id, then each non-null column id. Ids are not
        /// deduplicated, so an id in both Rows and Columns comes out twice. Absent entries and null
        /// collections yield nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull)
                    yield return Name.Value;
            }
            if (this.Rows.Data == DataEntry.Value  && this.Rows.Value != null)
            {
                foreach (var id in this.Rows.Value.Where(id => !id.IsNull))
                    yield return id;
            }
            if (this.Columns.Data == DataEntry.Value  && this.Columns.Value != null)
            {
                foreach (var id in this.Columns.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Translates this table's own id and every referenced id through map; the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyIfcId = this.IfcId.IfcIdCopy(map);
            var copyName = Name.IfcIdCopy(map);
            var copyRows = Rows.IfcIdCopy(map);
            var copyColumns = Columns.IfcIdCopy(map);
            var copy = new IfcTable
            (
                other,
                copyIfcId,
                copyName,
                copyRows,
                copyColumns
            );
        }

        /// <summary>
        /// With no guid or owner history, full equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return this.SameContent(item); }

        /// <summary>
        /// Compares the same three fields that ComputeContentHash uses, with Rows and Columns
        /// checked by ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcTable;
                if (other != null)
                {
                    if (this.Name != other.Name)
                        return false;
                    if (!this.Rows.ContentEquals(other.Rows))
                        return false;
                    if (!this.Columns.ContentEquals(other.Columns))
                        return false;
                    return true; // success
                }
            }
            return false;
        }
        static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> rows_2, Entry<ReadOnlyCollection<IfcId>> columns_3)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportExtensions.Add(crc, rows_2);
            ImportExtensions.Add(crc, columns_3);
            return crc.Inverse;
        }

        /// <summary>
        /// A table attaches itself to no other record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced objects' structure rather than raw ids, then adds a hash of this
        /// table's own add-ons. The add-ons are passed as null when addOns is null or has no entry
        /// for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var sum = new Crc32();
            ImportDeepComparison.AddDeepHash(sum, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, Rows, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, Columns, addOns);
            sum.Add(SharedDeepComparison.DeepHashExpressSet(Database,
                (addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOns)
                    ? thisAddOns
                    : null),
                addOns,
                true));
            return sum.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order as DeepHash, with each side resolving references in its
        /// own database and add-on map. At the end, the two tables' own add-on lists must match.
        /// </summary>
        public override bool DeepEquals
        (
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null)
                return false;
            var other = item as IfcTable;
            if (other == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Rows, thisAddOns, other.Database, other.Rows, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Columns, thisAddOns, other.Database, other.Columns, itemAddOns))
                return false;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database,
                    (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisOtherAddOns)
                        ? thisOtherAddOns
                        : null),
                    thisAddOns,
                    other.Database,
                    (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemOtherAddOns)
                        ? itemOtherAddOns
                        : null),
                    itemAddOns,
                    true
                )
            )
                return false;
            return true;
        }
    } // class
} // namespace
