using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcOffsetCurve2D refers to a general construction for creating a 2D curve that is offset at a specific distance from a basis curve.
    /// </summary>
	/// <remarks>
	/// NOTE   In IFC Release 1.0 and IFC 1.5.1 the Start Parameter and End Parameter (basis curve parameters) defined the trim (extend) of the offset curve. In IFC1.0 and IFC Release 1.5.1, the trimmed basis curve was offset, not the full curve defined by BasisCurve: IfcCurve. However, this has not been covered for IfcOffsetCurve2D and IfcOffsetCurve3D - in these cases, the whole curve is assumed to be offset (as for other entities).
	/// </remarks>
    public sealed class IfcOffsetCurve2D : IfcOffsetCurve
    {
        #pragma warning restore 1591

		#region Attributes

		/// <summary>
		/// <para>
		/// Distance of the offset
		/// </para>
		/// </summary>
        public readonly Entry<double> Distance;

		/// <summary>
		/// <para>
		/// Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE)
		/// </para>
		/// </summary>
        public readonly Entry<LOGICAL> SelfIntersect;

		#endregion Attributes

		#region Methods

		/// <summary>
		/// Returns the IfcClassId of this instance.
		/// </summary>
		/// <returns>IfcClassId of the schema class.</returns>			
		public override IfcClassId ClassId() { return IfcClassId.IfcOffsetCurve2D; }

		/// <summary>
		/// Initializing constructor, providing all properties
		///
		/// Importing of this instance happens in the context of building a new model.
		/// The inverse container field allow to record instances 	that reference this instance.
		/// </summary>
		/// <param name="database">The data storage that contains this instance.</param>
		/// <param name="id">The IfcId locality of this instance in the database.</param>
		// --- IfcOffsetCurve ---
		/// <param name="basisCurve_1">Basis curve on which the curve parametrization relates</param>
		// --- IfcOffsetCurve2D ---
		/// <param name="distance_2">Distance of the offset</param>
		/// <param name="selfIntersect_3">Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE)</param>
        public IfcOffsetCurve2D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3)
            : this(database, id, basisCurve_1, distance_2, selfIntersect_3, ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3))
        {
            // The public constructor registers the instance; the private one does not.
            AddToDatabase();
        }

        /// <summary>
        /// Receives a precomputed hash so Spawn can reuse it for both the probe and the real
        /// instance.
        /// </summary>
        private IfcOffsetCurve2D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, uint contentHash)
            : base(database, id, basisCurve_1, contentHash)
        {
            Distance = distance_2;
            SelfIntersect = selfIntersect_3;
        }

		/// <summary>
		/// Static constructor for spawning to avoid duplicates.
		///
		/// Compared to a traditional constructor this is a slightly more expensive
		/// call but avoids producing instances that have an equal 'SameContent()' implementation.
		///
		/// If the database contains an instance that is comparable in terms of content
		/// the item will not be added, however, there is a risk of ambivalence with
		/// using declared inverse lists as there might be multiple instances with equal
		/// content but different inverse attributes.
		/// </summary>
		/// <param name="db">The data storage that holds this instance.</param>
		// --- IfcOffsetCurve ---
		/// <param name="basisCurve_1">Basis curve on which the curve parametrization relates</param>
		// --- IfcOffsetCurve2D ---
		/// <param name="distance_2">Distance of the offset</param>
		/// <param name="selfIntersect_3">Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE)</param>
        public static IfcOffsetCurve2D Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3)
        {
            // The hash is computed once and shared by the duplicate probe and the new instance.
            var contentHash = ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3);
            // The probe gets no database and a null id, and since the private constructor never
            // registers it, it only serves as a lookup key.
            var found = db.ExistingIfcId(new IfcOffsetCurve2D(null, IfcId.Null,
				basisCurve_1, distance_2, selfIntersect_3, contentHash));
            if(found != null) 
            {
                // When several matching instances exist, the one with the lowest id is returned,
                // so repeated spawns resolve to the same instance.
                var useExisting = (IfcOffsetCurve2D) db.GetObject(new IfcId(found.Select(x => x.Id).Min())); 
                return useExisting;
            }
            // A new id one above the maximum keeps ids unique; registration follows explicitly
            // because the private constructor skips it.
            var newOne = new IfcOffsetCurve2D(db, new IfcId(db.MaxIfcId() + 1), 
				basisCurve_1, distance_2, selfIntersect_3, contentHash);
            newOne.AddToDatabase();
            return newOne;
        }

		/// <summary>
		/// Static, fallible constructor loading from the attributes, given the session's particular station.
		/// 
		/// This function is used when reading (importing) a model from file.
		/// </summary>
		/// <param name="database">The data storage that holds this instance.</param>
		/// <param name="id">The IfcId of the instance being read.</param>
		/// <param name="data">The string data representing the attributes of this instance.</param>
        public static (bool, IfcBase) TryOffsetCurve2DFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId_1, List<string> data)
        {
            var issues = true;
            string z;

			// --- IfcOffsetCurve ---
			z = 0 < data.Count ? data[0] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> basisCurve_1))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve2D {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                basisCurve_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

			// --- IfcOffsetCurve2D ---
			z = 1 < data.Count ? data[1] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<double> distance_2))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve2D {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {z}");
                // A failed distance falls back to a null entry holding 0, which is not a real
                // offset of zero.
                distance_2 = new Entry<double>(DataEntry.Null, 0);
            }
			z = 2 < data.Count ? data[2] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<LOGICAL> selfIntersect_3))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve2D {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {z}");
                selfIntersect_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            // Result is false whenever any attribute failed, yet the instance is still created and
            // registered.
            return (issues, new IfcOffsetCurve2D(database, id, 
				basisCurve_1, distance_2, selfIntersect_3));
        }

        /// <summary>
        /// Writes attributes of IfcOffsetCurve2D instance in IFC Part 21-compliant string. 
        /// </summary>
        public override string ToString()
        {
            // Attribute order must match the reader's index order.
            return ImportIO.ToIfcString(IfcId) + "= IFCOFFSETCURVE2D("
				// --- IfcOffsetCurve ---
				+ ImportIO.ToIfcString(BasisCurve) + ","

				// --- IfcOffsetCurve2D ---
				+ ImportIO.ToIfcString(Distance) + ","
                + ImportIO.ToIfcString(SelfIntersect) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds to record, including addons.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var baseResult in base.ReferencedIfcIds())
                yield return baseResult;
        }

        /// <summary>
        /// Copies this instance to the other database given with an IfcId 
        /// relocated according to the given map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Own id and the basis curve reference are mapped; Distance and SelfIntersect are
            // plain values and copied unchanged.
            var copyIfcId = IfcId.IfcIdCopy(map);
			// --- IfcOffsetCurve ---
            var basisCurve_1 = BasisCurve.IfcIdCopy(map);

			// --- IfcOffsetCurve2D ---
            new IfcOffsetCurve2D(other, copyIfcId, 
				basisCurve_1, Distance, SelfIntersect);
        }

        // --- IIfcBase --- -- for testing by deep comparison ---

        /// <summary>
        /// States if this is equal or if this is considered a substitute for the given argument item.
        /// 
        /// Both instances need to reside in a different database, otherwise comparison is useless.
        /// 
        /// The data comparison is indifferent of the order of items of some 
        /// list or set data is implemented in.
        /// 
        /// The comparison is a shallow one, meaning a.SameData(b) implies that GlobalId and OwnerHistory 
        /// are also checked, while a.SameContent(b) means only the other data is checked but not 
        /// the default fields.
        /// 
        /// The substitution test a.SameData(b) usually is a fraction faster than ShallowContentHash() comparison.
        /// </summary>
        /// <param name="item">Instance to compare to, type checking is done first.</param>
        public override bool SameData(IIfcBase item)
        {
            // Having no GlobalId or OwnerHistory, data equality is content equality.
            return SameContent(item);
        }

        /// <summary>
        /// Compares the contained data with the given IfcBase item, if the data is identical, true is returned otherwise false.
        ///
        /// See the note about the SameData() method for some references to its relation to the content comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Distance is compared through the entry's equality, so values must match exactly,
            // with no tolerance.
            if(item == null) return false;
            return item is IfcOffsetCurve2D c
				// --- IfcOffsetCurve ---
				&& BasisCurve == c.BasisCurve

				// --- IfcOffsetCurve2D ---
				&& Distance == c.Distance
                && SelfIntersect == c.SelfIntersect;
        }

        /// <summary>
        /// Computes the hash of the given values from the class.
        /// </summary>
        // --- IfcOffsetCurve --- -- included basisCurve_1 --
        // --- IfcOffsetCurve2D --- -- included distance_2, selfIntersect_3 --
        private static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3)
        {
            // Covers every attribute, matching what SameContent compares.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, basisCurve_1);
            ImportIO.Add(crc32, distance_2);
            ImportIO.Add(crc32, selfIntersect_3);
            return crc32.Inverse;
        }

        /// <summary>
        /// Inverse collection
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No inverse entries are contributed.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The basis curve is hashed by its referenced content; plain values are hashed directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();

			// --- IfcOffsetCurve ---
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, BasisCurve, addOns);

			// --- IfcOffsetCurve2D ---
            ImportIO.Add(crc32, Distance);
            ImportIO.Add(crc32, SelfIntersect);

			// --- Inverses --- not included
            var addOn = null as List<IfcId>;
            // Add-ons are optional; a missing map or entry hashes as an empty list.
            if(addOns != null && addOns.TryGetValue(IfcId, out var addOncheck)) addOn = addOncheck;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

			return crc32.Inverse;
		}

        /// <summary>
        /// Compares all data of the two instance and their referenced instances if the data is considered identical form a functional point of view. 
        /// 
        /// Instances that do not have the same inverse array content may still be identical, e.g. if the differences reside 
        /// in one of the entities that were allocated later in the later database. Allocations of requirements tracing do not 
        /// matter as well as other inverse testing.
        /// </summary>
        /// <param name="thisAddOns">IfcId references to add ons of the instance.</param>
        /// <param name="item">The item to compare to this, which is test for type and nullability first.</param>
        /// <param name="itemAddOns">IfcId references to add ons to the referenced comparison item.</param>
		/// <param name="callAsAddOn">Ignore inverses, only compare local content.</param>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Testing as completely null entry
            if (item == null) return false;

			// Testing for the right type
            if (!(item is IfcOffsetCurve2D c)) return false;

			// --- IfcOffsetCurve ---
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, BasisCurve, thisAddOns, (IfcDataStorage)c.Database, c.BasisCurve, itemAddOns)) return false;

			// --- IfcOffsetCurve2D ---
			if (Distance != c.Distance) return false;
            // Plain values compared directly; only references need the database-aware deep
            // comparison.
            if (SelfIntersect != c.SelfIntersect) return false;

			// --- Inverses ---  -- not included --
			var addOn = null as List<IfcId>;
			// Add-on lists are looked up by each side's own id.
			if(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ourAddOnCheck)) addOn = ourAddOnCheck;
			var cAddOn = null as List<IfcId>;
			if(itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out var cAddOnCheck)) cAddOn = cAddOnCheck;
			// The final argument is true, so add-ons are compared without following their
			// inverses.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, c.Database, cAddOn, itemAddOns, true)) return false;

            // All depths of comparison are identical, return true as successful match.
            return true;
        }

		#endregion Methods
	}
}
