/*
 * Represents a composite curve entity that declares no attributes of its own. Its segment id list
 * and self-intersect flag are handed to the base class, and the class ties them into the
 * database's deduplication, import, export and comparison routines. Objects enter a database in
 * one of two ways: the public constructor hashes the content and registers itself, while Spawn
 * first asks the database for an equal object and reuses the one with the smallest id. The import
 * factory parses positional text attributes into entries, and ToString writes them back in the
 * same order. The content hash, SameContent, DeepHash and DeepEquals all cover the same two
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcCompositeCurveOnSurface : IfcCompositeCurve, IIfcCurveOnSurface
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCompositeCurveOnSurface; }
        // constructor with hash
        public IfcCompositeCurveOnSurface(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)
            : this(database, id, segments_1, selfIntersect_2,
                ComputeContentHash(segments_1, selfIntersect_2))
        { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register itself. This lets Spawn build a probe
        /// with a null database and IfcId.Null for the search, and register the real object only
        /// after the search finds nothing.
        /// </summary>
        protected IfcCompositeCurveOnSurface(
            IfcDatabase database,
            IfcId id,
            Entry<ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2,
            uint contentHash)
            : base(database, id, segments_1, selfIntersect_2, contentHash)
        { }
        #region Spawn

        /// <summary>
        /// Returns an existing object with equal content if the database holds one; otherwise it
        /// creates and registers a new one.
        /// </summary>
        public static IfcCompositeCurveOnSurface Spawn(
            IfcDatabase db,
            Entry<ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)
        {
            // The hash is computed once and given to both the probe and the new object, so neither
            // recomputes it.
            uint hash = ComputeContentHash(
                segments_1,
                selfIntersect_2);
            // search
            var found = db.ExistingIfcId(
                new IfcCompositeCurveOnSurface(
                    null, IfcId.Null,
                    segments_1,
                    selfIntersect_2,
                    hash));
            // When several stored objects match, the smallest id wins, so repeated calls resolve
            // to the same object; for example, matches with ids 7 and 12 return object 7.
            if (found != null)
            {
                return (IfcCompositeCurveOnSurface)db.GetObject(
                    new IfcId(found.Select(x => x.Id).Min()));
            }
            // construct
            var n = new IfcCompositeCurveOnSurface(
                db, new IfcId(db.MaxIfcId() + 1),
                segments_1,
                selfIntersect_2,
                hash);
            // The new id is one past the database's current maximum, for example 42 when the
            // maximum is 41. Registration happens here because the hash-taking constructor does
            // not do it.
            n.AddToDatabase();
            return n;
        }

        // factory method
        public static (bool success, IfcBase item) TryCompositeCurveOnSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        { bool success = true; string s = (0 < data.Count ? data[0] : "$");
            // Attributes are read by position: data[0] is the segment list and data[1] the
            // self-intersect flag. An index past the end of data is read as "$".
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> segments_1))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveOnSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On a parse failure the error is reported and a Null entry holding
                // ImportIO.EmptyIfcIdCollection is substituted, so later code sees an empty
                // collection rather than a null one.
                segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> selfIntersect_2))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveOnSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
                selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            // The registering constructor is used, so the object is added under id even when
            // success is false; success only tells the caller whether any attribute was replaced.
            return (success, new IfcCompositeCurveOnSurface(database, id, segments_1, selfIntersect_2)); }
        #endregion

        #region ToString
        public override string ToString()
        {
            // Writes the attributes in the same order the factory reads them: segments first, then
            // the self-intersect flag.
            return ImportIO.ToIfcString(IfcId) + "= IFCCOMPOSITECURVEONSURFACE("
            + ImportIO.ToIfcString(Segments)
            + ","
            + ImportIO.ToIfcString(SelfIntersect)
            + ");";
        }
        #endregion

        #region Base

        /// <summary>
        /// IfcId's this entity references
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references beyond those the base class reports.
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            yield break;
        }

        /// <summary>
        /// make a copy of this entity in another database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and its segment ids are translated through map, so the copy
            // points at the copies in other. SelfIntersect holds no ids and is passed unchanged.
            // The new object is not kept here because the public constructor registers it in
            // other.
            var this_ = SharedExtensions.IfcIdCopy(IfcId, map);
            var segments_1 = ImportExtensions.IfcIdCopy(Segments, map);
            new IfcCompositeCurveOnSurface(
                other,
                this_,
                segments_1,
                SelfIntersect);
        }
        #endregion

        #region ISameContent

        /// <summary>
        /// true if the data is the same, independent of the id
        /// </summary>
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcCompositeCurveOnSurface;
            if (a == null) return false;
            // The as-cast also accepts derived types, so this check stops an instance of a derived
            // class that reports a different ClassId from comparing equal.
            if (IfcClassId.IfcCompositeCurveOnSurface != a.ClassId()) return false;
            if (!ImportExtensions.ContentEquals(Segments, a.Segments)) return false;
            if (SelfIntersect != a.SelfIntersect) return false;
            return true;
        }

        /// <summary>
        /// return a hash for the data
        /// </summary>
        private static uint ComputeContentHash(
            Entry<ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)
        {
            // Covers the same attributes that SameContent compares. If an attribute is added to
            // one, it must be added to the other so the hash and the equality test stay in step.
            var hash = new Crc32();
            ImportExtensions.Add(hash, segments_1);
            ImportIO.Add(hash, selfIntersect_2);
            return hash.Inverse;
        }
        #endregion

        #region Deep

        /// <summary>
        /// IfcId's this entity already is an add-on to
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity is an add-on to no other id, so DeepHash and DeepEquals only consider
            // add-ons attached to it.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// a hash for this item computed increclusive all that this item may reference
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike the content hash, the segments contribute deep hashes of the objects they
            // reference, resolved through Database, rather than their raw ids.
            var builder = new Crc32();
            ImportDeepComparison.AddDeepHash(builder, Database, Segments, addOns);
            ImportIO.Add(builder, SelfIntersect);
            
            // compute hash of add-ons
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            // Add-ons registered for this id are folded in last. When there is no add-on
            // dictionary, or it has no entry for this id, null is passed as the list.
            builder.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return builder.Inverse;
        }

        /// <summary>
        /// true if the object this and all objects they reference are equal to the objects in item
        /// (independent of their ids)
        /// </summary>
        /// <remarks>
        /// add_ons: describes for each item, which items are add-ons to it
        /// if the items are equal, its objects can be equal
        /// </remarks>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var a = item as IfcCompositeCurveOnSurface;
            if (a == null) return false;
            if (IfcClassId.IfcCompositeCurveOnSurface != a.ClassId()) return false;
            // Segments are compared through the objects they reference, each side resolved in its
            // own database, so the two lists need not hold matching ids.
            if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, a.Database, a.Segments, itemAddOns)) return false;
            if (SelfIntersect != a.SelfIntersect) return false;

            // compare add-ons
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            // Each side's add-on list is looked up by that side's own id, since the two objects
            // can carry different ids in different databases.
            var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> p)
                ? p : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns,
                a.Database, itemAddOn, itemAddOns, true);
        }
        #endregion
    }
}
