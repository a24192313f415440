/*
 * Models an annotation occurrence made of an item reference, a set of style references and a name,
 * and takes it through parsing, deduplicated creation, export, copying and comparison. Parsing,
 * copying and the public constructor register the object in its database as soon as it is built.
 * Spawn instead builds an unregistered probe with the same content hash and registers a new object
 * only when the database reports no match. The content hash, SameContent, DeepHash and DeepEquals
 * walk the same three attributes, so a change to one must be mirrored in the others.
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
    /// The class is not sealed, so the protected constructor lets a subclass pass its own content
    /// hash; this is also why the comparisons check ClassId as well as the type.
    /// </summary>
    public class IfcAnnotationSymbolOccurrence : IfcAnnotationOccurrence, IIfcDraughtingCalloutElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcAnnotationSymbolOccurrence; }

        /// <summary>
        /// Computes the content hash from the three attributes and then calls AddToDatabase, so the
        /// caller must already own a valid id in database.
        /// </summary>
        public IfcAnnotationSymbolOccurrence(IfcDatabase database, IfcId id, 
            Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) 
            : this(database, id, item_1, styles_2, name_3, 
                  ComputeContentHash(item_1, styles_2, name_3)) { AddToDatabase(); }

        /// <summary>
        /// Builds the object without registering it, so Spawn can make a throwaway probe with a
        /// null database and IfcId.Null just to look for matching content.
        /// </summary>
        protected IfcAnnotationSymbolOccurrence(IfcDatabase database, IfcId id, 
            Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) 
            : base(database, id, item_1, styles_2, name_3, contentHash) { }

        /// <summary>
        /// Returns an equal object if one exists instead of adding a duplicate. A null result from
        /// ExistingIfcId means no match. Among several matches the smallest id wins: ids 12 and 7
        /// give object 7. Otherwise the new object takes MaxIfcId() + 1, so a current maximum of 41
        /// gives 42.
        /// </summary>
        public static IfcAnnotationSymbolOccurrence Spawn(IfcDatabase db,
                Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {            uint hash = ComputeContentHash(item_1, styles_2, name_3);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcAnnotationSymbolOccurrence(null, IfcId.Null, 
                item_1, styles_2, name_3, hash));
            if(existing != null) return (IfcAnnotationSymbolOccurrence) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            IfcAnnotationSymbolOccurrence spawned = new IfcAnnotationSymbolOccurrence(db, new IfcId(db.MaxIfcId() + 1), 
                    item_1, styles_2, name_3, hash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Reads attributes by position. A missing position counts as "$". An unparsable one is
        /// logged, replaced by a Null entry (an empty collection for styles) and clears the success
        /// flag. The object is still built and registered, so callers must check the flag.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationSymbolOccurrenceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
        {
            bool success = true;
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> item_1)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationSymbolOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> styles_2)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationSymbolOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcAnnotationSymbolOccurrence " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcAnnotationSymbolOccurrence(database, id, item_1, styles_2, name_3));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCANNOTATIONSYMBOLOCCURRENCE(" 
                + ImportIO.ToIfcString(Item) + ","
                + ImportIO.ToIfcString(Styles) + ","
                + ImportIO.SelectToIfcString(Name, Database)
                + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing of its own; the three attributes live in the base class, which reports
            // their references.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId new_id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var new_Item_1 = ImportExtensions.IfcIdCopy(Item, map);
            var new_Styles_2 = ImportExtensions.IfcIdCopy(Styles, map);
            var new_Name_3 = ImportExtensions.IfcIdCopy(Name, map);
           new IfcAnnotationSymbolOccurrence(other, new_id, 
                    new_Item_1, new_Styles_2, new_Name_3);
        }

        public override bool SameData(IIfcBase item)  { return SameContent(item); }
        /// <summary>
        /// Compares exactly the fields that feed ComputeContentHash; styles use the set comparison
        /// that matches how AddExpressSet hashes them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if(!(item is IfcAnnotationSymbolOccurrence other)) return false;
            // Rejects an instance that passes the type test but reports a different ClassId.
            if (!(IfcClassId.IfcAnnotationSymbolOccurrence == other.ClassId())) return false;
            if (!(Item == other.Item)) return false;
            if (!Styles.ContentEqualsExpressSet(other.Styles)) return false;
            if (!(Name == other.Name)) return false;
            return true;
        }

        /// <summary>
        /// Adds item, styles and name to a CRC32 in that order and returns Inverse; equal objects
        /// under SameContent must produce the same value here.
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
        /// Attaches this occurrence to the entity held in Item, but only when Item holds a non-null
        /// id. An omitted or null Item yields no owner.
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
        /// Hashes referenced content rather than ids. When called as an add-on, Item is skipped
        /// because it is the owner this object hangs on. The add-ons stored under this object's own
        /// id are folded in as a set, with true marking them as add-on calls. A null dictionary or
        /// a missing entry counts as no add-ons.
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
        /// Follows DeepHash field for field, including skipping Item under callAsAddOn. Each side
        /// looks up its own add-ons in its own dictionary and database, and the two add-on lists
        /// are compared as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if (!(item is IfcAnnotationSymbolOccurrence other)) return false;
            if (IfcClassId.IfcAnnotationSymbolOccurrence != other.ClassId()) return false;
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
