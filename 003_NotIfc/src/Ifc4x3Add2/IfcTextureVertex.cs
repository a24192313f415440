/*
 * Holds one texture coordinate as a database entity whose only attribute is a collection of
 * doubles. It enters a database in three ways. The public constructor hashes the coordinates and
 * registers the object at once. Spawn reuses an equal entity that is already stored, or else takes
 * the next free id. The IFC string parser builds through the public constructor, even after a
 * parse error. The content hash feeds Spawn's duplicate lookup, while SameContent, DeepHash and
 * DeepEquals compare coordinates by content and also take in add-on entities supplied by the
 * caller.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
#pragma warning disable 1591
#pragma warning disable 612

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <p>
    /// <b>IfcTextureVertex</b>
    /// </p>
    /// <p>
    /// <b>Semantic Definition:</b>
    /// </p>
    /// <p>
    /// A two-dimensional texture coordinate.
    /// </p>
    /// <p>
    /// <b>Attribute Definitions:</b>
    /// </p>
    /// <p>
    /// Coordinates: The two coordinates of the texture vertex.
    /// </p>
    /// </summary>
    public sealed class IfcTextureVertex : IfcPresentationItem
    {
        #region Attributes
        /// <summary>
        /// The two coordinates of the texture vertex.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> Coordinates;
        #endregion

        #region IfcBase
        override public IfcClassId ClassId() => IfcClassId.IfcTextureVertex;

        /// <summary>
        /// Computes the content hash from the coordinates, then registers the entity in the given
        /// database; the chained private constructor never registers anything itself.
        /// </summary>
        public IfcTextureVertex(IfcDatabase database,IfcId id
            ,Entry<ReadOnlyCollection<double>> coordinates_1)
            : this(database, id, coordinates_1, ComputeContentHash(coordinates_1)) => AddToDatabase();

        /// <summary>
        /// Only sets fields, without registering, so Spawn can build a probe with a null database
        /// and a null id just to query for duplicates.
        /// </summary>
        private IfcTextureVertex(IfcDatabase database, IfcId id
            ,Entry<ReadOnlyCollection<double>> coordinates_1
            , uint contentHash)
            : base(database, id, contentHash)
        {
            Coordinates = coordinates_1;
        }

        /// <summary>
        /// Spawn a new and add it to the database
        /// </summary>
        public static IfcTextureVertex Spawn(IfcDatabase db
            ,Entry<ReadOnlyCollection<double>> coordinates_1)
        {
            // The hash is computed once and shared by the probe and, when nothing matches, by the
            // new entity.
            uint hash = ComputeContentHash(coordinates_1);
            var found = db.ExistingIfcId(new IfcTextureVertex(null, IfcId.Null
                , coordinates_1
                , hash));
            // A non-null result lists matching entities, and the smallest id wins: matches 12 and
            // 7 return entity 7.
            if (found is object)
                return (IfcTextureVertex)db.GetObject(new IfcId(found.Select(x => x.Id).Min()));
            // With no match, the new id is one above the database's current maximum, so a maximum
            // of 40 gives 41.
            var item = new IfcTextureVertex(db, new IfcId(db.MaxIfcId() + 1)
                , coordinates_1
                , hash);
            // Registration is explicit here because the private constructor does not do it.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Deserialize from IFC format
        /// </summary>
        public static (bool success, IfcBase result) TryTextureVertexFromIfcString(IfcDatabase database, IfcId id, QGuid session, List<string> data)
        {
            bool success = true;
            #pragma warning disable CS0168 // Variable is declared but never used
            // attribute 0: Coordinates
            var stringValue = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<ReadOnlyCollection<double>> coordinates_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureVertex " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + stringValue);
                // On a parse failure the error is reported, success becomes false, and a Null
                // entry holding an empty double collection is used, so the entity is still built.
                coordinates_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            #pragma warning restore CS0168 // Variable is declared but never used
            // The public constructor registers the result even when success is false.
            return (success, new IfcTextureVertex(database, id
                , coordinates_1
            ));
        }
        #endregion

        #region IfcEntity
        /// <summary>
        /// Make a string used in an Ifc File
        /// </summary>
        override public string ToString()
        {
            // Writes the entity's IFC id, then IFCTEXTUREVERTEX with the coordinates in IFC string
            // form, ending in a semicolon.
            return $"{IfcId.ToIfcString()}= IFCTEXTUREVERTEX({Coordinates.ToIfcString()});";
        }

        /// <summary>
        /// Get all the references to other IfcEntity
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The coordinates are plain numbers, so there are no entity references to report.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The id is remapped through map, while the coordinates pass unchanged because they
        /// reference nothing; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            new IfcTextureVertex(other, id
                , Coordinates
                );
        }
        #endregion

        #region Can be Templated
        /// <summary>
        /// Return true if the data in this object and item is the same or nearly the same
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Return true if all the data in this object and item is the same, including the Id
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Only the coordinates are compared, by content, so entities with different ids but
            // equal coordinates count as the same.
            if (item is IfcTextureVertex o)
                return Coordinates.ContentEquals(o.Coordinates);
            return false;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> coordinates_1)
        {
            // CRC32 over the coordinates entry, returning the checksum's Inverse; equal
            // coordinates give equal hashes, which Spawn's lookup depends on.
            Crc32 crc = new Crc32();
            crc.Add(coordinates_1);
            return crc.Inverse;
        }
        #endregion

        #region Deep Comparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The coordinates go into the hash first, then the deep hash of any add-on entities
            // listed under this id; a null dictionary or an absent key passes null to
            // DeepHashExpressSet.
            Crc32 deepHash = new Crc32();
            deepHash.Add(Coordinates);
            var add = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (item is not IfcTextureVertex x)
                return false;
            // Coordinates are compared by content before the add-on lists, and each side's list is
            // looked up in its own dictionary and resolved against its own database.
            if (!Coordinates.ContentEquals(x.Coordinates))
                return false;
            var first = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds)) ? thisIds : null;
            var second = (itemAddOns is object && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemIds)) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, first, thisAddOns,
                x.Database, second, itemAddOns, true);
        }
        #endregion
    }
}
