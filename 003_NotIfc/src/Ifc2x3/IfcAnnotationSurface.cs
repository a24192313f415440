/*
 * Represents an annotation surface as a geometric representation item with two references of its
 * own, an item and texture coordinates. Instances come from parsing, from Spawn or from copying.
 * The public constructor registers each instance in its database, and Spawn first returns a stored
 * instance with equal content. The content hash covers the two fields that SameContent compares.
 * Unlike the occurrence classes, it is attached as an add-on to nothing, and its deep hash and
 * deep equality always include the item.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    /// <summary>[6.1.0] IfcAnnotationSurface (ENTITY)</summary>
    public sealed class IfcAnnotationSurface : IfcGeometricRepresentationItem
    {
        public readonly Entry<IfcId> Item;
        public readonly Entry<IfcId> TextureCoordinates;

        public override IfcClassId ClassId() => IfcClassId.IfcAnnotationSurface;

        /// <summary>
        /// Registers the new instance on every call; parsing and AddCopyTo rely on this to store
        /// what they build.
        /// </summary>
        public IfcAnnotationSurface(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<IfcId> textureCoordinates_2) : this(database, id, item_1, textureCoordinates_2, ComputeContentHash(item_1, textureCoordinates_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Leaves the instance unregistered, so Spawn can build a search probe with no database and
        /// reuse one precomputed hash.
        /// </summary>
        private IfcAnnotationSurface(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<IfcId> textureCoordinates_2, uint contentHash) : base(database, id, contentHash)
        {
            Item = item_1;
            TextureCoordinates = textureCoordinates_2;
        }

        public static IfcAnnotationSurface Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<IfcId> textureCoordinates_2)
        {
            // Spawn a temporary instance to search existing elements that have the same content
            var hash = ComputeContentHash(item_1, textureCoordinates_2);
            var temp = new IfcAnnotationSurface(null, NotIfc.IfcId.Null, item_1, textureCoordinates_2, hash);

            // Search to avoid duplicate
            var indices = db.ExistingIfcId(temp);
            if (indices != null)
            {
                // Any match returns the stored instance with the lowest id instead of a new one;
                // for example, #9 is chosen over #15.
                return (IfcAnnotationSurface)db.GetObject(new IfcId(indices.Select(x => x.Id).Min()));
            }

            // If no duplicate found, add to database
            var result = new IfcAnnotationSurface(db, new IfcId(db.MaxIfcId() + 1), item_1, textureCoordinates_2, hash);
            // Otherwise the new instance takes the next id after the database maximum and is
            // registered only now.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// A missing argument is read as "$". A failed parse logs an error, substitutes a null
        /// entry and sets the flag to false, yet the instance is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;

            Entry<IfcId> Item_1;
            string m_1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(m_1, out Item_1))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationSurface {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_1}");
                Item_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcId> TextureCoordinates_2;
            string m_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(m_2, out TextureCoordinates_2))
            {
                ok = false;
                Messages.Handle(Type.Error, $"IfcAnnotationSurface {id.ToIfcString()} : Cannot parse Entry<IfcId> from {m_2}");
                TextureCoordinates_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            return (ok, new IfcAnnotationSurface(database, id, Item_1, TextureCoordinates_2));
        }

        public override string ToString() => $"{IfcId.ToIfcString()}= IFCANNOTATIONSURFACE({Item.ToIfcString()},{TextureCoordinates.ToIfcString()});";

        /// <summary>
        /// Both fields are references, and each is yielded only when it holds a value with a
        /// non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Item.Data == DataEntry.Value)
            {
                var id = Item.Value;
                if (!id.IsNull) yield return Item.Value;
            }
            if (TextureCoordinates.Data == DataEntry.Value)
            {
                var id = TextureCoordinates.Value;
                if (!id.IsNull) yield return TextureCoordinates.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and both references are translated through map, and the public
            // constructor registers the copy in other.
            var idOther = IfcId.IfcIdCopy(map);
            var item_1Other = Item.IfcIdCopy(map);
            var textureCoordinates_2Other = TextureCoordinates.IfcIdCopy(map);
            _ = new IfcAnnotationSurface(other, idOther, item_1Other, textureCoordinates_2Other);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAnnotationSurface t)
            {
                // Both entries must be equal; an object of another class never matches.
                return Item == t.Item
                    && TextureCoordinates == t.TextureCoordinates;
            }
            return false;
        }

        /// <summary>
        /// Hashes the same two fields that SameContent compares, in the same order.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> item_1, Entry<IfcId> textureCoordinates_2)
        {
            var hash = new Crc32();
            hash.Add(item_1);
            hash.Add(textureCoordinates_2);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // The surface is not attached to any other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // Item is hashed even when callAsAddOn is set, because AddOnTo never makes this class
            // an add-on. The add-ons attached to this surface are then looked up by its id and
            // folded in.
            ImportDeepComparison.AddDeepHash(hash, Database, Item, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, TextureCoordinates, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tp) ? tp : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAnnotationSurface t)) return false;
            // Compares both references through their databases, then compares the add-on lists
            // attached to each surface, looked up by id, as sets.
            if (!Database.DeepEquals(Item, thisAddOns, t.Database, t.Item, itemAddOns)) return false;
            if (!Database.DeepEquals(TextureCoordinates, thisAddOns, t.Database, t.TextureCoordinates, itemAddOns)) return false;
            var t1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tp) ? tp : null;
            var t2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var ip) ? ip : null;
            return Database.DeepEqualsExpressSet(t1, thisAddOns, t.Database, t2, itemAddOns, true);
        }
    }
}
