/*
 * Models three texture-mapping entities (coordinate indices, coordinate indices with voids, and a
 * texture map) that live in an IfcDatabase and are identified by IfcId. Each class can be built in
 * three ways: the public constructor registers the object at once; Spawn first looks for an equal
 * object by content hash and reuses the lowest-numbered match; and the parser reads positional
 * attribute strings, logging and substituting null entries on failure. Every class also provides
 * the same set of services: text output, referenced-id listing, copying into another database
 * through an id map, shallow and deep equality, and a CRC content hash. AddOnTo names the entity
 * each object hangs off, and the deep hash and deep equality skip that reference when called in
 * add-on mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// Definition
    /// 
    /// The indices of the texture coordinates in a vertex-point coordinate list used for texture mapping.
    public class IfcTextureCoordinateIndices : IfcBase
    {
        /// <summary>
        /// Entry pairs a DataEntry state with a value, and the code treats the attribute as set
        /// only when Data is DataEntry.Value; TexCoordIndex holds plain integers, while TexCoordsOf
        /// is the single entity reference.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<Int32>> TexCoordIndex = default;
        public readonly Entry<IfcId> TexCoordsOf = default;

        /// <summary>
        /// SameContent and DeepEquals compare this id, because IfcTextureCoordinateIndicesWithVoids
        /// derives from this class and would otherwise pass their type test.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcTextureCoordinateIndices;

        /// <summary>
        /// The hash is computed before the chained constructor runs, and AddToDatabase runs after
        /// it, so the fields and hash are already set when the object is registered; every call
        /// through here adds an object, with no duplicate check.
        /// </summary>
        public IfcTextureCoordinateIndices(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2) : this(database, id, texCoordIndex_1, texCoordsOf_2, ComputeContentHash(texCoordIndex_1, texCoordsOf_2)) { AddToDatabase(); }

        /// <summary>
        /// Does not register the object, which lets Spawn build a throwaway probe with a null
        /// database and lets the derived class pass its own three-attribute hash.
        /// </summary>
        protected IfcTextureCoordinateIndices(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2, uint contentHash) : base(database, id, contentHash)
        {
            this.TexCoordIndex = texCoordIndex_1;
            this.TexCoordsOf = texCoordsOf_2;
        }

        /// <summary>Creates IfcTextureCoordinateIndices and adds it to the database</summary>
        public static IfcTextureCoordinateIndices Spawn(IfcDatabase db, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2)
        {
            // Spawn's hash must come from the same ComputeContentHash the public constructor uses,
            // or equal content would not be found.
            var hashCode = ComputeContentHash(texCoordIndex_1, texCoordsOf_2);
            // The probe uses the protected constructor, so it is not added anywhere; a null result
            // means no existing object matched.
            var similar = db.ExistingIfcId(new IfcTextureCoordinateIndices(null, IfcId.Null, texCoordIndex_1, texCoordsOf_2, hashCode));
            if (similar != null)
            {
                // When several objects match, the smallest id wins; for matches #12 and #7 it
                // returns #7.
                return (IfcTextureCoordinateIndices)db.GetObject(new IfcId(similar.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, so with a maximum of 40 the object
            // becomes #41; AddToDatabase is called explicitly because this constructor does not
            // register.
            var result = new IfcTextureCoordinateIndices(db, new IfcId(db.MaxIfcId() + 1), texCoordIndex_1, texCoordsOf_2, hashCode);
            result.AddToDatabase();
            return result;
        }

        ///<summary>Set 'value' to the IfcTextureCoordinateIndices arguments if the Ifc Data does parse to (reference to) an instance of IfcTextureCoordinateIndices</summary>
        public static (bool ok, IfcBase item) TryTextureCoordinateIndicesFromIfcString(IfcDatabase database, IfcId id,
            QGuid guid, List<string> data)
        {
            var ok = true;
            // A missing positional argument is handled as the text "$", so a short list still goes
            // through the parser instead of failing on the index.
            var index = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<ReadOnlyCollection<Int32>> texCoordIndex))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateIndices " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + index);
                // On a parse failure the attribute becomes a Null entry with an empty collection,
                // so the object can still be built; ok = false is how the caller learns of the
                // failure.
                texCoordIndex = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            index = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<IfcId> texCoordsOf))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateIndices " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + index);
                texCoordsOf = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered through the public constructor even when ok is
            // false.
            return (ok, new IfcTextureCoordinateIndices(database, id, texCoordIndex, texCoordsOf));
        }

        /// <summary>
        /// Writes the id, then the entity keyword, then the attributes in the same positional order
        /// the parser reads them.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCTEXTURECOORDINATEINDICES(" + ImportIO.ToIfcString(TexCoordIndex) + "," +
            ImportIO.ToIfcString(TexCoordsOf) + ");";

        /// <summary>
        /// Only TexCoordsOf is an entity reference; the integer list is never yielded, and nothing
        /// is yielded when the reference is unset or a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (TexCoordsOf.Data == DataEntry.Value)
            {
                var v = TexCoordsOf.Value;
                if (!v.IsNull)
                {
                    yield return TexCoordsOf.Value;
                }
            }
        }
        
        /// <summary>
        /// The map translates this id and the TexCoordsOf reference into ids for the other
        /// database, and the integer list passes through unchanged. The public constructor
        /// registers the copy in other, so the created object is not kept here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var this_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var texCoordsOf = ImportExtensions.IfcIdCopy(this.TexCoordsOf, map);
            new IfcTextureCoordinateIndices(other, this_, TexCoordIndex, texCoordsOf);
        }

        /// <summary>
        /// For this class, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        /// <summary>
        /// The ClassId comparison rejects an IfcTextureCoordinateIndicesWithVoids that has the same
        /// first two attributes; references are compared by id, not by the referenced content.
        /// </summary>
        public override bool SameContent(IIfcBase item) => 
            item != null && 
            item is IfcTextureCoordinateIndices entity &&
            IfcClassId.IfcTextureCoordinateIndices == entity.ClassId() && 
            this.TexCoordIndex.ContentEquals(entity.TexCoordIndex) &&
            this.TexCoordsOf == entity.TexCoordsOf;

        /// <summary>
        /// The CRC is fed in attribute order, so reordering the Add calls changes every hash and
        /// breaks Spawn's lookup against objects hashed earlier.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2)
        {
            var crc = new Crc32();
            crc.Add(texCoordIndex_1);
            crc.Add(texCoordsOf_2);
            return crc.Inverse;
        }
        
        /// <summary>
        /// Inverse lookup: scans every IfcIndexedPolygonalTextureMap in the database on each
        /// enumeration and keeps those whose TexCoordIndices list contains this id. It needs a
        /// non-null Database, so it cannot be used on a Spawn probe.
        /// </summary>
        public IEnumerable<IfcIndexedPolygonalTextureMap> ToTexMap => 
            Database.GetAllEntitiesOfType(IfcClassId.IfcIndexedPolygonalTextureMap)
                .Select(x => (IfcIndexedPolygonalTextureMap) x)
                .Where(x => x.TexCoordIndices.Data == DataEntry.Value && 
                    x.TexCoordIndices.Value != null &&
                    x.TexCoordIndices.Value.Contains(IfcId));

        #region Implementation of IfcBase

        /// <summary>If this object has inverted (or derived) attributes, return the 'AddOns' on which this object depends</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            {
                // The referenced TexCoordsOf entity is the one object this entity is an add-on to;
                // an unset or null reference gives an empty sequence.
                if (TexCoordsOf.Data == DataEntry.Value && !TexCoordsOf.Value.IsNull)
                {
                    IEnumerable<IfcId> result = new []{TexCoordsOf.Value};
                    return result;
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The index list is hashed by value, and TexCoordsOf by the deep content of the referenced
        /// entity, not its id. In add-on mode that reference is skipped, so hashing the owner
        /// together with its add-ons does not cycle back to the owner.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            var crc = new Crc32();
            crc.Add(TexCoordIndex);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, TexCoordsOf, addOns);
            }
            List<IfcId> thisAddOnsList = null;
            // A null dictionary, or no entry for this id, leaves the list null before it is passed
            // on.
            addOns?.TryGetValue(IfcId, out thisAddOnsList);
            // Add-ons registered under this id are folded in through DeepHashExpressSet, so two
            // objects with equal attributes but different add-ons hash differently.
            crc.Add(Database.DeepHashExpressSet(thisAddOnsList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same attributes as DeepHash, in the same order, and returns false at the
        /// first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            if (!(item is IfcTextureCoordinateIndices entity)) return false;
            if (IfcClassId.IfcTextureCoordinateIndices != entity.ClassId()) return false;
            if (!TexCoordIndex.ContentEquals(entity.TexCoordIndex)) return false;
            // Compares the referenced entities across the two databases by content, so different
            // ids can still be equal; the comparison is skipped in add-on mode, as in DeepHash.
            if (!callAsAddOn && !Database.DeepEquals(TexCoordsOf, thisAddOns, entity.Database, entity.TexCoordsOf, itemAddOns)) return false;
            List<IfcId> thisAddOnsList = null;
            thisAddOns?.TryGetValue(IfcId, out thisAddOnsList);
            List<IfcId> entityAddOnsList = null;
            itemAddOns?.TryGetValue(entity.IfcId, out entityAddOnsList);
            // Each side's add-ons are looked up under its own id and compared as a set.
            return Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, entity.Database, entityAddOnsList, itemAddOns, true);
        }

        #endregion Implementation of IfcBase
    }

    /// Definition
    /// 
    /// Indices into the texture coordinate list which refer to the boundaries of each polygon identifying holes, i.e. the indices
    /// for each polygon within the outer polygon boundary.
    public sealed class IfcTextureCoordinateIndicesWithVoids : IfcTextureCoordinateIndices
    {
        /// <summary>
        /// One integer list per inner boundary; these are plain indices, not entity references.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> InnerTexCoordIndices = default;

        /// <summary>
        /// Returning a distinct id makes the base class's SameContent and DeepEquals reject this
        /// type.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcTextureCoordinateIndicesWithVoids;

        /// <summary>
        /// Chains to the private constructor, then to the base's protected one, neither of which
        /// registers, so AddToDatabase runs once and only after all three fields are set.
        /// </summary>
        public IfcTextureCoordinateIndicesWithVoids(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerTexCoordIndices_3) 
            : this(database, id, texCoordIndex_1, texCoordsOf_2, innerTexCoordIndices_3, ComputeContentHash(texCoordIndex_1, texCoordsOf_2, innerTexCoordIndices_3)) { AddToDatabase(); }

        /// <summary>
        /// The three-attribute hash is handed to the base, so the stored hash covers the inner
        /// indices too.
        /// </summary>
        private IfcTextureCoordinateIndicesWithVoids(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1,
            Entry<IfcId> texCoordsOf_2,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerTexCoordIndices_3, uint contentHash) : base(database, id, texCoordIndex_1, texCoordsOf_2, contentHash)
        {
            this.InnerTexCoordIndices = innerTexCoordIndices_3;
        }

        /// <summary>Creates IfcTextureCoordinateIndicesWithVoids and adds it to the database</summary>
        public static IfcTextureCoordinateIndicesWithVoids Spawn(IfcDatabase db, Entry<ReadOnlyCollection<Int32>> texCoordIndex_1, Entry<IfcId> texCoordsOf_2,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerTexCoordIndices_3)
        {
            // Same reuse-or-create rule as the base Spawn, keyed on the three-attribute hash.
            var hashCode = ComputeContentHash(texCoordIndex_1, texCoordsOf_2, innerTexCoordIndices_3);
            var similar = db.ExistingIfcId(new IfcTextureCoordinateIndicesWithVoids(null, IfcId.Null, texCoordIndex_1, texCoordsOf_2, innerTexCoordIndices_3, hashCode));
            if (similar != null)
            {
                // The lowest id among matches is returned, as in the base Spawn.
                return (IfcTextureCoordinateIndicesWithVoids)db.GetObject(new IfcId(similar.Select(x => x.Id).Min()));
            }
            // The private constructor does not register, so AddToDatabase follows explicitly.
            var result = new IfcTextureCoordinateIndicesWithVoids(db, new IfcId(db.MaxIfcId() + 1), texCoordIndex_1, texCoordsOf_2, innerTexCoordIndices_3, hashCode);
            result.AddToDatabase();
            return result;
        }

        ///<summary>Set 'value' to the IfcTextureCoordinateIndicesWithVoids arguments if the Ifc Data does parse to (reference to) an instance of IfcTextureCoordinateIndicesWithVoids</summary>
        public static (bool ok, IfcBase item) TryTextureCoordinateIndicesWithVoidsFromIfcString(IfcDatabase database, IfcId id, 
            QGuid guid, List<string> data)
        {
            var ok = true;
            var index = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<ReadOnlyCollection<Int32>> texCoordIndex))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateIndicesWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + index);
                texCoordIndex = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            index = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<IfcId> texCoordsOf))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateIndicesWithVoids " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + index);
                texCoordsOf = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The third attribute follows the same missing-as-"$" rule as the first two.
            index = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerTexCoordIndices))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateIndicesWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + index);
                // Falls back to an empty collection of collections marked Null.
                innerTexCoordIndices = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
            }
            // The object is built and registered even when ok is false.
            return (ok, new IfcTextureCoordinateIndicesWithVoids(database, id, texCoordIndex, texCoordsOf, innerTexCoordIndices));
        }

        /// <summary>
        /// Adds the inner indices as a third attribute, matching the parser's order.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCTEXTURECOORDINATEINDICESWITHVOIDS(" + ImportIO.ToIfcString(TexCoordIndex) + "," +
            ImportIO.ToIfcString(TexCoordsOf) + "," + ImportIO.ToIfcString(InnerTexCoordIndices) + ");";

        /// <summary>
        /// Inner indices are integers, so the only reference is the one the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }
        
        /// <summary>
        /// Only the TexCoordsOf reference is remapped; both index collections pass through as they
        /// are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var this_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var texCoordsOf = ImportExtensions.IfcIdCopy(this.TexCoordsOf, map);
            new IfcTextureCoordinateIndicesWithVoids(other, this_, TexCoordIndex, texCoordsOf, InnerTexCoordIndices);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        /// <summary>
        /// The class is sealed, so the type test alone identifies it and no ClassId check is
        /// needed.
        /// </summary>
        public override bool SameContent(IIfcBase item) => 
            item != null && 
            item is IfcTextureCoordinateIndicesWithVoids entity &&
            this.TexCoordIndex.ContentEquals(entity.TexCoordIndex) && 
            this.TexCoordsOf == entity.TexCoordsOf && 
            this.InnerTexCoordIndices.ContentEquals(entity.InnerTexCoordIndices);

        /// <summary>
        /// Includes InnerTexCoordIndices, so objects that differ only in their holes get different
        /// hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<Int32>> texCoordIndex_1,
            Entry<IfcId> texCoordsOf_2,
            Entry<ReadOnlyCollection<ReadOnlyCollection<Int32>>> innerTexCoordIndices_3)
        {
            var crc = new Crc32();
            crc.Add(texCoordIndex_1);
            crc.Add(texCoordsOf_2);
            crc.Add(innerTexCoordIndices_3);
            return crc.Inverse;
        }
        
        #region Implementation of IfcBase

        /// <summary>If this object has inverted (or derived) attributes, return the 'AddOns' on which this object depends</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            {
                // Same owner rule as the base: the TexCoordsOf reference when set and not null.
                if (TexCoordsOf.Data == DataEntry.Value && !TexCoordsOf.Value.IsNull)
                {
                    IEnumerable<IfcId> result = new []{TexCoordsOf.Value};
                    return result;
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors the base DeepHash, with the inner indices hashed by value after the reference.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            var crc = new Crc32();
            crc.Add(TexCoordIndex);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, TexCoordsOf, addOns);
            }
            // Must stay at this position in the sequence, since the CRC depends on the order of
            // Add calls.
            crc.Add(InnerTexCoordIndices);
            List<IfcId> thisAddOnsList = null;
            addOns?.TryGetValue(IfcId, out thisAddOnsList);
            crc.Add(Database.DeepHashExpressSet(thisAddOnsList, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            // The sealed type makes the ClassId test unnecessary here.
            if (!(item is IfcTextureCoordinateIndicesWithVoids entity)) return false;
            if (!TexCoordIndex.ContentEquals(entity.TexCoordIndex)) return false;
            if (!callAsAddOn && !Database.DeepEquals(TexCoordsOf, thisAddOns, entity.Database, entity.TexCoordsOf, itemAddOns)) return false;
            // Inner boundaries are compared element by element through ContentEquals.
            if (!InnerTexCoordIndices.ContentEquals(entity.InnerTexCoordIndices)) return false;
            List<IfcId> thisAddOnsList = null;
            thisAddOns?.TryGetValue(IfcId, out thisAddOnsList);
            List<IfcId> entityAddOnsList = null;
            itemAddOns?.TryGetValue(entity.IfcId, out entityAddOnsList);
            return Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, entity.Database, entityAddOnsList, itemAddOns, true);
        }

        #endregion Implementation of IfcBase
    }

    /// Definition
    /// 
    /// The association of vertices in the coordinate list and their corresponding texture coordinates, defined in IfcTextureVertex .
    public sealed class IfcTextureMap : IfcTextureCoordinate
    {
        /// <summary>
        /// Vertices is a list of entity ids and MappedTo a single entity id; the maps list is held
        /// by the base class and read back as Maps.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Vertices = default;
        public readonly Entry<IfcId> MappedTo = default;

        /// <summary>
        /// Identifies this entity type to the database.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcTextureMap;

        /// <summary>
        /// Computes the three-attribute hash, then registers the object after the private
        /// constructor has set all fields.
        /// </summary>
        public IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1,
            Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3) 
            : this(database, id, maps_1, vertices_2, mappedTo_3, ComputeContentHash(maps_1, vertices_2, mappedTo_3)) { AddToDatabase(); }

        /// <summary>
        /// maps_1 goes to the base constructor together with this class's hash.
        /// </summary>
        private IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1,
            Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3, uint contentHash) : base(database, id, maps_1, contentHash)
        {
            this.Vertices = vertices_2;
            this.MappedTo = mappedTo_3;
        }

        /// <summary>Creates IfcTextureMap and adds it to the database</summary>
        public static IfcTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> maps_1,
            Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3)
        {
            // Spawn reuses the lowest-id match or creates the next id above the maximum.
            var hashCode = ComputeContentHash(maps_1, vertices_2, mappedTo_3);
            var similar = db.ExistingIfcId(new IfcTextureMap(null, IfcId.Null, maps_1, vertices_2, mappedTo_3, hashCode));
            if (similar != null)
            {
                return (IfcTextureMap)db.GetObject(new IfcId(similar.Select(x => x.Id).Min()));
            }
            // The private constructor does not register, so AddToDatabase follows.
            var result = new IfcTextureMap(db, new IfcId(db.MaxIfcId() + 1), maps_1, vertices_2, mappedTo_3, hashCode);
            result.AddToDatabase();
            return result;
        }

        ///<summary>Set 'value' to the IfcTextureMap arguments if the Ifc Data does parse to (reference to) an instance of IfcTextureMap</summary>
        public static (bool ok, IfcBase item) TryTextureMapFromIfcString(IfcDatabase database, IfcId id, 
            QGuid guid, List<string> data)
        {
            var ok = true;
            // Each of the three positional attributes defaults to "$" when absent.
            var index = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<ReadOnlyCollection<IfcId>> maps))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + index);
                // A failed list parse becomes a Null entry with an empty id collection.
                maps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            index = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<ReadOnlyCollection<IfcId>> vertices))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + index);
                vertices = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            index = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(index, out Entry<IfcId> mappedTo))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcTextureMap " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + index);
                // A failed reference parse becomes a Null entry holding IfcId.Null.
                mappedTo = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered even when ok is false.
            return (ok, new IfcTextureMap(database, id, maps, vertices, mappedTo));
        }

        /// <summary>
        /// The attributes are written in parse order: maps, vertices, mapped-to.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCTEXTUREMAP(" + ImportIO.ToIfcString(Maps) + "," + ImportIO.ToIfcString(Vertices) + "," + ImportIO.ToIfcString(MappedTo) + ");";

        /// <summary>
        /// Yields the base class's ids first, then each non-null vertex id in list order, then
        /// MappedTo; duplicates are not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (Vertices.Data == DataEntry.Value && Vertices.Value != null)
            {
                foreach (var id in Vertices.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
            if (MappedTo.Data == DataEntry.Value)
            {
                var v = MappedTo.Value;
                if (!v.IsNull)
                {
                    yield return MappedTo.Value;
                }
            }
        }
        
        /// <summary>
        /// Unlike the index classes, all three attributes here are references, so each is remapped
        /// through the map before the copy registers itself in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var this_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var maps = ImportExtensions.IfcIdCopy(this.Maps, map);
            var vertices = ImportExtensions.IfcIdCopy(this.Vertices, map);
            var mappedTo = ImportExtensions.IfcIdCopy(this.MappedTo, map);
            new IfcTextureMap(other, this_, maps, vertices, mappedTo);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        /// <summary>
        /// Ids are compared as ids; the referenced content is not examined, unlike DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item) => 
            item != null && 
            item is IfcTextureMap entity &&
            this.Maps.ContentEquals(entity.Maps) && 
            this.Vertices.ContentEquals(entity.Vertices) &&
            this.MappedTo == entity.MappedTo;

        /// <summary>
        /// The CRC is fed in attribute order, so the order of the Add calls fixes the hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<ReadOnlyCollection<IfcId>> vertices_2, Entry<IfcId> mappedTo_3)
        {
            var crc = new Crc32();
            crc.Add(maps_1);
            crc.Add(vertices_2);
            crc.Add(mappedTo_3);
            return crc.Inverse;
        }
        
        #region Implementation of IfcBase

        /// <summary>If this object has inverted (or derived) attributes, return the 'AddOns' on which this object depends</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            {
                // MappedTo is the owner; when it is unset or null, the map is an add-on to
                // nothing.
                if (MappedTo.Data == DataEntry.Value && !MappedTo.Value.IsNull)
                {
                    IEnumerable<IfcId> result = new []{MappedTo.Value};
                    return result;
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Maps and Vertices are always hashed by the deep content of the entities they name; only
        /// the owner reference MappedTo is skipped in add-on mode.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Maps, addOns);
            crc.AddDeepHash(Database, Vertices, addOns);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, MappedTo, addOns);
            }
            List<IfcId> thisAddOnsList = null;
            addOns?.TryGetValue(IfcId, out thisAddOnsList);
            crc.Add(Database.DeepHashExpressSet(thisAddOnsList, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            if (!(item is IfcTextureMap entity)) return false;
            // The id lists are compared by the referenced content across both databases, not by id
            // value.
            if (!Database.DeepEquals(Maps, thisAddOns, entity.Database, entity.Maps, itemAddOns)) return false;
            if (!Database.DeepEquals(Vertices, thisAddOns, entity.Database, entity.Vertices, itemAddOns)) return false;
            // The owner comparison is skipped in add-on mode, matching DeepHash.
            if (!callAsAddOn && !Database.DeepEquals(MappedTo, thisAddOns, entity.Database, entity.MappedTo, itemAddOns)) return false;
            List<IfcId> thisAddOnsList = null;
            thisAddOns?.TryGetValue(IfcId, out thisAddOnsList);
            List<IfcId> entityAddOnsList = null;
            itemAddOns?.TryGetValue(entity.IfcId, out entityAddOnsList);
            // The add-ons stored under each side's id are compared as a set.
            return Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, entity.Database, entityAddOnsList, itemAddOns, true);
        }

        #endregion Implementation of IfcBase
    }
}
