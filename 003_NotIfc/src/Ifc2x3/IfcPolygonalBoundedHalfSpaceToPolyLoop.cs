/*
 * Defines three geometry entities backed by an IfcDatabase: a half-space bounded by a polygon, a
 * polyline and a poly loop. Each one keeps its attributes as Entry values and computes a CRC32
 * hash over those attributes, leaving out its own id. Spawn uses that hash to build an
 * unregistered probe object and asks the database for an equivalent entity before it allocates a
 * new id. The parse method turns a list of attribute strings into an entity, logs each attribute
 * that fails and puts a Null entry in its place. The remaining members print the entity, list the
 * ids it references, copy it into another database through an id map, and compare it by content or
 * deeply through referenced entities and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// A half-space solid that adds a placement reference and a boundary reference. BaseSurface and
    /// AgreementFlag are passed to the base constructor and read back from the base class.
    /// </summary>
    public sealed class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid
    {
        /// <summary>
        /// Each reference counts as set only when Data is DataEntry.Value and the id is not null.
        /// ReferencedIfcIds applies exactly this test.
        /// </summary>
        public readonly Entry<IfcId> Position;
        public readonly Entry<IfcId> PolygonalBoundary;

        public override IfcClassId ClassId() { return IfcClassId.IfcPolygonalBoundedHalfSpace; }

        /// <summary>
        /// Constructor for IfcPolygonalBoundedHalfSpace
        /// </summary>        
        public IfcPolygonalBoundedHalfSpace(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4) :
            this(database, id, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4, ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4))
        {
            // The public constructor adds the object to the database it is given. Parsing and
            // AddCopyTo both rely on this. The private constructor does not add the object, which
            // lets Spawn build a probe with a null database without touching any store.
            AddToDatabase();
        }
        /// <summary>
        /// Private content constructor for IfcPolygonalBoundedHalfSpace
        /// Used for temporary IfcBase which is compared against existing IfcBase to find if a new will be a duplicate.
        /// </summary>
        private IfcPolygonalBoundedHalfSpace(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4, uint contentHash) :
            base(database, id, baseSurface_1, agreementFlag_2, contentHash)
        {
            Position = position_3;
            PolygonalBoundary = polygonalBoundary_4;
        }

        /// <summary>
        /// Spawn method for IfcPolygonalBoundedHalfSpace that reuse an equivalent existing IfcPolygonalBoundedHalfSpace
        /// </summary>
        public static NotIfc.Ifc2x3.IfcPolygonalBoundedHalfSpace Spawn(IfcDatabase db, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4)
        {
            uint contentHash = ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4);
            // The probe has no database and IfcId.Null, so only its content and hash matter for
            // the lookup. When several entities match, the smallest id wins. For example, matches
            // with ids 12 and 7 return entity 7, so repeated calls resolve to the same entity
            // while the matches are unchanged.
            var existing = db.ExistingIfcId(new IfcPolygonalBoundedHalfSpace(null, NotIfc.IfcId.Null, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4, contentHash));
            if (existing != null) return (IfcPolygonalBoundedHalfSpace)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new id is one past the current maximum, so a maximum of 41 gives 42. The hash
            // computed above is reused so that it is not computed twice.
            var fresh = new IfcPolygonalBoundedHalfSpace(db, new IfcId(db.MaxIfcId() + 1), 
                baseSurface_1, 
                agreementFlag_2, 
                position_3, 
                polygonalBoundary_4, contentHash);
            // Needed because the private constructor does not add the object to the database.
            // Without this call the returned object would not be stored.
            fresh.AddToDatabase();
            return fresh;
        }

        /// <summary>
        /// TryFromIfcString method for IfcPolygonalBoundedHalfSpace creating a new IfcPolygonalBoundedHalfSpace from an IFC string
        /// </summary>
        public static (bool, IfcBase) TryPolygonalBoundedHalfSpaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // r only ever goes from true to false. Parsing continues after a failure, so every bad
            // attribute gets its own error message and an object is still built.
            var r = true; 
            // data: BaseSurface, AgreementFlag, Position, PolygonalBoundary,
            string datum;
            // A missing trailing item falls back to "$", the STEP marker for an unset value, so a
            // short list does not index past its end.
            datum = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> baseSurface_1;
            // On failure the message names the entity id and the raw text. The attribute becomes a
            // Null entry holding IfcId.Null, which ReferencedIfcIds and ToString treat as unset.
            if (!ImportIO.TryFromIfcString(datum, out baseSurface_1)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId> " + "from " + datum); baseSurface_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            datum = data.Count > 1 ? data[1] : "$";
            Entry<bool> agreementFlag_2;
            if (!ImportIO.TryFromIfcString(datum, out agreementFlag_2)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<bool> " + "from " + datum); agreementFlag_2 = new Entry<bool>(DataEntry.Null, false); }

            datum = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> position_3;
            if (!ImportIO.TryFromIfcString(datum, out position_3)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId> " + "from " + datum); position_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            datum = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> polygonalBoundary_4;
            if (!ImportIO.TryFromIfcString(datum, out polygonalBoundary_4)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId> " + "from " + datum); polygonalBoundary_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            // The public constructor adds the object to the database even when r is false. The
            // caller gets the flag together with the object and decides what to do with it.
            return (r, new IfcPolygonalBoundedHalfSpace(database, id, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4));
        }

        /// <summary>
        /// Attributes are written in the same order the parser reads them: BaseSurface,
        /// AgreementFlag, Position, PolygonalBoundary.
        /// </summary>
        public override string ToString() => 
            ImportIO.ToIfcString(this.IfcId) + "= IFCPOLYGONALBOUNDEDHALFSPACE(" +
            ImportIO.ToIfcString(BaseSurface) +
            "," + ImportIO.ToIfcString(AgreementFlag) +
            "," + ImportIO.ToIfcString(Position) +
            "," + ImportIO.ToIfcString(PolygonalBoundary) +
            ");";

        /// <summary>
        /// Get references to IfcBase objects referenced by 'this' IfcPolygonalBoundedHalfSpace
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then Position and PolygonalBoundary. The iterator is
            // lazy, so Entry values are read only when the caller enumerates.
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull) yield return Position.Value;
            if (PolygonalBoundary.Data == DataEntry.Value && !PolygonalBoundary.Value.IsNull) yield return PolygonalBoundary.Value;
        }

        /// <summary>
        /// AddCopyTo method for IfcPolygonalBoundedHalfSpace
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The map translates ids from this database into the target database. AgreementFlag is
            // passed through unchanged because it is a plain bool, not a reference. The new object
            // adds itself to the target through the public constructor, so discarding the result
            // is enough.
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var baseSurface_1 = ImportExtensions.IfcIdCopy(BaseSurface, map);
            var position_3 = ImportExtensions.IfcIdCopy(Position, map);
            var polygonalBoundary_4 = ImportExtensions.IfcIdCopy(PolygonalBoundary, map);
            new IfcPolygonalBoundedHalfSpace(other, id, baseSurface_1, AgreementFlag, position_3, polygonalBoundary_4);
        }

        /// <summary>
        /// This type has no data beyond its content, so data equality and content equality are the
        /// same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// SameContent method for IfcPolygonalBoundedHalfSpace, returns true if the two object have the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // The id is never compared. Two entities with different ids and equal attributes count
            // as the same content, which matches the content hash leaving out the id.
            if (item == null) return false;
            if (!(item is IfcPolygonalBoundedHalfSpace x)) return false;
            return
                this.BaseSurface == x.BaseSurface &&
                this.AgreementFlag == x.AgreementFlag &&
                this.Position == x.Position &&
                this.PolygonalBoundary == x.PolygonalBoundary && true;
        }

        /// <summary>
        /// Compute hash of all the data except the Id of the object.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4)
        {
            // Attributes go into the CRC in declaration order. The result is stored through the
            // base constructor as the content hash, so equal attribute values give equal hashes
            // whatever the id is.
            var crc = new Crc32();
            ImportIO.Add(crc, baseSurface_1);
            ImportIO.Add(crc, agreementFlag_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, polygonalBoundary_4);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// This hash differs from the content hash: references are hashed through the entities they
        /// point to, and the bool is hashed directly. The add-on list stored under this id is
        /// folded in last; it is null when the dictionary is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, BaseSurface, addOns);
            ImportIO.Add(crc, AgreementFlag);
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns); 
            ImportDeepComparison.AddDeepHash(crc, Database, PolygonalBoundary, addOns); 
            List<IfcId> expressIds = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnList)) ? addOnList : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash step by step and returns at the first mismatch. The two objects may sit
        /// in different databases with different ids, which is why each side passes its own
        /// database and its own add-on dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPolygonalBoundedHalfSpace x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseSurface, thisAddOns, x.Database, x.BaseSurface, itemAddOns)) return false;
            if (AgreementFlag != x.AgreementFlag) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, x.Database, x.Position, itemAddOns)) return false; 
            if (!ImportDeepComparison.DeepEquals(Database, PolygonalBoundary, thisAddOns, x.Database, x.PolygonalBoundary, itemAddOns)) return false;
            // Each side's add-on list is looked up under that side's own id, because the ids of
            // equivalent entities can differ between databases.
            List<IfcId> thisExpressIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemExpressIds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemList)) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisExpressIds, thisAddOns, x.Database, itemExpressIds, itemAddOns, true);
        }
    }


    /// <summary>
    /// A bounded curve described by a single ordered list of point references. Its construction,
    /// Spawn and comparison follow the same pattern as the half-space above.
    /// </summary>
    public sealed class IfcPolyline : IfcBoundedCurve
    {
        /// <summary>
        /// The list is read-only. Parse failures store it as a Null entry holding an empty
        /// collection rather than a null collection.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Points;

        public override IfcClassId ClassId() { return IfcClassId.IfcPolyline; }

        /// <summary>
        /// Constructor for IfcPolyline
        /// </summary>        
        public IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1) :
            this(database, id, points_1, ComputeContentHash(points_1))
        {
            // Adds the object to the database on construction; the private constructor below does
            // not, which is what Spawn's probe needs.
            AddToDatabase();
        }
        /// <summary>
        /// Private content constructor for IfcPolyline
        /// Used for temporary IfcBase which is compared against existing IfcBase to find if a new will be a duplicate.
        /// </summary>
        private IfcPolyline(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> points_1, uint contentHash) :
            base(database, id, contentHash)
        {
            Points = points_1;
        }

        /// <summary>
        /// Spawn method for IfcPolyline that reuse an equivalent existing IfcPolyline
        /// </summary>
        public static NotIfc.Ifc2x3.IfcPolyline Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> points_1)
        {
            uint crc = ComputeContentHash(points_1);
            var existing = db.ExistingIfcId(new IfcPolyline(null, NotIfc.IfcId.Null, points_1, crc));
            // The smallest matching id is returned, so equivalent polylines resolve to one entity.
            // Otherwise a new entity gets maximum id plus one.
            if (existing != null) return (IfcPolyline)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var fresh = new IfcPolyline(db, new IfcId(db.MaxIfcId() + 1), 
                points_1, crc);
            fresh.AddToDatabase();
            return fresh;
        }

        /// <summary>
        /// TryFromIfcString method for IfcPolyline creating a new IfcPolyline from an IFC string
        /// </summary>
        public static (bool, IfcBase) TryPolylineFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var r = true; 
            // data: Points,
            string datum;
            datum = data.Count > 0 ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> points_1;
            // The fallback collection is empty, so enumerating the points after a parse failure
            // yields nothing instead of throwing.
            if (!ImportIO.TryFromIfcString(datum, out points_1)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolyline " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>> " + "from " + datum); points_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (r, new IfcPolyline(database, id, points_1));
        }

        public override string ToString() => 
            ImportIO.ToIfcString(this.IfcId) + "= IFCPOLYLINE(" +
            ImportIO.ToIfcString(Points) +
            ");";

        /// <summary>
        /// Get references to IfcBase objects referenced by 'this' IfcPolyline
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Both the Data flag and a null collection are checked. Null ids inside the list are
            // skipped. Order is kept and a repeated point id is yielded once for each time it
            // appears.
            if (Points.Data == DataEntry.Value && Points.Value != null)
            {
                foreach (var id in Points.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// AddCopyTo method for IfcPolyline
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Every id in the list is translated through the map, so the copy references the
            // target database's points.
            var points_1 = ImportExtensions.IfcIdCopy(Points, map);
            new IfcPolyline(other, id, points_1);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// SameContent method for IfcPolyline, returns true if the two object have the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPolyline x)) return false;
            // The point list is compared through ImportExtensions.ContentEquals, not with ==, and
            // the id is not part of the test.
            return
                ImportExtensions.ContentEquals(this.Points, x.Points) && true;
        }

        /// <summary>
        /// Compute hash of all the data except the Id of the object.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> points_1)
        {
            var crc = new Crc32();
            // Uses the collection overload in ImportExtensions instead of ImportIO.Add, because
            // the single attribute is a list.
            ImportExtensions.Add(crc, points_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Each point is hashed through its referenced entity, so polylines with the same
            // geometry in two databases can hash alike even when their ids differ.
            ImportDeepComparison.AddDeepHash(crc, Database, Points, addOns); 
            List<IfcId> expressIds = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnList)) ? addOnList : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPolyline x)) return false;
            // The point lists are compared deeply across the two databases before the add-on sets
            // are compared.
            if (!ImportDeepComparison.DeepEquals(Database, Points, thisAddOns, x.Database, x.Points, itemAddOns)) return false;
            List<IfcId> thisExpressIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemExpressIds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemList)) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisExpressIds, thisAddOns, x.Database, itemExpressIds, itemAddOns, true);
        }
    }


    /// <summary>
    /// A loop given by an ordered list of vertex references under Polygon. It follows the same
    /// construction, Spawn, parsing and comparison pattern as the polyline.
    /// </summary>
    public sealed class IfcPolyLoop : IfcLoop
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> Polygon;

        public override IfcClassId ClassId() { return IfcClassId.IfcPolyLoop; }

        /// <summary>
        /// Constructor for IfcPolyLoop
        /// </summary>        
        public IfcPolyLoop(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> polygon_1) :
            this(database, id, polygon_1, ComputeContentHash(polygon_1))
        {
            // Adds the loop to the database; only the private constructor skips this.
            AddToDatabase();
        }
        /// <summary>
        /// Private content constructor for IfcPolyLoop
        /// Used for temporary IfcBase which is compared against existing IfcBase to find if a new will be a duplicate.
        /// </summary>
        private IfcPolyLoop(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> polygon_1, uint contentHash) :
            base(database, id, contentHash)
        {
            Polygon = polygon_1;
        }

        /// <summary>
        /// Spawn method for IfcPolyLoop that reuse an equivalent existing IfcPolyLoop
        /// </summary>
        public static NotIfc.Ifc2x3.IfcPolyLoop Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> polygon_1)
        {
            uint crc = ComputeContentHash(polygon_1);
            var existing = db.ExistingIfcId(new IfcPolyLoop(null, NotIfc.IfcId.Null, polygon_1, crc));
            // Reuses the lowest-id equivalent loop when one exists; otherwise allocates maximum id
            // plus one and adds the new loop to the database explicitly.
            if (existing != null) return (IfcPolyLoop)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var fresh = new IfcPolyLoop(db, new IfcId(db.MaxIfcId() + 1), 
                polygon_1, crc);
            fresh.AddToDatabase();
            return fresh;
        }

        /// <summary>
        /// TryFromIfcString method for IfcPolyLoop creating a new IfcPolyLoop from an IFC string
        /// </summary>
        public static (bool, IfcBase) TryPolyLoopFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var r = true; 
            // data: Polygon,
            string datum;
            datum = data.Count > 0 ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> polygon_1;
            // A failed parse gives a Null entry holding an empty collection, so later enumeration
            // of Polygon is empty instead of throwing.
            if (!ImportIO.TryFromIfcString(datum, out polygon_1)) { r = false; Messages.Handle(Messages.Type.Error, "IfcPolyLoop " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>> " + "from " + datum); polygon_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (r, new IfcPolyLoop(database, id, polygon_1));
        }

        public override string ToString() => 
            ImportIO.ToIfcString(this.IfcId) + "= IFCPOLYLOOP(" +
            ImportIO.ToIfcString(Polygon) +
            ");";

        /// <summary>
        /// Get references to IfcBase objects referenced by 'this' IfcPolyLoop
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields the non-null vertex ids in list order, with repeats kept. An unset or null
            // list yields nothing.
            if (Polygon.Data == DataEntry.Value && Polygon.Value != null)
            {
                foreach (var id in Polygon.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// AddCopyTo method for IfcPolyLoop
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Each vertex id is translated through the map before the copy is built in the target
            // database.
            var polygon_1 = ImportExtensions.IfcIdCopy(Polygon, map);
            new IfcPolyLoop(other, id, polygon_1);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// SameContent method for IfcPolyLoop, returns true if the two object have the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPolyLoop x)) return false;
            return
                ImportExtensions.ContentEquals(this.Polygon, x.Polygon) && true;
        }

        /// <summary>
        /// Compute hash of all the data except the Id of the object.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> polygon_1)
        {
            var crc = new Crc32();
            // The hash covers only the vertex list. Two loops with the same vertex list therefore
            // share a content hash whatever their ids are.
            ImportExtensions.Add(crc, polygon_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Vertices are hashed through the entities they reference, and the add-on list stored
            // under this id is added next.
            ImportDeepComparison.AddDeepHash(crc, Database, Polygon, addOns); 
            List<IfcId> expressIds = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnList)) ? addOnList : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPolyLoop x)) return false;
            // The comparison returns false at the first vertex-list mismatch, before looking at
            // either side's add-on set.
            if (!ImportDeepComparison.DeepEquals(Database, Polygon, thisAddOns, x.Database, x.Polygon, itemAddOns)) return false;
            List<IfcId> thisExpressIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemExpressIds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemList)) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisExpressIds, thisAddOns, x.Database, itemExpressIds, itemAddOns, true);
        }
    }
}
