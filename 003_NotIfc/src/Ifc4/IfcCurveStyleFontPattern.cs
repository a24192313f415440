/*
 * Stores a pair of segment lengths as an immutable object in an IfcDatabase and removes duplicates
 * by a CRC32 of the two values. Objects are created by parsing a STEP attribute list, through
 * Spawn, or by copying between databases. Because the object references nothing else, a copy needs
 * only its own id remapped. DeepHash and DeepEquals compare the two numbers directly and then the
 * object's add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCurveStyleFontPattern : IfcPresentationItem
    {
        /// <summary>
        /// Both lengths are plain values: they are never remapped and contribute no referenced ids.
        /// </summary>
        public readonly Entry<double> VisibleSegmentLength;
        public readonly Entry<double> InvisibleSegmentLength;


        public override IfcClassId ClassId() { return IfcClassId.IfcCurveStyleFontPattern;  }

        /// <summary>
        /// Registers the object on construction. The parser and AddCopyTo depend on this and do no
        /// registering of their own.
        /// </summary>
        public IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2)
        : this(database, id, visibleSegmentLength_1, invisibleSegmentLength_2, ComputeContentHash(visibleSegmentLength_1, invisibleSegmentLength_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the values without registering, so it can serve as the probe with a null database
        /// that is passed to ExistingIfcId.
        /// </summary>
        private IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2, uint contentHash )
        : base(database, id, contentHash)
        {
            VisibleSegmentLength = visibleSegmentLength_1;
            InvisibleSegmentLength = invisibleSegmentLength_2;
        }

        /// <summary>
        /// Factory that avoids duplicates: for values equal to an object already in db, it returns
        /// that object instead of adding another.
        /// </summary>
        public static IfcCurveStyleFontPattern Spawn(IfcDatabase db, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2)
        {
            uint cHash = ComputeContentHash(visibleSegmentLength_1, invisibleSegmentLength_2);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCurveStyleFontPattern(null, IfcId.Null, visibleSegmentLength_1, invisibleSegmentLength_2, cHash));

            if (existing != null)
            {
                // With matches at ids 12 and 30, the object at 12 is returned.
                return (IfcCurveStyleFontPattern)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // Takes the next id above MaxIfcId() and then registers explicitly, because the
            // private constructor does not.
            IfcCurveStyleFontPattern retval = new IfcCurveStyleFontPattern(db, new IfcId(db.MaxIfcId() + 1), visibleSegmentLength_1, invisibleSegmentLength_2, cHash);

            retval.AddToDatabase();

            return retval;
        }

        /// <summary>
        /// Parses the two lengths from data. On a failure the error is reported through Messages,
        /// that length becomes a Null entry with value 0.0, and the flag turns false, yet the
        /// object is still registered under id.
        /// </summary>
        public static (bool, IfcBase) TryCurveStyleFontPatternFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;

            bool b = true;

            // Missing attributes are parsed from "$", so with a one-element list the second length
            // is read as unset.
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> VisibleSegmentLength_1))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontPattern " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // The 0.0 is only a placeholder under a Null entry; the Null marker is what
                // records that the value is unset.
                VisibleSegmentLength_1 = new Entry<double>(DataEntry.Null, 0.0);
            }

            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> InvisibleSegmentLength_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontPattern " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                InvisibleSegmentLength_2 = new Entry<double>(DataEntry.Null, 0.0);
            }


            return (b, new IfcCurveStyleFontPattern(database, id, VisibleSegmentLength_1, InvisibleSegmentLength_2));
        }

        
        /// <summary>
        /// The output order matches the order in which the parser reads the attributes.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCCURVESTYLEFONTPATTERN("
                + VisibleSegmentLength.ToIfcString() + ","
                + InvisibleSegmentLength.ToIfcString()
                + ");";
        }


        /// <summary>
        /// No references: both attributes are numbers.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Only the object's own id is translated through map, and the public constructor registers
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            IfcCurveStyleFontPattern retval = new IfcCurveStyleFontPattern(other, id, VisibleSegmentLength, InvisibleSegmentLength);
        }

        /// <summary>
        /// Copies into target at most once; if map already holds this id, nothing happens. There
        /// are no references to spawn first, so the hash comes straight from the stored lengths.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                uint cHash = ComputeContentHash(VisibleSegmentLength, InvisibleSegmentLength);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCurveStyleFontPattern(null, IfcId.Null, VisibleSegmentLength, InvisibleSegmentLength, cHash));

                if (existing != null)
                {
                    // The lowest id among the candidates that pass DeepEquals wins. On a match no
                    // add-ons are spawned.
                    foreach (IfcId existingId in existing.OrderBy(x => x.Id))
                    {
                        IfcCurveStyleFontPattern existingObj = (IfcCurveStyleFontPattern)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, existingObj, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                    }
                }
                }
                // With no match, a new object is created with the next id and registered.
                IfcCurveStyleFontPattern retval = new IfcCurveStyleFontPattern(target, new IfcId(target.MaxIfcId() + 1), VisibleSegmentLength, InvisibleSegmentLength, cHash);
                retval.AddToDatabase();
                map.Add(this.IfcId, retval.IfcId);
            // Each add-on of this object that still resolves in the source database is spawned
            // into target with the new id as its hook.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds!=null)
            {
                var addOns = from id in addOnIds select Database.GetObject(id);
                foreach (IfcBase item in addOns.Where(x => x!=null))
                {
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, retval.IfcId);
                }
            }
        }
        }

        /// <summary>
        /// Objects of this type take no action when copied as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares both lengths with Entry equality and ignores add-ons; a null argument or
        /// another type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcCurveStyleFontPattern other = item as IfcCurveStyleFontPattern;
                if(other != null)
                    return
                        this.VisibleSegmentLength == other.VisibleSegmentLength
                        && this.InvisibleSegmentLength == other.InvisibleSegmentLength
                        ;
            }
            return false;
        }



        
        /// <summary>
        /// CRC32 over the visible length and then the invisible length, so swapping the values
        /// gives a different hash. Every path calls this one function, which keeps the order
        /// consistent for duplicate lookups.
        /// </summary>
        private static uint ComputeContentHash(
                                                Entry<double> visibleSegmentLength_1
                                                ,Entry<double> invisibleSegmentLength_2
                                            )
        {
            Crc32 calc = new Crc32();
            calc.Add(visibleSegmentLength_1);
            calc.Add(invisibleSegmentLength_2);
            return calc.Inverse;
        }



        /// <summary>
        /// Never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// With no references, only the two values and the hash of the add-on set are folded in. A
        /// null dictionary or a missing entry hashes as no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 retval = new Crc32();
            
            retval.Add(VisibleSegmentLength);
            retval.Add(InvisibleSegmentLength);
            
            
            List<IfcId> itemAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnIds) ?
                addOnIds
                : null;
            retval.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            
            return retval.Inverse;
        }

        /// <summary>
        /// Unlike SameContent, this also requires matching add-on sets. Each set is looked up in
        /// its own dictionary under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcCurveStyleFontPattern other))
                return false;

            if (VisibleSegmentLength != other.VisibleSegmentLength)
                return false;
            if (InvisibleSegmentLength != other.InvisibleSegmentLength)
                return false;
            
            List<IfcId> thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnIds1) ?
                addOnIds1
                : null;
            List<IfcId> targetItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnIds2) ?
                addOnIds2
                : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, other.Database, targetItemAddOns, itemAddOns, true);
        }
    }
}
