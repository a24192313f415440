/*
 * Holds a single double as an immutable capacitance measure inside an IfcDatabase, with no links
 * to other entities. Spawn deduplicates: it first asks the database about an unregistered probe
 * instance, reuses any match, and only otherwise registers a new entity under a fresh id. Copying,
 * hashing and equality all reduce to the stored double and the content hash derived from it.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0659 // no GetHashCode override, deliberately not provided

namespace NotIfc.Ifc4
{
    /// <summary>
    /// IfcElectricCapacitanceMeasure &lt;= IfcDerivedMeasureValue
    /// </summary>
	public sealed class IfcElectricCapacitanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal
    {
		public readonly double Value;

		public override IfcClassId ClassId() => IfcClassId.IfcElectricCapacitanceMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricCapacitanceMeasure;

		public double GetData => Value;

		/// <summary>
		/// Accepts every double, NaN included, so no value is rejected before construction.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		/// <summary>
		/// Computes the content hash from the value and registers itself. The private constructor
		/// below leaves registration to the caller.
		/// </summary>
		internal IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase, so Spawn can build a throwaway probe with a null database
        /// and IfcId.Null without adding it anywhere.
        /// </summary>
        private IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcElectricCapacitanceMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // A non-null result is treated as holding at least one matching id, and the first one
            // is reused.
            var existing = db.ExistingIfcId(new IfcElectricCapacitanceMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcElectricCapacitanceMeasure)db.GetObject(existing.First());
            // The fresh id is one below the database's current minimum, so a minimum of 4 yields
            // 3.
            var result = new IfcElectricCapacitanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }

		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            // The result is discarded because the internal constructor has already added the copy
            // to other.
            new IfcElectricCapacitanceMeasure(other, IfcId.IfcIdCopy(map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Ids that are already mapped are skipped, which avoids spawning twice and keeps
			// map.Add from throwing on a duplicate key.
			if (map.ContainsKey(IfcId)) return;

			var spawned = IfcElectricCapacitanceMeasure.Spawn(target, Value);
			map.Add(IfcId, spawned.IfcId);
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override string ToString()
		{
            return "IFCELECTRICCAPACITANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
        {
            if (item is IfcElectricCapacitanceMeasure candidate)
            {
				// This is plain double equality, so NaN never matches itself while 0.0 and -0.0
				// match.
				return Value == candidate.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Without references or add-ons, the hash of Value is the whole deep hash, and the
			// parameters are ignored.
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
