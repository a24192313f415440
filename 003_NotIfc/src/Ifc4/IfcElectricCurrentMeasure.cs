/*
 * Stores an electric current as one immutable double in an IfcDatabase. Unlike the derived
 * measures, it implements IIfcMeasureValue. Spawn avoids duplicates by asking the database about
 * an unregistered probe with the same value and hash, and falls back to registering a new entity
 * under a fresh id. With no outgoing references, copy, hash and equality work on the value alone.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0659 // no GetHashCode override, deliberately not provided

namespace NotIfc.Ifc4
{
    /// <summary>
    /// IfcElectricCurrentMeasure &lt;= IfcMeasureValue
    /// </summary>
	public sealed class IfcElectricCurrentMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IValue, IReal
    {
		public readonly double Value;

		public override IfcClassId ClassId() => IfcClassId.IfcElectricCurrentMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcElectricCurrentMeasure;

		public double GetData => Value;

		/// <summary>
		/// Always true, so any current value, even NaN, is allowed.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;

		/// <summary>
		/// Registers the instance in db once the value has been set through the private
		/// constructor.
		/// </summary>
		internal IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the value without registering it, which lets Spawn make a detached probe with a
        /// null database.
        /// </summary>
        private IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcElectricCurrentMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var existing = db.ExistingIfcId(new IfcElectricCurrentMeasure(null, IfcId.Null, value, contentHash));
            // Reuses the first id of a non-null match and casts the stored object back to this
            // type.
            if (existing != null) return (IfcElectricCurrentMeasure)db.GetObject(existing.First());
            // The fresh id is one below the database minimum. With a minimum of -2, the new id is
            // -3.
            var result = new IfcElectricCurrentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }

		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            // The created object is dropped at once, because registration in other happened inside
            // the constructor.
            new IfcElectricCurrentMeasure(other, IfcId.IfcIdCopy(map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Returns early for an id already in map, avoiding a second spawn and a duplicate-key
			// throw from map.Add.
			if (map.ContainsKey(IfcId)) return;

			// Spawn returns either a matching existing entity in the target or a newly registered
			// one.
			var spawned = IfcElectricCurrentMeasure.Spawn(target, Value);
			map.Add(IfcId, spawned.IfcId);
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override string ToString()
		{
            return "IFCELECTRICCURRENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
        {
            if (item is IfcElectricCurrentMeasure candidate)
            {
				// Exact double comparison, under which NaN fails and 0.0 equals -0.0.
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
			// The content hash from construction is returned, since there is nothing deeper to
			// hash.
			return ContentHash;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// No references are involved, so deep equality is the same test as SameContent.
			return SameContent(item);
		}
	}
}
