/*
 * Represents an annotation fill area with one outer boundary reference and a set of inner boundary
 * references, and handles its creation, parsing, text output, copying, hashing and comparison. All
 * construction runs through the private constructor, which stores the entries and a precomputed
 * content hash; only the public constructor also registers the instance in its database. Spawn
 * returns an existing equal instance when the database reports one, and otherwise allocates the
 * next free id. Shallow equality and the content hash look only at the stored entries, while
 * DeepHash and DeepEquals follow references through the database and also include the add-on id
 * lists kept under this instance's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System.Collections;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAnnotationFillArea : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// ENTITY IfcAnnotationFillArea ATTRIBUTE OuterBoundary : IfcCurve
        /// </summary>
        public readonly Entry<IfcId> OuterBoundary;

        /// <summary>
        /// ENTITY IfcAnnotationFillArea ATTRIBUTE InnerBoundaries : SET [1:?] OF IfcCurve
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> InnerBoundaries;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAnnotationFillArea;
        }

        /// <summary>
        /// Constructor for new instances
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="outerBoundary_1"></param>
        /// <param name="innerBoundaries_2"></param>
        public IfcAnnotationFillArea(IfcDatabase database, IfcId id, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
            : this(database, id, outerBoundary_1, innerBoundaries_2, ComputeContentHash(outerBoundary_1, innerBoundaries_2))
        {
            // Registration happens only on this public path, so Spawn can build an unregistered
            // probe through the private constructor while parsing and copying insert directly.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor copy given instance
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="outerBoundary_1"></param>
        /// <param name="innerBoundaries_2"></param>
        /// <param name="contentHash"></param>
        private IfcAnnotationFillArea(IfcDatabase database, IfcId id, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2, uint contentHash)
            : base(database, id, contentHash)
        {
            OuterBoundary = outerBoundary_1;
            InnerBoundaries = innerBoundaries_2;
        }

        public static IfcAnnotationFillArea Spawn(IfcDatabase db, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
        {
            var contentHash = ComputeContentHash(outerBoundary_1, innerBoundaries_2);
            // The probe has a null database and IfcId.Null and skips registration; it only carries
            // the attributes and content hash for ExistingIfcId to match against.
            var ifcIds = db.ExistingIfcId(new IfcAnnotationFillArea(null, IfcId.Null, outerBoundary_1, innerBoundaries_2, contentHash));
            // When several stored instances match, the one with the smallest numeric id wins, e.g.
            // matches #7 and #12 give #7; the cast throws if that object is of another class.
            if (null != ifcIds)
                return (IfcAnnotationFillArea)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));

            // The new id is one past the current maximum, e.g. a maximum of 40 gives 41, and the
            // hash computed above is reused.
            var newInstance = new IfcAnnotationFillArea(db, new IfcId(db.MaxIfcId() + 1), outerBoundary_1, innerBoundaries_2, contentHash);
            // Needed because the private constructor does not register the instance.
            newInstance.AddToDatabase();
            return newInstance;
        }

        /// <summary>
        /// Reads positional strings, index 0 as the outer boundary and index 1 as the inner set,
        /// treating a missing index as "$". A failed attribute is logged, replaced by a Null entry
        /// and clears Succeeded, but parsing continues with the next attribute.
        /// </summary>
        public static (bool Succeeded, IfcBase Instance) TryAnnotationFillAreaFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string str;
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> outerBoundary_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                outerBoundary_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                innerBoundaries_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used, so the instance is added to database even when
            // Succeeded is false.
            return (success, new IfcAnnotationFillArea(database, id, outerBoundary_1, innerBoundaries_2));
        }

        public override string ToString()
        {
            // Attributes follow the id and keyword in declaration order, the same index order the
            // parser reads.
            return this.IfcId.ToIfcString() + "= IFCANNOTATIONFILLAREA(" +
                OuterBoundary.ToIfcString() + "," +
                InnerBoundaries.ToIfcString() +
                ");";
        }

        /// <summary>
        /// An attribute contributes only when its Data is DataEntry.Value and its id is not null;
        /// entries in any other state yield nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (OuterBoundary.Data == DataEntry.Value && !OuterBoundary.Value.IsNull)
                yield return OuterBoundary.Value;
            // The set is also checked for a null collection, and null ids inside it are skipped
            // one by one.
            if (InnerBoundaries.Data == DataEntry.Value && null != InnerBoundaries.Value)
            {
                foreach (var innerBoundary in InnerBoundaries.Value.Where(x => !x.IsNull))
                    yield return innerBoundary;
            }
        }

        /// <summary>
        /// Make instance a functional copy of the source instance
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other">The database to copy into</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and every referenced id are translated through map into the target
            // numbering, and the public constructor then registers the copy in other.
            var id  = IfcId.IfcIdCopy(map);
            var outerBoundary_1 = OuterBoundary.IfcIdCopy(map);
            var innerBoundaries_2 = InnerBoundaries.IfcIdCopy(map);
            new IfcAnnotationFillArea(other, id, outerBoundary_1, innerBoundaries_2);
        }

        public override bool SameData(IIfcBase item)
        {
            // For this class data equality is the same check as content equality.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (null != item && item is IfcAnnotationFillArea annotationfillarea)
            {
                // The set is compared through ContentEqualsExpressSet, matching the AddExpressSet
                // call in ComputeContentHash; keep the two in step so that content judged equal
                // also hashes equal.
                return OuterBoundary == annotationfillarea.OuterBoundary &&
                    InnerBoundaries.ContentEqualsExpressSet(annotationfillarea.InnerBoundaries);
            }
            return false;
        }
        /// <summary>
        /// CRC32 over the attributes in declaration order; the value is stored in the base and used
        /// by Spawn to find duplicates, so what is hashed must agree with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
        {
            var cb = new Crc32();
            cb.Add(outerBoundary_1);
            cb.AddExpressSet(innerBoundaries_2);
            return cb.Inverse;
        }

        /// <summary>
        /// Reports no instances that this one is attached to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, attributes are hashed through Database so referenced
        /// instances contribute; the add-on ids stored under this IfcId are then hashed as a set,
        /// with null passed when addOns is null or has no such key.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, OuterBoundary, addOns);
            crc32.AddDeepHashExpressSet(Database, InnerBoundaries, addOns);
            var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmpmyAddOns)) ? tmpmyAddOns : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns false on null or another class, then compares attribute by attribute across both
        /// databases, then compares the add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (null == item)
                return false;
            if (!(item is IfcAnnotationFillArea cls))
                return false;
            if (!Database.DeepEquals(OuterBoundary, thisAddOns, cls.Database, cls.OuterBoundary, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(InnerBoundaries, thisAddOns, cls.Database, cls.InnerBoundaries, itemAddOns))
                return false;
            var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpmyAddOns)) ? tmpmyAddOns : null;
            // The other side's list is looked up by cls.IfcId in itemAddOns, since the two
            // instances may sit in different databases under different ids.
            var anotherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(cls.IfcId, out List<IfcId> tmpanotherAddOns)) ? tmpanotherAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, cls.Database, anotherAddOns, itemAddOns, true);
        }
    }
}
