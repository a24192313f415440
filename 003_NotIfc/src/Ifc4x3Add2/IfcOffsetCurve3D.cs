using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// This class forms a curve that is parallel to a 3D curve at a given distance.
    /// </summary>
	/// <remarks>
	/// NOTE   In IFC Release 1.0 and IFC 1.5.1 the Start Parameter and End Parameter (basis curve parameters) defined the trim (extend) of the offset curve. In IFC1.0 and IFC 1.5.1, the trimmed basis curve was offset, not the full curve defined by BasisCurve: IfcCurve. However, this has not been covered for IfcOffsetCurve2D and IfcOffsetCurve3D - in these cases, the whole curve is assumed to be offset (as for other entities).
	/// </remarks>
    public sealed class IfcOffsetCurve3D : IfcOffsetCurve
    {
        #pragma warning restore 1591

		#region Attributes

		/// <summary>
		/// <para>
		/// Distance between IfcOffsetCurve3D.BasisCurve and offset curve. 
		/// </para>
		/// <para>
		/// If a positive value is given for Distance then the offset curve is offset to the curve defined by BasisCurve counter-clockwise with the Z axis defined by RefDirection. Otherwise the direction will be reversed. 
		/// </para>
		/// </summary>
        public readonly Entry<double> Distance;

		/// <summary>
		/// <para>
		/// Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE).
		/// </para>
		/// </summary>
        public readonly Entry<LOGICAL> SelfIntersect;

		/// <summary>
		/// <para>
		/// Vector representing a tangential direction of the BasisCurve at the association point of the offset curve, defining the local orientation about the tangential direction, at the corresponding point on the BasisCurve.
		/// </para>
		/// </summary>
        public readonly Entry<IfcId> RefDirection;

		#endregion Attributes

		#region Methods

		/// <summary>
		/// Returns the IfcClassId of this instance.
		/// </summary>
		/// <returns>IfcClassId of the schema class.</returns>			
		public override IfcClassId ClassId() { return IfcClassId.IfcOffsetCurve3D; }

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
		// --- IfcOffsetCurve3D ---
		/// <param name="distance_2">
		/// Distance between IfcOffsetCurve3D.BasisCurve and offset curve. 
		/// 
		/// If a positive value is given for Distance then the offset curve is offset to the curve defined by BasisCurve counter-clockwise with the Z axis defined by RefDirection. Otherwise the direction will be reversed. 
		/// </param>
		/// <param name="selfIntersect_3">Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE).</param>
		/// <param name="refDirection_4">
		/// Vector representing a tangential direction of the BasisCurve at the association point of the offset curve, defining the local orientation about the tangential direction, at the corresponding point on the BasisCurve. 
		/// </param>
        public IfcOffsetCurve3D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4)
            : this(database, id, basisCurve_1, distance_2, selfIntersect_3, refDirection_4, ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3, refDirection_4))
        {
            // The public constructor registers the instance; the private one does not.
            AddToDatabase();
        }

        /// <summary>
        /// Receives a precomputed hash so Spawn can reuse it.
        /// </summary>
        private IfcOffsetCurve3D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4, uint contentHash)
            : base(database, id, basisCurve_1, contentHash)
        {
            Distance = distance_2;
            SelfIntersect = selfIntersect_3;
            // RefDirection is a reference, unlike Distance and SelfIntersect, so it is mapped on
            // copy and deep-compared.
            RefDirection = refDirection_4;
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
		// --- IfcOffsetCurve3D ---
		/// <param name="distance_2">
		/// Distance between IfcOffsetCurve3D.BasisCurve and offset curve. 
		/// 
		/// If a positive value is given for Distance then the offset curve is offset to the curve defined by BasisCurve counter-clockwise with the Z axis defined by RefDirection. Otherwise the direction will be reversed. 
		/// </param>
		/// <param name="selfIntersect_3">Denotes if the resulting curve is allowed to self-intersect (TRUE), or not (FALSE).</param>
		/// <param name="refDirection_4">
		/// Vector representing a tangential direction of the BasisCurve at the association point of the offset curve, defining the local orientation about the tangential direction, at the corresponding point on the BasisCurve. 
		/// </param>
        public static IfcOffsetCurve3D Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4)
        {
            // The hash includes RefDirection, so curves differing only in reference direction are
            // never merged.
            var contentHash = ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3, refDirection_4);
            // The probe has no database and a null id and is never registered.
            var found = db.ExistingIfcId(new IfcOffsetCurve3D(null, IfcId.Null,
				basisCurve_1, distance_2, selfIntersect_3, refDirection_4, contentHash));
            if(found != null) 
            {
                // With several matches the lowest id wins, keeping repeated spawns stable.
                var useExisting = (IfcOffsetCurve3D) db.GetObject(new IfcId(found.Select(x => x.Id).Min())); 
                return useExisting;
            }
            // A new id one above the maximum keeps ids unique; registration is explicit since the
            // private constructor skips it.
            var newOne = new IfcOffsetCurve3D(db, new IfcId(db.MaxIfcId() + 1), 
				basisCurve_1, distance_2, selfIntersect_3, refDirection_4, contentHash);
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
        public static (bool, IfcBase) TryOffsetCurve3DFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId_1, List<string> data)
        {
            var issues = true;
            string z;

			// --- IfcOffsetCurve ---
			z = 0 < data.Count ? data[0] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> basisCurve_1))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve3D {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                basisCurve_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

			// --- IfcOffsetCurve3D ---
			z = 1 < data.Count ? data[1] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<double> distance_2))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve3D {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {z}");
                // A failed distance falls back to a null entry holding 0.
                distance_2 = new Entry<double>(DataEntry.Null, 0);
            }
			z = 2 < data.Count ? data[2] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<LOGICAL> selfIntersect_3))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve3D {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {z}");
                selfIntersect_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
			z = 3 < data.Count ? data[3] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> refDirection_4))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOffsetCurve3D {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                refDirection_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Result is false if any attribute failed, yet the instance is still registered.
            return (issues, new IfcOffsetCurve3D(database, id, 
				basisCurve_1, distance_2, selfIntersect_3, refDirection_4));
        }

        /// <summary>
        /// Writes attributes of IfcOffsetCurve3D instance in IFC Part 21-compliant string. 
        /// </summary>
        public override string ToString()
        {
            // Attribute order must match the reader's index order, with RefDirection last.
            return ImportIO.ToIfcString(IfcId) + "= IFCOFFSETCURVE3D("
				// --- IfcOffsetCurve ---
				+ ImportIO.ToIfcString(BasisCurve) + ","

				// --- IfcOffsetCurve3D ---
				+ ImportIO.ToIfcString(Distance) + ","
                + ImportIO.ToIfcString(SelfIntersect) + ","
                + ImportIO.ToIfcString(RefDirection) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds to record, including addons.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var baseResult in base.ReferencedIfcIds())
                yield return baseResult;
            // RefDirection is reported after the basis curve only when set and not null.
            if(RefDirection.Data == DataEntry.Value) { var check = RefDirection.Value; if(!check.IsNull) yield return RefDirection.Value; }
        }

        /// <summary>
        /// Copies this instance to the other database given with an IfcId 
        /// relocated according to the given map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both references are remapped; plain values are copied unchanged.
            var copyIfcId = IfcId.IfcIdCopy(map);
			// --- IfcOffsetCurve ---
            var basisCurve_1 = BasisCurve.IfcIdCopy(map);

			// --- IfcOffsetCurve3D ---
            var refDirection_4 = RefDirection.IfcIdCopy(map);
            // The public constructor registers the copy in the other database.
            new IfcOffsetCurve3D(other, copyIfcId, 
				basisCurve_1, Distance, SelfIntersect, refDirection_4);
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
            // Without GlobalId or OwnerHistory, data equality is content equality.
            return SameContent(item);
        }

        /// <summary>
        /// Compares the contained data with the given IfcBase item, if the data is identical, true is returned otherwise false.
        ///
        /// See the note about the SameData() method for some references to its relation to the content comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Distance must match exactly; no tolerance is applied.
            if(item == null) return false;
            return item is IfcOffsetCurve3D c
				// --- IfcOffsetCurve ---
				&& BasisCurve == c.BasisCurve

				// --- IfcOffsetCurve3D ---
				&& Distance == c.Distance
                && SelfIntersect == c.SelfIntersect
                && RefDirection == c.RefDirection;
        }

        /// <summary>
        /// Computes the hash of the given values from the class.
        /// </summary>
        // --- IfcOffsetCurve --- -- included basisCurve_1 --
        // --- IfcOffsetCurve3D --- -- included distance_2, selfIntersect_3, refDirection_4 --
        private static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, Entry<IfcId> refDirection_4)
        {
            // Covers every attribute, matching what SameContent compares.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, basisCurve_1);
            ImportIO.Add(crc32, distance_2);
            ImportIO.Add(crc32, selfIntersect_3);
            ImportIO.Add(crc32, refDirection_4);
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
        /// Both references are hashed by content; plain values are hashed directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();

			// --- IfcOffsetCurve ---
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, BasisCurve, addOns);

			// --- IfcOffsetCurve3D ---
            ImportIO.Add(crc32, Distance);
            ImportIO.Add(crc32, SelfIntersect);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RefDirection, addOns);

			// --- Inverses --- not included
            var addOn = null as List<IfcId>;
            // A missing add-on map or entry hashes as an empty list.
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
            if (!(item is IfcOffsetCurve3D c)) return false;

			// --- IfcOffsetCurve ---
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, BasisCurve, thisAddOns, (IfcDataStorage)c.Database, c.BasisCurve, itemAddOns)) return false;

			// --- IfcOffsetCurve3D ---
			if (Distance != c.Distance) return false;
            if (SelfIntersect != c.SelfIntersect) return false;
            // RefDirection is deep-compared because it refers to another instance.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RefDirection, thisAddOns, (IfcDataStorage)c.Database, c.RefDirection, itemAddOns)) return false;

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
