/*
 * Represents an IFC 2x3 dimension curve terminator: a terminator symbol that adds a Role value to
 * the four fields its base type stores. Records come from three routes.
 * TryDimensionCurveTerminatorFromIfcString builds one from parsed text fields, Spawn reuses a
 * content-equal record already in the database or creates one with the next free id, and AddCopyTo
 * rebuilds one in another database with its ids remapped. ComputeContentHash and SameContent cover
 * the same fields, so Spawn's lookup can match equal content. DeepHash and DeepEquals extend this
 * to referenced records and add-ons, with Item as the host this record attaches to.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDimensionCurveTerminator : IfcTerminatorSymbol
    {
        /// <summary>
        /// The Role value is only meaningful when Role.Data is DataEntry.Value; hashing reads
        /// Role.Value only in that case.
        /// </summary>
        public readonly Entry<IfcDimensionExtentUsage> Role;

        public override IfcClassId ClassId() { return IfcClassId.IfcDimensionCurveTerminator; }

        /// <summary>
        /// Computes the content hash from the fields, then registers the object through
        /// AddToDatabase. Parsing and copying both use this constructor, so every object they build
        /// lands in the given database.
        /// </summary>
        public IfcDimensionCurveTerminator(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4, Entry<IfcDimensionExtentUsage> role_5)
            : this(database, id, item_1, styles_2, name_3, annotatedCurve_4, role_5, ComputeContentHash(item_1, styles_2, name_3, annotatedCurve_4, role_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. Spawn uses this to build an
        /// unregistered probe and to avoid hashing twice.
        /// </summary>
        private IfcDimensionCurveTerminator(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4, Entry<IfcDimensionExtentUsage> role_5, uint contentHash) : base(database, id, item_1, styles_2, name_3, annotatedCurve_4, contentHash)
        {
            Role = role_5;
        }

        public static IfcDimensionCurveTerminator Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4, Entry<IfcDimensionExtentUsage> role_5)
        {
            var hash = ComputeContentHash(item_1, styles_2, name_3, annotatedCurve_4, role_5);
            // The probe has no database and IfcId.Null; it only serves as the key for finding
            // stored records with equal content.
            var existing = db.ExistingIfcId(new IfcDimensionCurveTerminator(null, IfcId.Null, item_1, styles_2, name_3, annotatedCurve_4, role_5, hash));
            // When several records match, the smallest id wins: matches 12 and 40 return record
            // 12. The cast assumes the record at that id is of this type.
            if (existing != null) { return (IfcDimensionCurveTerminator)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }

            // The new id is one past the database's largest: a maximum of 57 gives 58.
            var obj = new IfcDimensionCurveTerminator(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, annotatedCurve_4, role_5, hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Reads the five fields by position. A failed parse logs an error, substitutes a null
        /// entry and clears the valid flag. The object is still built and registered either way,
        /// and the caller receives it together with the flag. cid is not used here.
        /// </summary>
        public static (bool, IfcBase) TryDimensionCurveTerminatorFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid cid, List<string> data)
        {
            string s;
            var valid = true;
            // Positions past the end of data read as "$": with three items in data,
            // annotatedCurve_4 and role_5 both parse "$".
            s = 0 < data.Count ? data[0] : "$"; Entry<IfcId> item_1;
            if (!s.TryFromIfcString(out item_1))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionCurveTerminator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2;
            if (!s.TryFromIfcString(out styles_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionCurveTerminator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                styles_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3;
            if (!s.TryFromIfcString(out name_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionCurveTerminator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$"; Entry<IfcId> annotatedCurve_4;
            if (!s.TryFromIfcString(out annotatedCurve_4))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionCurveTerminator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                annotatedCurve_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$"; Entry<IfcDimensionExtentUsage> role_5;
            if (!s.TryFromIfcString(out role_5))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionCurveTerminator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDimensionExtentUsage> from " + s);
                role_5 = new Entry<IfcDimensionExtentUsage>(DataEntry.Null, IfcDimensionExtentUsage.NULL);
            }
            return (valid, new IfcDimensionCurveTerminator(database, id, item_1, styles_2, name_3, annotatedCurve_4, role_5));
        }

        /// <summary>
        /// Writes the record as a STEP-style line in attribute order. Name goes through
        /// SelectToIfcString with the database, while the other fields format themselves.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDIMENSIONCURVETERMINATOR(" + Item.ToIfcString() + "," + Styles.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + AnnotatedCurve.ToIfcString() + "," + Role.ToIfcString() + ");"; }

        /// <summary>
        /// Role holds no id, so the base class's references are the full set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Every id field, including the record's own id, is remapped through map; Role is reused
        /// as is. The public constructor registers the copy in other, so nothing needs to be
        /// returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_ifc_id = IfcId.IfcIdCopy(map);
            var new_item_1 = Item.IfcIdCopy(map);
            var new_styles_2 = Styles.IfcIdCopy(map);
            var new_name_3 = Name.IfcIdCopy(map);
            var new_annotatedCurve_4 = AnnotatedCurve.IfcIdCopy(map);
            new IfcDimensionCurveTerminator(other, new_ifc_id, new_item_1, new_styles_2, new_name_3, new_annotatedCurve_4, Role);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            var o = item as IfcDimensionCurveTerminator;
            if (o is null) { return false; }
            if (Item != o.Item) { return false; }
            // Styles is compared as an EXPRESS set, which matches AddExpressSet in
            // ComputeContentHash.
            if (!Styles.ContentEqualsExpressSet(o.Styles)) { return false; }
            if (Name != o.Name) { return false; }
            if (AnnotatedCurve != o.AnnotatedCurve) { return false; }
            if (Role != o.Role) { return false; }
            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4, Entry<IfcDimensionExtentUsage> role_5)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(item_1);
            hash.AddExpressSet(styles_2);
            hash.Add(name_3);
            hash.Add(annotatedCurve_4);
            // Hashes the Data state byte first and adds the value byte only when a value is
            // present. Entries without a value therefore hash alike, whatever their Value field
            // holds.
            hash.Add((byte)role_5.Data); if (role_5.Data == DataEntry.Value) { hash.Add((byte)role_5.Value); }
            return hash.Inverse;
        }

        /// <summary>
        /// The host is Item, but only when it holds a value that is not a null id; otherwise this
        /// record attaches to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (Item.Data == DataEntry.Value) { var id = Item.Value; if (!id.IsNull) { IEnumerable<IfcId> res = new[] { Item.Value }; return res; } }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes through the database so referenced records contribute their content, not their
        /// ids. When callAsAddOn is true, Item (the host named by AddOnTo) is left out. The add-ons
        /// registered under this record's id are folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            if (!callAsAddOn) { hash.AddDeepHash(Database, Item, addOns); }
            hash.AddDeepHashExpressSet(Database, Styles, addOns);
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, AnnotatedCurve, addOns);
            hash.Add((byte)Role.Data); if (Role.Data == DataEntry.Value) { hash.Add((byte)Role.Value); }
            // Add-on list for this id, or null when there is no map or no entry.
            var _a = (addOns is null) || !addOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _a, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            var o = item as IfcDimensionCurveTerminator;
            if (o is null) { return false; }
            // Follows the same field order and the same callAsAddOn skip of Item as DeepHash, so
            // deep-equal records also get equal deep hashes.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Item, thisAddOns, o.Database, o.Item, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, o.Database, o.Styles, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, AnnotatedCurve, thisAddOns, o.Database, o.AnnotatedCurve, itemAddOns)) { return false; }
            // Role holds no reference, so a direct comparison is enough.
            if (Role != o.Role) { return false; }
            var _a = (thisAddOns is null) || !thisAddOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            var _b = (itemAddOns is null) || !itemAddOns.TryGetValue(o.IfcId, out var foundB) ? null : foundB;
            // Both records must also carry deep-equal add-on sets; each side is null when its map
            // has no entry.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _a, thisAddOns, o.Database, _b, itemAddOns, true);
        }
    }
}
