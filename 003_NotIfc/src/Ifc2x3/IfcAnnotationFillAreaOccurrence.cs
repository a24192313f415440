/*
 * Models a styled annotation occurrence that adds a fill-style target reference and a
 * global-or-local flag to the inherited item, styles and name. Instances come from three sources:
 * parsing positional STEP-style argument strings, Spawn, which reuses a stored instance with equal
 * content, or copying into another database with remapped ids. Each public construction registers
 * the instance in its IfcDatabase. A CRC32 content hash built from the fields that SameContent
 * compares lets the database look up candidates. DeepHash and DeepEquals follow references and the
 * add-ons attached to each entity, and AddOnTo attaches this occurrence as an add-on to its Item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    /// <summary>[6.1.0] IfcAnnotationFillAreaOccurrence (ENTITY)</summary>
    public sealed class IfcAnnotationFillAreaOccurrence : IfcAnnotationOccurrence
    {
        // IfcAnnotationOccurrence.Item: IfcGeometricRepresentationItem
        // IfcStyledItem.Styles: SET [0-?] OF IfcPresentationStyleAssignment
        // IfcStyledItem.Name: IfcLabel
        public readonly Entry<IfcId> FillStyleTarget; // IfcPoint
        /// <summary>
        /// An enum entry rather than a reference, so it is hashed and compared by value, copied
        /// unchanged and never listed among referenced ids.
        /// </summary>
        public readonly Entry<IfcGlobalOrLocalEnum> GlobalOrLocal;

        public override IfcClassId ClassId() => IfcClassId.IfcAnnotationFillAreaOccurrence;

        /// <summary>
        /// The public constructor always registers the new instance with the given database, so
        /// parsing and AddCopyTo both end with the object stored; Spawn is the path that checks for
        /// an equal instance first.
        /// </summary>
        public IfcAnnotationFillAreaOccurrence(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> fillStyleTarget_4, Entry<IfcGlobalOrLocalEnum> globalOrLocal_5) : this(database, id, item_1, styles_2, name_3, fillStyleTarget_4, globalOrLocal_5, ComputeContentHash(item_1, styles_2, name_3, fillStyleTarget_4, globalOrLocal_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the instance without registering it and takes a precomputed hash; Spawn uses it
        /// for the unregistered search probe and for the final instance, so the hash is computed
        /// only once.
        /// </summary>
        private IfcAnnotationFillAreaOccurrence(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> fillStyleTarget_4, Entry<IfcGlobalOrLocalEnum> globalOrLocal_5, uint contentHash) : base(database, id, item_1, styles_2, name_3, contentHash)
        {
            FillStyleTarget = fillStyleTarget_4;
            GlobalOrLocal = globalOrLocal_5;
        }

        public static IfcAnnotationFillAreaOccurrence Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> fillStyleTarget_4, Entry<IfcGlobalOrLocalEnum> globalOrLocal_5)
        {
            // Spawn a temporary instance to search existing elements that have the same content
            var hash = ComputeContentHash(item_1, styles_2, name_3, fillStyleTarget_4, globalOrLocal_5);
            // The probe has no database and a null id; it is used only to be matched against
            // stored instances by hash and content.
            var temp = new IfcAnnotationFillAreaOccurrence(null, NotIfc.IfcId.Null, item_1, styles_2, name_3, fillStyleTarget_4, globalOrLocal_5, hash);

            // Search to avoid duplicate
            var indices = db.ExistingIfcId(temp);
            if (indices != null)
            {
                // A non-null result means stored instances match, and the one with the smallest id
                // is returned; for example, matches #12 and #7 give #7.
                return (IfcAnnotationFillAreaOccurrence)db.GetObject(new IfcId(indices.Select(x => x.Id).Min()));
            }

            // If no duplicate found, add to database
            var result = new IfcAnnotationFillAreaOccurrence(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, fillStyleTarget_4, globalOrLocal_5, hash);
            // The new id is the database maximum plus one, so a maximum of 40 gives #41.
            // Registration happens only here, after the duplicate search found nothing.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses the five positional arguments in order, and a missing position is read as "$". An
        /// argument that fails to parse is reported as an error, replaced by a null entry, and sets
        /// the returned flag to false, but the instance is still built. With only three arguments,
        /// the fill style target and global-or-local are both read from "$".
        /// </summary>
        public static (bool, IfcBase) TryAnnotationFillAreaOccurrenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;

            Entry<IfcId> Item_1;
            string m_1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(m_1, out Item_1))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationFillAreaOccurrence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_1}");
                Item_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<ReadOnlyCollection<IfcId>> Styles_2;
            string m_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(m_2, out Styles_2))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationFillAreaOccurrence {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {m_2}");
                Styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            Entry<IfcId> Name_3;
            string m_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(m_3, out Name_3))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationFillAreaOccurrence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_3}");
                Name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcId> FillStyleTarget_4;
            string m_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(m_4, out FillStyleTarget_4))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationFillAreaOccurrence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_4}");
                FillStyleTarget_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcGlobalOrLocalEnum> GlobalOrLocal_5;
            string m_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(m_5, out GlobalOrLocal_5))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationFillAreaOccurrence {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from {m_5}");
                GlobalOrLocal_5 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
            }

            // The public constructor registers the instance in the database here, whatever the
            // value of ok.
            return (ok, new IfcAnnotationFillAreaOccurrence(database, id, Item_1, Styles_2, Name_3, FillStyleTarget_4, GlobalOrLocal_5));
        }

        /// <summary>
        /// Writes one STEP-style instance line with the arguments in the order parsing reads them;
        /// Name is written through SelectToIfcString with the database instead of as a plain
        /// reference.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCANNOTATIONFILLAREAOCCURRENCE({Item.ToIfcString()},{Styles.ToIfcString()},{Name.SelectToIfcString(Database)},{FillStyleTarget.ToIfcString()},{GlobalOrLocal.ToIfcString()});";

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // Global-or-local is not a reference, so only the fill style target is added, and only
            // when it holds a value with a non-null id.
            if (FillStyleTarget.Data == DataEntry.Value)
            {
                var id = FillStyleTarget.Value;
                if (!id.IsNull) yield return FillStyleTarget.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this entity's own, is translated through map before the copy is
            // built in other, and the public constructor then registers the copy there.
            var idOther = IfcId.IfcIdCopy(map);
            var item_1Other = Item.IfcIdCopy(map);
            var styles_2Other = Styles.IfcIdCopy(map);
            var name_3Other = Name.IfcIdCopy(map);
            var fillStyleTarget_4Other = FillStyleTarget.IfcIdCopy(map);
            var globalOrLocal_5Other = GlobalOrLocal;
            _ = new IfcAnnotationFillAreaOccurrence(other, idOther, item_1Other, styles_2Other, name_3Other, fillStyleTarget_4Other, globalOrLocal_5Other);
        }

        /// <summary>
        /// This class keeps nothing beyond its content, so same data is decided by same content.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAnnotationFillAreaOccurrence t)
            {
                // Styles use the EXPRESS set comparison, matching AddExpressSet in the hash, while
                // the other fields must be equal entries; an object of another class never
                // matches.
                return Item == t.Item
                    && Styles.ContentEqualsExpressSet(t.Styles)
                    && Name == t.Name
                    && FillStyleTarget == t.FillStyleTarget
                    && GlobalOrLocal == t.GlobalOrLocal;
            }
            return false;
        }

        /// <summary>
        /// Hashes the fields that SameContent compares, in parameter order, and returns the CRC32
        /// inverse.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> fillStyleTarget_4, Entry<IfcGlobalOrLocalEnum> globalOrLocal_5)
        {
            var hash = new Crc32();
            hash.Add(item_1);
            hash.AddExpressSet(styles_2);
            hash.Add(name_3);
            hash.Add(fillStyleTarget_4);
            // The enum entry's state byte is hashed first and its value byte only when a value is
            // present, so a null entry's placeholder value never affects the hash.
            hash.Add((byte)globalOrLocal_5.Data);
            if (globalOrLocal_5.Data == DataEntry.Value) hash.Add((byte)globalOrLocal_5.Value);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Attaches this occurrence as an add-on to the item it styles when Item holds a
            // non-null id; otherwise it is attached to nothing.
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
            // When hashed as an add-on, Item is skipped, so the hash does not reach back into the
            // entity this occurrence is attached to through AddOnTo.
            if (!callAsAddOn) ImportDeepComparison.AddDeepHash(hash, Database, Item, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Styles, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, FillStyleTarget, addOns);
            hash.Add((byte)GlobalOrLocal.Data);
            if (GlobalOrLocal.Data == DataEntry.Value) hash.Add((byte)GlobalOrLocal.Value);
            // The add-ons attached to this entity are looked up by its own id and folded in as one
            // set hash; a missing map or a missing key gives null.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tp) ? tp : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAnnotationFillAreaOccurrence t)) return false;
            // Follows the same field order and add-on skip as DeepHash and returns false at the
            // first field that differs.
            if (!callAsAddOn && !Database.DeepEquals(Item, thisAddOns, t.Database, t.Item, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, t.Database, t.Styles, itemAddOns)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(FillStyleTarget, thisAddOns, t.Database, t.FillStyleTarget, itemAddOns)) return false;
            // The enum is compared directly, with no database lookup.
            if (GlobalOrLocal != t.GlobalOrLocal) return false;
            // Last, the add-on lists attached to the two entities, each looked up by its own id,
            // must match as sets.
            var t1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tp) ? tp : null;
            var t2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var ip) ? ip : null;
            return Database.DeepEqualsExpressSet(t1, thisAddOns, t.Database, t2, itemAddOns, true);
        }
    }
}
