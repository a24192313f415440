/*
 * Models an annotation text occurrence with an item reference, a set of style references and a
 * name, and gives it parsing, deduplicated creation, export, copying and shallow and deep
 * comparison. Objects built through the public constructor register themselves at once. Spawn
 * probes with an unregistered instance and reuses the lowest-id match before adding a new one. The
 * content hash and every comparison cover the same three attributes, with Item skipped in the deep
 * methods when this object is reached as an add-on of Item.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
#pragma warning disable
    /// <summary>
    /// Sealed, so the type test alone settles the class in SameContent and DeepEquals, and no
    /// ClassId check is made there.
    /// </summary>
    public sealed class IfcAnnotationTextOccurrence : IfcAnnotationOccurrence, IIfcDraughtingCalloutElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcAnnotationTextOccurrence; }

        /// <summary>
        /// Hashes the attributes and registers the object at once; parsing and AddCopyTo rely on
        /// this because neither returns the object through any other registration step.
        /// </summary>
        public IfcAnnotationTextOccurrence(IfcDatabase database, IfcId id, 
            Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) 
            : this(database, id, item_1, styles_2, name_3, 
                  ComputeContentHash(item_1, styles_2, name_3)) { AddToDatabase(); }

        /// <summary>
        /// Leaves the object unregistered so Spawn can build a content probe with a null database.
        /// </summary>
        IfcAnnotationTextOccurrence(IfcDatabase database, IfcId id, 
            Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) 
            : base(database, id, item_1, styles_2, name_3, contentHash) { }

        /// <summary>
        /// Reuses the matching object with the smallest id when ExistingIfcId returns anything
        /// non-null, e.g. ids 5 and 3 give object 3. Otherwise the new id is MaxIfcId() + 1, so a
        /// maximum of 99 gives 100.
        /// </summary>
        public static IfcAnnotationTextOccurrence Spawn(IfcDatabase db,
                Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {            uint hash = ComputeContentHash(item_1, styles_2, name_3);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcAnnotationTextOccurrence(null, IfcId.Null, 
                item_1, styles_2, name_3, hash));
            if(existing != null) return (IfcAnnotationTextOccurrence) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            IfcAnnotationTextOccurrence spawned = new IfcAnnotationTextOccurrence(db, new IfcId(db.MaxIfcId() + 1), 
                    item_1, styles_2, name_3, hash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Missing positions read as "$". A failed parse logs an error, clears the success flag and
        /// falls back to a Null entry or an empty style collection, and the object is still built
        /// and registered.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationTextOccurrenceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
        {
            bool success = true;
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> item_1)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationTextOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> styles_2)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationTextOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationTextOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcAnnotationTextOccurrence(database, id, item_1, styles_2, name_3));
        }

        public override string ToString()
        {
            // Writes the id, the upper-case type name and the attributes in schema order; Name
            // goes through the select-aware writer, which takes the database.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCANNOTATIONTEXTOCCURRENCE(" 
                + ImportIO.ToIfcString(Item) + ","
                + ImportIO.ToIfcString(Styles) + ","
                + ImportIO.SelectToIfcString(Name, Database)
                + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The attributes belong to the base class, so it alone reports the references.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Maps this id and each referenced id through map, then builds in other, where the
            // public constructor registers the copy.
            IfcId new_id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var new_Item_1 = ImportExtensions.IfcIdCopy(Item, map);
            var new_Styles_2 = ImportExtensions.IfcIdCopy(Styles, map);
            var new_Name_3 = ImportExtensions.IfcIdCopy(Name, map);
           new IfcAnnotationTextOccurrence(other, new_id, 
                    new_Item_1, new_Styles_2, new_Name_3);
        }

        public override bool SameData(IIfcBase item)  { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if(!(item is IfcAnnotationTextOccurrence other)) return false;
            // Checks the same fields, in the same order, that ComputeContentHash folds in, with
            // styles compared as a set.
            if (!(Item == other.Item)) return false;
            if (!Styles.ContentEqualsExpressSet(other.Styles)) return false;
            if (!(Name == other.Name)) return false;
            return true;
        }

        /// <summary>
        /// Order and set handling here must agree with SameContent so that equal objects hash
        /// alike.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, item_1);
            crc.AddExpressSet(styles_2);
            ImportIO.Add(crc, name_3);
            return crc.Inverse;
        }

        /// <summary>
        /// Names Item as the owner when it holds a non-null id, and gives no owner otherwise.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (Item.Data == DataEntry.Value)
            {
                IfcId add = Item.Value;
                if (!add.IsNull) return new IfcId[] { Item.Value };
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Skips Item when called as an add-on, because Item is this object's owner. The add-ons
        /// stored under this object's id are then hashed as a set and marked with true as add-on
        /// calls. A null dictionary or a missing key means none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            if(!callAsAddOn) ImportDeepComparison.AddDeepHash(hash, Database, Item, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Styles, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            List<IfcId> addOnToList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) 
                ? value : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnToList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash. Each side resolves its own add-on list from its own dictionary before
        /// the final set comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if (!(item is IfcAnnotationTextOccurrence other)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Item, thisAddOns, other.Database, other.Item, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, other.Database, other.Styles, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            List<IfcId> ownerAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherValue) ? otherValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownerAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
#pragma warning restore
}
