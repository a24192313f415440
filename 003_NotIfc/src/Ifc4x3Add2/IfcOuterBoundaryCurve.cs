/*
 * Models an outer boundary curve whose attributes, a segment id list and a LOGICAL
 * self-intersection value, are stored in the base class. This class supplies construction,
 * parsing, text output, copying, hashing and comparison. Spawn deduplicates by content: it probes
 * the database with an unregistered instance, then either returns the lowest matching id or
 * registers a new entity. The CRC content hash over both attributes is computed before the base
 * constructor runs, and SameContent, DeepHash and DeepEquals cover the same two attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcOuterBoundaryCurve : IfcBoundaryCurve
    {
 
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOuterBoundaryCurve;
        }
 
        /// <summary>
        /// Registers the entity once it is built, so objects created by the parser and by AddCopyTo
        /// end up in the database.
        /// </summary>
        public IfcOuterBoundaryCurve(IfcDatabase database,
                                     IfcId id,
                                     Entry<ReadOnlyCollection<IfcId>> segments_1,
                                     Entry<LOGICAL> selfIntersect_2)
            : this(database, id, segments_1, selfIntersect_2, 
                   ComputeContentHash(segments_1, selfIntersect_2))
        {
            AddToDatabase();
        }
 
        /// <summary>
        /// Adds no fields of its own. It exists so Spawn can build instances that are registered
        /// only when Spawn decides.
        /// </summary>
        private IfcOuterBoundaryCurve(IfcDatabase database,
                                      IfcId id,
                                      Entry<ReadOnlyCollection<IfcId>> segments_1,
                                      Entry<LOGICAL> selfIntersect_2,
                                      uint contentHash)
            : base(database, id, segments_1, selfIntersect_2, contentHash)
        {
 
        }
 
        public static IfcOuterBoundaryCurve Spawn(IfcDatabase db,
                                                  Entry<ReadOnlyCollection<IfcId>> segments_1,
                                                  Entry<LOGICAL> selfIntersect_2)
        {
            var newContentHash = ComputeContentHash(segments_1, selfIntersect_2);
            // The probe has no database and a null id; only its attributes and precomputed hash
            // are used for the lookup.
            var existings = db.ExistingIfcId(new IfcOuterBoundaryCurve(null, IfcId.Null,
                                                                       segments_1, selfIntersect_2, 
                                                                       newContentHash));
            if (existings != null)
                return (IfcOuterBoundaryCurve)db.GetObject(new IfcId(existings.Select(x => x.Id).Min()));
 
            // A new id is the current maximum plus one, and the explicit AddToDatabase below
            // registers it.
            var res = new IfcOuterBoundaryCurve(db, new IfcId(db.MaxIfcId() + 1),
                                                segments_1, selfIntersect_2, 
                                                newContentHash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Parses the two positional attributes; the guid argument is not used, and a missing
        /// position reads as "$". A failure is logged and leaves a null entry, while the curve is
        /// still created and registered, with false as the first tuple item.
        /// </summary>
        public static (bool, IfcBase) TryOuterBoundaryCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid __, List<string> data)
        {
            var s = "";
            var resOk = true;

            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> segments_1))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOuterBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A failed segment list becomes an empty collection marked null, not a null
                // reference, so later code can enumerate it.
                segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> selfIntersect_2))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOuterBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
                // LOGICAL.NULL under a null entry stands for an unparsed self-intersection value.
                selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            return (resOk, new IfcOuterBoundaryCurve(database, id, segments_1, selfIntersect_2));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
                   "= IFCOUTERBOUNDARYCURVE(" +
                   ImportIO.ToIfcString(Segments) + "," +
                   ImportIO.ToIfcString(SelfIntersect) +
                   ");"
                ;
        }

        /// <summary>
        /// Reports no references beyond those of the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id__ = IfcId.IfcIdCopy(map);
            // Segment ids and the own id are remapped through map; the LOGICAL value is copied
            // unchanged.
            var segments_1__ = Segments.IfcIdCopy(map);
            new IfcOuterBoundaryCurve(other, id__, segments_1__, SelfIntersect);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Segments are compared with ImportExtensions.ContentEquals rather than the != operator
        /// used for SelfIntersect; both attributes must match.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcOuterBoundaryCurve it)) return false;
            if (!ImportExtensions.ContentEquals(Segments, it.Segments)) return false;
            if (SelfIntersect != it.SelfIntersect) return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1,
                                               Entry<LOGICAL> selfIntersect_2
        )
        {
            var crc = new Obtevia.Crc32();
            // The list is hashed through ImportExtensions and the LOGICAL value through ImportIO.
            // Changing the call order changes the hash.
            ImportExtensions.Add(crc, segments_1);
            ImportIO.Add(crc, selfIntersect_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
           return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            // Segments go through AddDeepHash with the add-on map, and SelfIntersect is added
            // directly. The add-ons recorded for this curve's id are folded in last, or null when
            // the map or key is absent.
            ImportDeepComparison.AddDeepHash(crc, Database, Segments, addOns);
            ImportIO.Add(crc, SelfIntersect);
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash attribute by attribute, then compares the add-on sets each side has
        /// recorded for its own id, returning false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcOuterBoundaryCurve __it)) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, __it.Database, __it.Segments, itemAddOns))) return false;
            if (!(SelfIntersect == __it.SelfIntersect)) return false;
            var __thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            var __itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(__it.IfcId, out List<IfcId> k)) ? k : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database,
                                                             __thisAddOns, thisAddOns,
                                                             __it.Database,
                                                             __itemAddOns, itemAddOns,
                                                             true);
        }
    }
}
