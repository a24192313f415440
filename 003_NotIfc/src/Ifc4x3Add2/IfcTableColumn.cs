/*
 * Represents a table column record with five reference-valued fields and keeps it registered in an
 * IfcDatabase. Objects come from three paths. The public constructor, used by parsing and copying,
 * hashes the fields and registers at once. Spawn first looks for a stored object with equal
 * content and reuses it. TryTableColumnFromIfcString builds one from text fields, and ToString
 * writes the fields back in the same order they are parsed. ComputeContentHash, SameContent,
 * DeepHash and DeepEquals all walk the five fields in declaration order, and the deep pair also
 * folds in the add-on list stored under this object's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTableColumn : IfcBase
    {
        /// <summary>
        /// The five fields are readonly and set only in the private constructor, so the content
        /// hash computed from them at construction keeps matching them for the object's lifetime.
        /// </summary>
        public readonly Entry<IfcId> Identifier;
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Unit;
        public readonly Entry<IfcId> ReferencePath;
        public override IfcClassId ClassId() { return IfcClassId.IfcTableColumn; }
        /// <summary>
        /// Public entry point for parse and copy: computes the content hash from the arguments,
        /// runs the private constructor, then registers the object through AddToDatabase, so
        /// callers need no separate registration step.
        /// </summary>
        public IfcTableColumn(IfcDatabase database,
                              IfcId id,
                              Entry<IfcId> identifier_1,
                              Entry<IfcId> name_2,
                              Entry<IfcId> description_3,
                              Entry<IfcId> unit_4,
                              Entry<IfcId> referencePath_5)
            : this(database, id, identifier_1, name_2, description_3, unit_4, referencePath_5, ComputeContentHash(identifier_1, name_2, description_3, unit_4, referencePath_5))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and does not register, which lets Spawn build an unregistered probe
        /// with a null database and IfcId.Null just for the lookup.
        /// </summary>
        private IfcTableColumn(IfcDatabase database,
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
        public static IfcTableColumn Spawn(IfcDatabase db,
                                           Entry<IfcId> identifier_1,
                                           Entry<IfcId> name_2,
                                           Entry<IfcId> description_3,
                                           Entry<IfcId> unit_4,
                                           Entry<IfcId> referencePath_5)
        {
            // The hash is computed once and shared by the probe and, when no match exists, by the
            // new object.
            var hash = ComputeContentHash(identifier_1, name_2, description_3, unit_4, referencePath_5);
            // A null result means no stored object matched and a new one is made; otherwise the Id
            // values of the result pick the match.
            var existing = db.ExistingIfcId(new IfcTableColumn(null, IfcId.Null, identifier_1, name_2, description_3, unit_4, referencePath_5, hash));
            if (existing != null)
                return (IfcTableColumn)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A fresh id is one above the current maximum, e.g. a maximum of 41 gives 42; the
            // private constructor is used so that registration happens once, on the next line.
            var inst = new IfcTableColumn(db, new IfcId(db.MaxIfcId() + 1), identifier_1, name_2, description_3, unit_4, referencePath_5, hash);
            inst.AddToDatabase();
            return inst;
        }
        public static (bool success, IfcBase item) TryTableColumnFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            // A field list shorter than five entries is padded by reading each missing position as
            // "$", e.g. a list of three items reads Unit and ReferencePath from "$".
            var str = 0 < data.Count ? data[0] : "$";
            // Each failed field is logged, set to a Null entry and turns success false, but
            // parsing goes on so every bad field is reported in one pass.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identifier_1))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                identifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            // Unit alone goes through the select variant of the parser and is given the database.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> unit_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableColumn " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> referencePath_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcTableColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                referencePath_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered through the public constructor even when success
            // is false, so the caller gets an item with Null fields alongside the failure flag.
            return (success, new IfcTableColumn(database, id, identifier_1, name_2, description_3, unit_4, referencePath_5));
        }
        /// <summary>
        /// Writes the fields in parse order; the first four go through SelectToIfcString with the
        /// database, ReferencePath through the plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCTABLECOLUMN(" +
                Identifier.SelectToIfcString(Database) + "," + 
                Name.SelectToIfcString(Database) + "," + 
                Description.SelectToIfcString(Database) + "," + 
                Unit.SelectToIfcString(Database) + "," + 
                ReferencePath.ToIfcString() + ");";
        }
        /// <summary>
        /// Yields only fields that hold a value with a non-null id, in declaration order; Null
        /// fields add nothing, so the sequence can be empty.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Identifier.Data == DataEntry.Value && !Identifier.Value.IsNull) yield return Identifier.Value;
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;
            if (Unit.Data == DataEntry.Value && !Unit.Value.IsNull) yield return Unit.Value;
            if (ReferencePath.Data == DataEntry.Value && !ReferencePath.Value.IsNull) yield return ReferencePath.Value;
        }
        /// <summary>
        /// Every id, including this object's own, is remapped through the map before the copy is
        /// built in other; the public constructor registers the copy there, so it is not kept in a
        /// local.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copy_identifier_1 = Identifier.IfcIdCopy(map);
            var copy_name_2 = Name.IfcIdCopy(map);
            var copy_description_3 = Description.IfcIdCopy(map);
            var copy_unit_4 = Unit.IfcIdCopy(map);
            var copy_referencePath_5 = ReferencePath.IfcIdCopy(map);
            new IfcTableColumn(other, copyId, copy_identifier_1, copy_name_2, copy_description_3, copy_unit_4, copy_referencePath_5);
        }
        /// <summary>
        /// With no GUID or other identity fields, data equality is the same as content equality
        /// here.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // Compares each field with Entry's == operator; null or a different type gives false.
            return !(item is null) && 
                item is IfcTableColumn column &&
                Identifier == column.Identifier && 
                Name == column.Name && 
                Description == column.Description && 
                Unit == column.Unit && 
                ReferencePath == column.ReferencePath;
        }
        /// <summary>
        /// Feeds the five fields into a CRC-32 in declaration order and returns its Inverse; the
        /// order is part of the value, so swapping two differing fields gives a different hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> identifier_1,
            Entry<IfcId> name_2,
            Entry<IfcId> description_3,
            Entry<IfcId> unit_4,
            Entry<IfcId> referencePath_5)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, identifier_1);
            ImportIO.Add(crc, name_2);
            ImportIO.Add(crc, description_3);
            ImportIO.Add(crc, unit_4);
            ImportIO.Add(crc, referencePath_5);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes each field through AddDeepHash with this database and the add-on map, then the
        /// add-on list stored under this object's IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Identifier, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Unit, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ReferencePath, addOns);
            List<IfcId> o_ColumnForTable;
            // The map is null-checked before TryGetValue; a null map or a missing key passes a
            // null list on to the set hash.
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> out_o_ColumnForTable))
            {
                o_ColumnForTable = out_o_ColumnForTable;
            }
            else
            {
                o_ColumnForTable = null;
            }
            // The set hash is folded in as one value after the fields, in the same order
            // DeepEquals checks them.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, o_ColumnForTable, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run in the same order as DeepHash and stop at the first differing field, so
            // the add-on lists are compared only when all five fields match deeply.
            if (item is null) return false;
            if (!(item is IfcTableColumn notIfcTableColumn)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, notIfcTableColumn.Database, notIfcTableColumn.Identifier, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, notIfcTableColumn.Database, notIfcTableColumn.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, notIfcTableColumn.Database, notIfcTableColumn.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, notIfcTableColumn.Database, notIfcTableColumn.Unit, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ReferencePath, thisAddOns, notIfcTableColumn.Database, notIfcTableColumn.ReferencePath, itemAddOns)) return false;
            List<IfcId> this_o_ColumnForTable;
            List<IfcId> item_o_ColumnForTable;

            // Each side's add-on list is looked up in its own map under its own IfcId, since the
            // two objects may sit in different databases with different ids.
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisOut_o_ColumnForTable))
            {
                this_o_ColumnForTable = thisOut_o_ColumnForTable;
            }
            else
            {
                this_o_ColumnForTable = null;
            }

            if (itemAddOns != null && itemAddOns.TryGetValue(notIfcTableColumn.IfcId, out List<IfcId> itemOut_o_ColumnForTable))
            {
                item_o_ColumnForTable = itemOut_o_ColumnForTable;
            }
            else
            {
                item_o_ColumnForTable = null;
            }

            return SharedDeepComparison.DeepEqualsExpressSet(
                Database,
                this_o_ColumnForTable,
                thisAddOns,
                notIfcTableColumn.Database,
                item_o_ColumnForTable,
                itemAddOns,
                true);
        }
    }
}
