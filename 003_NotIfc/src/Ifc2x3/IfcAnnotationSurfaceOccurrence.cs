/*
 * Annotation occurrence that has only the inherited item, styles and name and no fields of its
 * own. Instances come from parsing three positional arguments, from Spawn, which returns a stored
 * instance with equal content before creating one, or from copying into another database with
 * remapped ids. Each public construction registers the instance. The CRC32 content hash covers the
 * three fields that SameContent compares. Through AddOnTo the occurrence is attached as an add-on
 * to its item, and DeepHash and DeepEquals skip that item when called as an add-on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    /// <summary>[6.1.0] IfcAnnotationSurfaceOccurrence (ENTITY)</summary>
    public sealed class IfcAnnotationSurfaceOccurrence : IfcAnnotationOccurrence
    {
        // IfcAnnotationOccurrence.Item: IfcGeometricRepresentationItem
        // IfcStyledItem.Styles: SET [0-?] OF IfcPresentationStyleAssignment
        // IfcStyledItem.Name: IfcLabel

        public override IfcClassId ClassId() => IfcClassId.IfcAnnotationSurfaceOccurrence;

        /// <summary>
        /// Registers the instance on every call; the parser and AddCopyTo depend on this to store
        /// what they build.
        /// </summary>
        public IfcAnnotationSurfaceOccurrence(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) : this(database, id, item_1, styles_2, name_3, ComputeContentHash(item_1, styles_2, name_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Creates the instance without registering it, so Spawn can probe for duplicates and reuse
        /// one hash for the probe and the result.
        /// </summary>
        private IfcAnnotationSurfaceOccurrence(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, item_1, styles_2, name_3, contentHash)
        { }

        public static IfcAnnotationSurfaceOccurrence Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {
            // Spawn a temporary instance to search existing elements that have the same content
            var hash = ComputeContentHash(item_1, styles_2, name_3);
            // The probe has a null database and a null id and is used only for matching by hash
            // and content.
            var temp = new IfcAnnotationSurfaceOccurrence(null, NotIfc.IfcId.Null, item_1, styles_2, name_3, hash);

            // Search to avoid duplicate
            var indices = db.ExistingIfcId(temp);
            if (indices != null)
            {
                // Among matching stored instances, the smallest id wins; for example, #7 is
                // returned over #12.
                return (IfcAnnotationSurfaceOccurrence)db.GetObject(new IfcId(indices.Select(x => x.Id).Min()));
            }

            // If no duplicate found, add to database
            var result = new IfcAnnotationSurfaceOccurrence(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, hash);
            // The new id is the database maximum plus one, so 40 gives #41, and the instance is
            // registered only after no match was found.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads item, styles and name from positions 0 to 2, with "$" for any missing position. A
        /// parse failure logs an error, substitutes a null entry (an empty id collection for
        /// styles) and clears the flag.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationSurfaceOccurrenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;

            Entry<IfcId> Item_1;
            string m_1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(m_1, out Item_1))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationSurfaceOccurrence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_1}");
                Item_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<ReadOnlyCollection<IfcId>> Styles_2;
            string m_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(m_2, out Styles_2))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationSurfaceOccurrence {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {m_2}");
                Styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            Entry<IfcId> Name_3;
            string m_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(m_3, out Name_3))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationSurfaceOccurrence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_3}");
                Name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // The instance is built and registered even when ok is false.
            return (ok, new IfcAnnotationSurfaceOccurrence(database, id, Item_1, Styles_2, Name_3));
        }

        /// <summary>
        /// Arguments are written in parsing order, with Name written through the database.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCANNOTATIONSURFACEOCCURRENCE({Item.ToIfcString()},{Styles.ToIfcString()},{Name.SelectToIfcString(Database)});";

        /// <summary>
        /// There are no own fields, so the inherited references are all that is reported.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idOther = IfcId.IfcIdCopy(map);
            var item_1Other = Item.IfcIdCopy(map);
            var styles_2Other = Styles.IfcIdCopy(map);
            // The own id and all three references are remapped through map before the copy is
            // registered in other.
            var name_3Other = Name.IfcIdCopy(map);
            _ = new IfcAnnotationSurfaceOccurrence(other, idOther, item_1Other, styles_2Other, name_3Other);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAnnotationSurfaceOccurrence t)
            {
                // Styles use the EXPRESS set comparison that matches AddExpressSet in the hash;
                // the item and name must be equal entries.
                return Item == t.Item
                    && Styles.ContentEqualsExpressSet(t.Styles)
                    && Name == t.Name;
            }
            return false;
        }

        /// <summary>
        /// Hashes the same three fields that SameContent compares, in parameter order.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {
            var hash = new Crc32();
            hash.Add(item_1);
            hash.AddExpressSet(styles_2);
            hash.Add(name_3);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Attaches the occurrence to its item only when Item holds a non-null id; otherwise
            // the result is empty.
            if (Item.Data == DataEntry.Value)
            {
                IfcId p = Item.Value;
                if (!p.IsNull)
                {
                    return new[] { Item.Value };
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // As an add-on, the item is skipped, so hashing does not loop back into the entity
            // this occurrence is attached to.
            if (!callAsAddOn) ImportDeepComparison.AddDeepHash(hash, Database, Item, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Styles, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            // Add-ons attached to this occurrence, looked up by its own id, are folded in as one
            // set hash; without a map or entry this is null.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tp) ? tp : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAnnotationSurfaceOccurrence t)) return false;
            // Uses the same order and add-on skip as DeepHash and stops at the first mismatch.
            if (!callAsAddOn && !Database.DeepEquals(Item, thisAddOns, t.Database, t.Item, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, t.Database, t.Styles, itemAddOns)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
            // The add-on lists of both occurrences, each looked up by its own id, must finally
            // match as sets.
            var t1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tp) ? tp : null;
            var t2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var ip) ? ip : null;
            return Database.DeepEqualsExpressSet(t1, thisAddOns, t.Database, t2, itemAddOns, true);
        }
    }
}
