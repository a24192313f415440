/*
 * Represents one segment of a composite curve: a transition code held by the base class, a
 * same-sense flag, and a parent curve referenced by id. Spawn deduplicates by content hash against
 * the database before allocating a new id, while the public constructor hashes and registers
 * directly. The text factory parses three positional attributes and replaces any that fail with
 * Null entries. The parent curve is the only id this class reports as a reference and remaps on
 * copy. SameContent compares it by id, whereas DeepHash and DeepEquals go through the referenced
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcCompositeCurveSegment : IfcSegment
    {
        /// <summary>
        /// Holds no ids, so it is compared directly and copied unchanged to another database.
        /// </summary>
        public readonly Entry<bool> SameSense;
        /// <summary>
        /// Wrapped in an Entry so that an unset value (Data other than Value) can be told apart
        /// from a present id. A present IfcId.Null is also skipped when references are listed.
        /// </summary>
        public readonly Entry<IfcId> ParentCurve;
        
        public override IfcClassId ClassId() { return IfcClassId.IfcCompositeCurveSegment; }

        // constructor with hash
        public IfcCompositeCurveSegment(
            IfcDatabase database,
            IfcId id,
            Entry<IfcTransitionCode> transition_1,
            Entry<bool> sameSense_2,
            Entry<IfcId> parentCurve_3)
            : this(database, id, transition_1, sameSense_2, parentCurve_3,
                ComputeContentHash(transition_1, sameSense_2, parentCurve_3))
        { AddToDatabase(); }
        /// <summary>
        /// Assigns the two fields after the base has taken the transition and the hash. Spawn uses
        /// this overload so that the probe built for the search is never registered.
        /// </summary>
        protected IfcCompositeCurveSegment(
            IfcDatabase database,
            IfcId id,
            Entry<IfcTransitionCode> transition_1,
            Entry<bool> sameSense_2,
            Entry<IfcId> parentCurve_3,
            uint contentHash)
            : base(database, id, transition_1, contentHash)
        {
            SameSense = sameSense_2;
            ParentCurve = parentCurve_3;
        }
        #region Spawn

        public static IfcCompositeCurveSegment Spawn(
            IfcDatabase db,
            Entry<IfcTransitionCode> transition_1,
            Entry<bool> sameSense_2,
            Entry<IfcId> parentCurve_3)
        {
            // The hash covers all three attributes and is shared by the probe and any object
            // created below.
            uint hash = ComputeContentHash(
                transition_1,
                sameSense_2,
                parentCurve_3);
            // search
            var found = db.ExistingIfcId(
                new IfcCompositeCurveSegment(
                    null, IfcId.Null,
                    transition_1,
                    sameSense_2,
                    parentCurve_3,
                    hash));
            if (found != null)
            {
                // The smallest matching id is returned; for example, matches 3 and 15 give object
                // 3.
                return (IfcCompositeCurveSegment)db.GetObject(
                    new IfcId(found.Select(x => x.Id).Min()));
            }
            // construct
            var n = new IfcCompositeCurveSegment(
                db, new IfcId(db.MaxIfcId() + 1),
                transition_1,
                sameSense_2,
                parentCurve_3,
                hash);
            // The new id is MaxIfcId() + 1. Registration is explicit here because this constructor
            // does not register.
            n.AddToDatabase();
            return n;
        }

        // factory method
        public static (bool success, IfcBase item) TryCompositeCurveSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        { bool success = true; string s = (0 < data.Count ? data[0] : "$");
            // data[0] is the transition, data[1] the same-sense flag and data[2] the parent curve
            // id. An index beyond data is read as "$". Each failure logs an error naming the
            // entity and its id, sets success to false, and moves on to the next attribute.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcTransitionCode> transition_1))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTransitionCode> from " + s);
                transition_1 = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL);
            }
            s = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> sameSense_2))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                // The fallback holds false with Data set to Null, so it is the entry's Data, not
                // its value, that marks the flag as missing.
                sameSense_2 = new Entry<bool>(DataEntry.Null, false);
            }
            s = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parentCurve_3))
            { success = false;
                Messages.Handle(Messages.Type.Error, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                parentCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The registering constructor is used, so even a partly failed import adds the object
            // under id.
            return (success, new IfcCompositeCurveSegment(database, id, transition_1, sameSense_2, parentCurve_3)); }
        #endregion

        #region ToString
        public override string ToString()
        {
            // Attributes appear in the order the factory reads them: transition, same sense,
            // parent curve.
            return ImportIO.ToIfcString(IfcId) + "= IFCCOMPOSITECURVESEGMENT("
            + ImportIO.ToIfcString(Transition)
            + ","
            + ImportIO.ToIfcString(SameSense)
            + ","
            + ImportIO.ToIfcString(ParentCurve)
            + ");";
        }
        #endregion

        #region Base

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A parent curve is reported only when the entry holds a value and that id is not
            // IfcId.Null. An unset entry, or one holding IfcId.Null, yields nothing.
            if (ParentCurve.Data == DataEntry.Value)
            {
                var id = ParentCurve.Value;
                if (!id.IsNull) yield return ParentCurve.Value;
            }
            yield break;
        }

        /// <summary>
        /// make a copy of this entity in another database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id and the parent curve id are remapped through map.
            // Transition and SameSense carry no ids and are copied as they are. Construction
            // registers the copy in other.
            var this_ = SharedExtensions.IfcIdCopy(IfcId, map);
            var parentCurve_3 = ImportExtensions.IfcIdCopy(ParentCurve, map);
            new IfcCompositeCurveSegment(
                other,
                this_,
                Transition,
                SameSense,
                parentCurve_3);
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
            var a = item as IfcCompositeCurveSegment;
            if (a == null) return false;
            // The as-cast alone would accept a derived instance, so one reporting a different
            // ClassId is rejected here.
            if (IfcClassId.IfcCompositeCurveSegment != a.ClassId()) return false;
            if (Transition != a.Transition) return false;
            if (SameSense != a.SameSense) return false;
            // The parent curve is compared by id here, so two segments pointing at distinct
            // objects with equal content do not match. DeepEquals resolves those ids in their
            // databases instead.
            if (ParentCurve != a.ParentCurve) return false;
            return true;
        }

        /// <summary>
        /// return a hash for the data
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcTransitionCode> transition_1,
            Entry<bool> sameSense_2,
            Entry<IfcId> parentCurve_3)
        {
            var hash = new Crc32();
            // The presence marker is hashed first and the enum value only when present. A Null
            // transition feeds one byte and a present one feeds two, so absent and present
            // transitions put different bytes into the hash.
            hash.Add((byte)transition_1.Data);
            if (transition_1.Data == DataEntry.Value) hash.Add((byte)transition_1.Value);
            ImportIO.Add(hash, sameSense_2);
            ImportIO.Add(hash, parentCurve_3);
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
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// a hash for this item computed increclusive all that this item may reference
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var builder = new Crc32();
            // The transition is hashed exactly as in ComputeContentHash. Only the parent curve is
            // swapped for the deep hash of the object it references.
            builder.Add((byte)Transition.Data);
            if (Transition.Data == DataEntry.Value) builder.Add((byte)Transition.Value);
            ImportIO.Add(builder, SameSense);
            ImportDeepComparison.AddDeepHash(builder, Database, ParentCurve, addOns);
            
            // compute hash of add-ons
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            // Add-ons recorded for this id are folded in last; null is passed when the dictionary
            // is missing or has no entry for this id.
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
            var a = item as IfcCompositeCurveSegment;
            if (a == null) return false;
            if (IfcClassId.IfcCompositeCurveSegment != a.ClassId()) return false;
            if (Transition != a.Transition) return false;
            if (SameSense != a.SameSense) return false;
            // Runs after the scalar attributes, so a differing transition or same-sense flag
            // returns false before any referenced object is looked up. Each parent curve is
            // resolved in its own database.
            if (!ImportDeepComparison.DeepEquals(Database, ParentCurve, thisAddOns, a.Database, a.ParentCurve, itemAddOns)) return false;

            // compare add-ons
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> o)
                ? o : null);
            // Each side's add-on list is found under that side's own id, because the two objects
            // may sit in different databases with different ids.
            var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> p)
                ? p : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns,
                a.Database, itemAddOn, itemAddOns, true);
        }
        #endregion
    }
}
