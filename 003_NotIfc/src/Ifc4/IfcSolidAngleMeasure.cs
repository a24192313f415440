/*
 * Holds a solid angle as an immutable double leaf object in an IfcDatabase; unlike the derived
 * measures beside it, it implements IIfcMeasureValue. Spawn deduplicates by value before giving a
 * new object an id under the current minimum. The tree methods copy that value into another
 * database while filling the id map. Equality and deep hashing use the value and its content hash
 * alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcSolidAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSolidAngleMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcSolidAngleMeasure; } }
		public double GetData { get { return Value; } }
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		/// <summary>
		/// Registers as soon as it is built, so an object made through this constructor is already
		/// in db when it returns.
		/// </summary>
		internal IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		private IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcSolidAngleMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSolidAngleMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			// A non-null result means an equal object exists; its first id is resolved and cast
			// back, and creation is skipped.
			if (existing != null) return (IfcSolidAngleMeasure)db.GetObject(existing.First());
			var r = new IfcSolidAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcSolidAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Each source id is mapped once; a second call for the same id leaves the map and
			// target unchanged.
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcSolidAngleMeasure.Spawn(target, Value);
				map.Add(IfcId, spawned.IfcId);
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		#endregion Tree

		#region Write
		public override string ToString()
		{
			return "IFCSOLIDANGLEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSolidAngleMeasure other)
			{
				return Value == other.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Add-ons play no part; the hash is the one computed from the value at construction.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
		#endregion Same
	}
}
