/*
 * Represents an IFC 2x3 dimension pair: a draughting callout relationship that stores all four of
 * its fields (name, description and two callout references) in its base type and adds only its own
 * type. Records are parsed from text fields, reused or created through Spawn, and copied into
 * other databases with ids remapped. ComputeContentHash and SameContent cover the same four
 * fields, so Spawn can find a content-equal record. The related callout is the host this record
 * attaches to as an add-on. DeepHash and DeepEquals drop that reference when called as an add-on,
 * and fold in this record's own add-ons.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDimensionPair : IfcDraughtingCalloutRelationship
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcDimensionPair; }

        /// <summary>
        /// Hashes the four fields and registers the object in database; parsing and copying go
        /// through this constructor.
        /// </summary>
        public IfcDimensionPair(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4)
            : this(database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, ComputeContentHash(name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and skips registration; Spawn uses it for its lookup probe and
        /// for the final object.
        /// </summary>
        private IfcDimensionPair(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4, uint contentHash) : base(database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, contentHash)
        {
        }

        public static IfcDimensionPair Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4)
        {
            var hash = ComputeContentHash(name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4);
            // The probe has a null database and IfcId.Null and is never registered; it only keys
            // the search for equal content.
            var existing = db.ExistingIfcId(new IfcDimensionPair(null, IfcId.Null, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, hash));
            // Among several matches, the lowest id is returned: ids 7 and 9 give record 7.
            if (existing != null) { return (IfcDimensionPair)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }

            // Takes the next id after the database's maximum: a maximum of 100 gives 101.
            var obj = new IfcDimensionPair(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Parses four positional fields. Each failure is logged, replaced with a null entry and
        /// makes the returned flag false. The object is still constructed and registered either
        /// way. cid is not used.
        /// </summary>
        public static (bool, IfcBase) TryDimensionPairFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid cid, List<string> data)
        {
            string s;
            var valid = true;
            // A missing position is read as "$": with an empty data list, all four fields parse
            // "$".
            s = 0 < data.Count ? data[0] : "$"; Entry<IfcId> name_1;
            if (!s.TryFromIfcString(out name_1))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionPair " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$"; Entry<IfcId> description_2;
            if (!s.TryFromIfcString(out description_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionPair " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$"; Entry<IfcId> relatingDraughtingCallout_3;
            if (!s.TryFromIfcString(out relatingDraughtingCallout_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionPair " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                relatingDraughtingCallout_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$"; Entry<IfcId> relatedDraughtingCallout_4;
            if (!s.TryFromIfcString(out relatedDraughtingCallout_4))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionPair " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                relatedDraughtingCallout_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcDimensionPair(database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4));
        }

        /// <summary>
        /// Name and Description are written through SelectToIfcString with the database; the two
        /// callout references format themselves.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDIMENSIONPAIR(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + RelatingDraughtingCallout.ToIfcString() + "," + RelatedDraughtingCallout.ToIfcString() + ");"; }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Remaps the record's own id and all four references through map. The public constructor
        /// registers the result in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_ifc_id = IfcId.IfcIdCopy(map);
            var new_name_1 = Name.IfcIdCopy(map);
            var new_description_2 = Description.IfcIdCopy(map);
            var new_relatingDraughtingCallout_3 = RelatingDraughtingCallout.IfcIdCopy(map);
            var new_relatedDraughtingCallout_4 = RelatedDraughtingCallout.IfcIdCopy(map);
            new IfcDimensionPair(other, new_ifc_id, new_name_1, new_description_2, new_relatingDraughtingCallout_3, new_relatedDraughtingCallout_4);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Compares the four fields directly. Types other than IfcDimensionPair, and null, are
        /// never equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            var o = item as IfcDimensionPair;
            if (o is null) { return false; }
            if (Name != o.Name) { return false; }
            if (Description != o.Description) { return false; }
            if (RelatingDraughtingCallout != o.RelatingDraughtingCallout) { return false; }
            if (RelatedDraughtingCallout != o.RelatedDraughtingCallout) { return false; }
            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(description_2);
            hash.Add(relatingDraughtingCallout_3);
            hash.Add(relatedDraughtingCallout_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Yields the related callout as host only when it holds a value that is not a null id;
        /// otherwise yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedDraughtingCallout.Data == DataEntry.Value) { var id = RelatedDraughtingCallout.Value; if (!id.IsNull) { IEnumerable<IfcId> res = new[] { RelatedDraughtingCallout.Value }; return res; } }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the contents of referenced records through the database rather than their ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, RelatingDraughtingCallout, addOns);
            // When hashing as an add-on, the host reference from AddOnTo is left out.
            if (!callAsAddOn) { hash.AddDeepHash(Database, RelatedDraughtingCallout, addOns); }
            // Add-on list for this id, or null when there is no map or no entry; it is hashed as a
            // set.
            var _a = (addOns is null) || !addOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _a, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Uses the same field order and the same host skip as DeepHash, so deep-equal records hash
        /// alike.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            var o = item as IfcDimensionPair;
            if (o is null) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RelatingDraughtingCallout, thisAddOns, o.Database, o.RelatingDraughtingCallout, itemAddOns)) { return false; }
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, RelatedDraughtingCallout, thisAddOns, o.Database, o.RelatedDraughtingCallout, itemAddOns)) { return false; }
            var _a = (thisAddOns is null) || !thisAddOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            var _b = (itemAddOns is null) || !itemAddOns.TryGetValue(o.IfcId, out var foundB) ? null : foundB;
            // Finally requires the add-on sets of both records to be deep-equal.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _a, thisAddOns, o.Database, _b, itemAddOns, true);
        }
    }
}
