/*
 * Represents a 2D offset curve given by a basis curve reference, a distance and a
 * self-intersection flag, with no global id. Spawn deduplicates: it hashes the three fields,
 * probes the database with an unregistered instance, and returns the existing match with the
 * lowest id or registers a new one. The parser and AddCopyTo build through the public constructor,
 * which registers the object at once. Shallow comparison uses the fields directly, while DeepHash
 * and DeepEquals follow BasisCurve through the database and include the add-ons keyed by this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImportIO = NotIfc.ImportExtensions;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// IfcOffsetCurve2D
    /// The IfcOffsetCurve2D extends the geometric curve definition by an offset curve. The curve is defined by the offset from the BasisCurve plus the offset provided by the Distance.
    /// </summary>
    public sealed class IfcOffsetCurve2D : IfcCurve
	{
		/// <summary>
		/// The only reference field here; Distance and SelfIntersect are plain values.
		/// </summary>
		public readonly Entry<IfcId> BasisCurve;
		public readonly Entry<double> Distance;
		public readonly Entry<LOGICAL> SelfIntersect;
		public override IfcClassId ClassId() { return IfcClassId.IfcOffsetCurve2D; }

		/// <summary>
		/// IfcOffsetCurve2D
		/// </summary>
		/// <param name="basisCurve_1">The base curve, from which the offset is measured. Refers to <see cref="IfcCurve" />.</param>
		/// <param name="distance_2">The offset distance measured from the BasisCurve in the direction of its normal vector, i.e. to the right side of the basis curve. In case the distance has a negative value, the value is measured to the left side of the basis curve.</param>
		/// <param name="selfIntersect_3">Indication, whether the offset curve self-intersects as allowed by the underlying geometry or not.</param>
		public IfcOffsetCurve2D(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> basisCurve_1,
			Entry<double> distance_2,
			Entry<LOGICAL> selfIntersect_3)
			: this(database, id, basisCurve_1, distance_2, selfIntersect_3, ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3))
        {
            // Every object built through this constructor, including parser output and copies, is
            // registered right after its fields are set.
            AddToDatabase();
        }

		/// <summary>
		/// Sets fields without registering, which lets Spawn build a probe with no database and a
		/// Null id and put off AddToDatabase until it knows no match exists.
		/// </summary>
		private IfcOffsetCurve2D(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> basisCurve_1,
			Entry<double> distance_2,
			Entry<LOGICAL> selfIntersect_3,
			uint contentHash)
			: base(database, id, contentHash)
		{
			BasisCurve = basisCurve_1;
			Distance = distance_2;
			SelfIntersect = selfIntersect_3;
		}

        public static IfcOffsetCurve2D Spawn(
            IfcDatabase db,
            Entry<IfcId> basisCurve_1,
            Entry<double> distance_2,
            Entry<LOGICAL> selfIntersect_3)
        {
            var contentHash = ComputeContentHash(
                basisCurve_1,
                distance_2,
                selfIntersect_3);
            // The probe bypasses the public constructor, so it is only used for the lookup and is
            // never added to db.
            var ret = db.ExistingIfcId(new IfcOffsetCurve2D(database: null
                , id: NotIfc.IfcId.Null
                , basisCurve_1: basisCurve_1
                , distance_2: distance_2
                , selfIntersect_3: selfIntersect_3
                , contentHash: contentHash));
            if (ret is object)
            {
                // When several stored entities match, the smallest id wins, for example matches 12
                // and 7 give 7; the object found is cast to IfcOffsetCurve2D.
                return (IfcOffsetCurve2D)(db.GetObject(new IfcId(ret.Select(x => x.Id).Min())));
            }
            else
            {
                // The new id is one above the current maximum, for example 43 when the highest is
                // 42; the hash computed above is reused, and AddToDatabase then registers the
                // object.
                var t = new IfcOffsetCurve2D(db
                    , new IfcId(db.MaxIfcId() + 1)
                    , basisCurve_1
                    , distance_2
                    , selfIntersect_3
                    , contentHash);
                t.AddToDatabase();
                return t;
            }
        }

        /// <summary>
        /// Parses the three attributes from the start of the list, since this entity has no global
        /// id attribute. A missing attribute is read as "$", the STEP placeholder for an unset
        /// value. Each failure logs an error, clears valid and substitutes a Null entry, with 0 as
        /// the placeholder distance, and the object is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryOffsetCurve2DFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string dataStr;
            bool valid = true;

            dataStr = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> basisCurve_1))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve2D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
                basisCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> distance_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve2D " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataStr);
                distance_2 = new Entry<double>(DataEntry.Null, 0);
            }

            dataStr = data.Count > 2 ? data[2] : "$";
            if ( !ImportIO.TryFromIfcString(dataStr, out Entry<LOGICAL> selfIntersect_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOffsetCurve2D " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + dataStr);
                selfIntersect_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            return
                (
                    valid,
                    new IfcOffsetCurve2D(database, id, basisCurve_1, distance_2, selfIntersect_3)
                );
        }

        public override string ToString()
        {
            return
                IfcId.ToIfcString()
                 + "= IFCOFFSETCURVE2D("
                 + BasisCurve.ToIfcString() + ","
                 + Distance.ToIfcString() + ","
                 + SelfIntersect.ToIfcString() + ");";
        }
        /// <summary>
        /// Yields BasisCurve only when its entry holds a value whose id is not Null; otherwise the
        /// sequence is empty.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (BasisCurve.Data == DataEntry.Value)
            {
                var r = BasisCurve.Value;
                if (!r.IsNull)
                    yield return BasisCurve.Value;
            }
        }
        
        /// <summary>
        /// Only the id and BasisCurve go through map; Distance and SelfIntersect are copied as
        /// values, and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId _IfcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> basisCurve_1 = BasisCurve.IfcIdCopy(map);
            new IfcOffsetCurve2D(other, _IfcId, basisCurve_1, Distance, SelfIntersect);
        }

        public override bool SameData(IIfcBase item)
        {
            // With no identity fields, full equality is the same as content equality.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcOffsetCurve2D typed)) return false;
            if (!(BasisCurve == typed.BasisCurve)) return false;
            if (!(Distance == typed.Distance)) return false;
            if (!(SelfIntersect == typed.SelfIntersect)) return false;
            return true;
        }

        /// <summary>
        /// Covers all three fields in attribute order; this is the hash Spawn uses to look for
        /// duplicates.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> basisCurve_1,
            Entry<double> distance_2,
            Entry<LOGICAL> selfIntersect_3)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.Add(basisCurve_1);
            crc32.Add(distance_2);
            crc32.Add(selfIntersect_3);
            return crc32.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, BasisCurve is passed with the database to AddDeepHash; the
        /// hash of this curve's add-on list, null when the dictionary or the key is absent, is
        /// added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, BasisCurve, addOns);
            crc32.Add(Distance);
            crc32.Add(SelfIntersect);
            if (!(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> addOn)) { } else addOn = null;
            crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Resolves each BasisCurve in its own database, compares Distance and SelfIntersect
        /// directly, then compares the add-on lists looked up by each side's own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcOffsetCurve2D typed)) return false;
            if (!Database.DeepEquals(BasisCurve, thisAddOns, typed.Database, typed.BasisCurve, itemAddOns)) return false;
            if (!(Distance == typed.Distance)) return false;
            if (!(SelfIntersect == typed.SelfIntersect)) return false;
            if (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn)) { } else thisAddOn = null;
            if (!(itemAddOns is null) && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> itemAddOn)) { } else itemAddOn = null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typed.Database, itemAddOn, itemAddOns, true);
        }
    }

}
