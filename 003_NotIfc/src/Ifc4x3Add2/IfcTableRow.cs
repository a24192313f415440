/*
 * Represents a table row that holds a list of cell ids and a heading flag, registered in an
 * IfcDatabase. Construction follows three paths: the public constructor hashes and registers,
 * Spawn reuses a stored row with equal content, and TryTableRowFromIfcString builds one from two
 * text fields. Only RowCells carries references, so it alone is remapped on copy and walked by
 * ReferencedIfcIds, while IsHeading is compared and hashed as a plain value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTableRow : IfcBase
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> RowCells;
        public readonly Entry<bool> IsHeading;
        public override IfcClassId ClassId() { return IfcClassId.IfcTableRow; }
        /// <summary>
        /// Hashes the two fields, assigns them via the private constructor, then registers the
        /// object, so parsing and copying need no extra step.
        /// </summary>
        public IfcTableRow(IfcDatabase database,
                           IfcId id,
                           Entry<ReadOnlyCollection<IfcId>> rowCells_1,
                           Entry<bool> isHeading_2)
            : this(database, id, rowCells_1, isHeading_2, ComputeContentHash(rowCells_1, isHeading_2))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register; Spawn builds its lookup probe through this constructor with a null
        /// database and IfcId.Null.
        /// </summary>
        private IfcTableRow(IfcDatabase database,
                            IfcId id,
                            Entry<ReadOnlyCollection<IfcId>> rowCells_1,
                            Entry<bool> isHeading_2,
                            uint contentHash)
            : base(database, id, contentHash)
        {
            RowCells = rowCells_1;
            IsHeading = isHeading_2;
        }
        public static IfcTableRow Spawn(IfcDatabase db,
                                        Entry<ReadOnlyCollection<IfcId>> rowCells_1,
                                        Entry<bool> isHeading_2)
        {
            var hash = ComputeContentHash(rowCells_1, isHeading_2);
            var existing = db.ExistingIfcId(new IfcTableRow(null, IfcId.Null, rowCells_1, isHeading_2, hash));
            if (existing != null)
                return (IfcTableRow)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is the current maximum plus one; registration follows explicitly because
            // the private constructor skips it.
            var inst = new IfcTableRow(db, new IfcId(db.MaxIfcId() + 1), rowCells_1, isHeading_2, hash);
            inst.AddToDatabase();
            return inst;
        }
        public static (bool success, IfcBase item) TryTableRowFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            // Missing positions read as "$", e.g. a list with only one entry reads IsHeading from
            // "$".
            var str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> rowCells_1))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableRow " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                // On failure the row gets a Null entry backed by the shared empty id collection
                // rather than a null list.
                rowCells_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<bool> isHeading_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableRow " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str);
                // A failed flag becomes a Null entry holding false.
                isHeading_2 = new Entry<bool>(DataEntry.Null, default);
            }
            // Built and registered even when success is false, so the caller still receives the
            // row.
            return (success, new IfcTableRow(database, id, rowCells_1, isHeading_2));
        }
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCTABLEROW(" +
                RowCells.SelectToIfcString(Database) + "," + 
                IsHeading.ToIfcString() + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields every non-null cell id in list order, duplicates included; a Null entry or a
            // null list yields nothing.
            if (RowCells.Data == DataEntry.Value && RowCells.Value != null)
                foreach (var x in RowCells.Value.Where(id => !id.IsNull))
                    yield return x;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copy_rowCells_1 = RowCells.IfcIdCopy(map);
            // The flag holds no ids, so it is copied as is while RowCells is remapped through the
            // map.
            var copy_isHeading_2 = IsHeading;
            new IfcTableRow(other, copyId, copy_rowCells_1, copy_isHeading_2);
        }
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // Cell lists go through ContentEquals while the flag uses ==; null or a different type
            // gives false.
            return !(item is null) && 
                item is IfcTableRow row &&
                RowCells.ContentEquals(row.RowCells) && 
                IsHeading == row.IsHeading;
        }
        private static uint ComputeContentHash(
            Entry<ReadOnlyCollection<IfcId>> rowCells_1,
            Entry<bool> isHeading_2)
        {
            // CRC-32 over the cell list and then the flag, returned as its Inverse; the list goes
            // through ImportExtensions.Add and the flag through ImportIO.Add.
            var crc = new Crc32();
            ImportExtensions.Add(crc, rowCells_1);
            ImportIO.Add(crc, isHeading_2);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // The cell list is hashed deeply against the database, the flag by value, then the
            // add-on list stored under this row's IfcId, which is null when the map is null or has
            // no entry.
            ImportDeepComparison.AddDeepHash(hash, Database, RowCells, addOns);
            ImportIO.Add(hash, IsHeading);
            List<IfcId> o_RowOfTable;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> out_o_RowOfTable))
            {
                o_RowOfTable = out_o_RowOfTable;
            }
            else
            {
                o_RowOfTable = null;
            }
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, o_RowOfTable, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcTableRow notIfcTableRow)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RowCells, thisAddOns, notIfcTableRow.Database, notIfcTableRow.RowCells, itemAddOns)) return false;
            // The flag is compared by value after the deep cell comparison; either mismatch ends
            // the check before any add-on list is looked up.
            if (IsHeading != notIfcTableRow.IsHeading) return false;
            List<IfcId> this_o_RowOfTable;
            List<IfcId> item_o_RowOfTable;

            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisOut_o_RowOfTable))
            {
                this_o_RowOfTable = thisOut_o_RowOfTable;
            }
            else
            {
                this_o_RowOfTable = null;
            }

            // The other row's list is keyed by its own IfcId in its own map, since the two rows
            // may sit in different databases.
            if (itemAddOns != null && itemAddOns.TryGetValue(notIfcTableRow.IfcId, out List<IfcId> itemOut_o_RowOfTable))
            {
                item_o_RowOfTable = itemOut_o_RowOfTable;
            }
            else
            {
                item_o_RowOfTable = null;
            }

            return SharedDeepComparison.DeepEqualsExpressSet(
                Database,
                this_o_RowOfTable,
                thisAddOns,
                notIfcTableRow.Database,
                item_o_RowOfTable,
                itemAddOns,
                true);
        }
    }
}
