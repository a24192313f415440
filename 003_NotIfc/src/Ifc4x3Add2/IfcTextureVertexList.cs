/*
 * Holds a list of texture coordinates as one database entity, stored as a read-only collection of
 * read-only double collections. Like the single vertex, it is created by a registering public
 * constructor, by Spawn, or by the IFC parser. Spawn looks for an equal entity by content hash and
 * reuses the one with the lowest id before allocating a new id. The nested collection is hashed,
 * compared and copied as a whole. It refers to no other entity, so copying needs only the id
 * remapped, and deep comparison adds just the caller's add-on entities.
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
    /// <b>IfcTextureVertexList</b>
    /// </p>
    /// <p>
    /// <b>Semantic Definition:</b>
    /// </p>
    /// <p>
    /// A list of two-dimensional texture coordinates.
    /// </p>
    /// <p>
    /// <b>Attribute Definitions:</b>
    /// </p>
    /// <p>
    /// TexCoordsList: List of two-dimensional texture coordinates.
    /// </p>
    /// </summary>
    public sealed class IfcTextureVertexList : IfcPresentationItem
    {
        #region Attributes
        /// <summary>
        /// List of two-dimensional texture coordinates.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> TexCoordsList;
        #endregion

        #region IfcBase
        override public IfcClassId ClassId() => IfcClassId.IfcTextureVertexList;

        /// <summary>
        /// Hashes the nested coordinate list and then registers the entity; the same hash method is
        /// used by Spawn, so equal lists built either way hash alike.
        /// </summary>
        public IfcTextureVertexList(IfcDatabase database,IfcId id
            ,Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
            : this(database, id, texCoordsList_1, ComputeContentHash(texCoordsList_1)) => AddToDatabase();

        /// <summary>
        /// Stores the list without registering, which lets Spawn use an instance with a null
        /// database and null id purely as a lookup probe.
        /// </summary>
        private IfcTextureVertexList(IfcDatabase database, IfcId id
            ,Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1
            , uint contentHash)
            : base(database, id, contentHash)
        {
            TexCoordsList = texCoordsList_1;
        }

        /// <summary>
        /// Spawn a new and add it to the database
        /// </summary>
        public static IfcTextureVertexList Spawn(IfcDatabase db
            ,Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
        {
            // One hash serves both the probe and any new entity created below.
            uint hash = ComputeContentHash(texCoordsList_1);
            var found = db.ExistingIfcId(new IfcTextureVertexList(null, IfcId.Null
                , texCoordsList_1
                , hash));
            // When matches exist, the entity with the lowest matching id is fetched and returned
            // instead of creating a duplicate, for example ids 5 and 9 give 5.
            if (found is object)
                return (IfcTextureVertexList)db.GetObject(new IfcId(found.Select(x => x.Id).Min()));
            // Otherwise the id is the database maximum plus one, so a maximum of 100 gives 101.
            var item = new IfcTextureVertexList(db, new IfcId(db.MaxIfcId() + 1)
                , texCoordsList_1
                , hash);
            // The private constructor leaves registration to the caller, so it happens here.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Deserialize from IFC format
        /// </summary>
        public static (bool success, IfcBase result) TryTextureVertexListFromIfcString(IfcDatabase database, IfcId id, QGuid session, List<string> data)
        {
            bool success = true;
            #pragma warning disable CS0168 // Variable is declared but never used
            // attribute 0: TexCoordsList
            var stringValue = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureVertexList " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + stringValue);
                // After a failed parse, the error names the entity id and the raw string, and a
                // Null entry over an empty nested collection is substituted so construction can
                // continue.
                texCoordsList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
            }
            #pragma warning restore CS0168 // Variable is declared but never used
            // The entity is constructed and registered whatever the success flag says; callers
            // read the flag to learn whether parsing failed.
            return (success, new IfcTextureVertexList(database, id
                , texCoordsList_1
            ));
        }
        #endregion

        #region IfcEntity
        /// <summary>
        /// Make a string used in an Ifc File
        /// </summary>
        override public string ToString()
        {
            // The IFC line is the id, "= IFCTEXTUREVERTEXLIST(", the list's IFC string and ");".
            return $"{IfcId.ToIfcString()}= IFCTEXTUREVERTEXLIST({TexCoordsList.ToIfcString()});";
        }

        /// <summary>
        /// Get all the references to other IfcEntity
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Texture coordinates are numbers only, so nothing in this entity points at another
            // entity.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Only the id needs remapping through map; the list is passed to the new entity as it is
        /// and is registered in other by the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            new IfcTextureVertexList(other, id
                , TexCoordsList
                );
        }
        #endregion

        #region Can be Templated
        /// <summary>
        /// Return true if the data in this object and item is the same or nearly the same
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Approximate equality is not distinguished here; it is the same check as SameContent.
            return SameContent(item);
        }

        /// <summary>
        /// Return true if all the data in this object and item is the same, including the Id
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Returns false for any other type, otherwise compares the nested lists by content;
            // the ids play no part.
            if (item is IfcTextureVertexList o)
                return TexCoordsList.ContentEquals(o.TexCoordsList);
            return false;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> texCoordsList_1)
        {
            // The CRC32 covers the whole nested entry and the checksum's Inverse is returned; it
            // must stay consistent between the constructor and Spawn for duplicates to be found.
            Crc32 crc = new Crc32();
            crc.Add(texCoordsList_1);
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
            // The list content is hashed first, then the add-on entities registered for this id;
            // with no add-on dictionary or no entry for this id, null goes to DeepHashExpressSet.
            Crc32 deepHash = new Crc32();
            deepHash.Add(TexCoordsList);
            var add = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null or a different type is unequal at once; otherwise list content must match
            // before add-on lists are compared.
            if (item is null)
                return false;
            if (item is not IfcTextureVertexList x)
                return false;
            if (!TexCoordsList.ContentEquals(x.TexCoordsList))
                return false;
            // Each side's add-on list is looked up under its own id in its own dictionary, and may
            // be null.
            var first = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds)) ? thisIds : null;
            var second = (itemAddOns is object && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemIds)) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, first, thisAddOns,
                x.Database, second, itemAddOns, true);
        }
        #endregion
    }
}
