/*
 * Stores a section modulus as a single read-only double registered in an IfcDatabase, with no
 * references to other objects. New values enter through Spawn, which deduplicates against the
 * database, or through the internal constructor when the caller already fixes the id. Tree methods
 * copy the value across databases and record old-to-new id mappings, while the Same methods
 * compare only the number.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcSectionModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionModulusMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcSectionModulusMeasure; } }
		public double GetData { get { return Value; } }
		/// <summary>
		/// Any double passes; no range or sign is checked, and the database is not consulted.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		internal IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		private IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcSectionModulusMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSectionModulusMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			// Uses the first id of an equal stored object instead of creating a duplicate, so two
			// Spawn calls with the same value resolve to the same stored id.
			if (existing != null) return (IfcSectionModulusMeasure)db.GetObject(existing.First());
			var r = new IfcSectionModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcSectionModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Guards against revisiting this id; without it, map.Add would throw on a duplicate
			// key.
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcSectionModulusMeasure.Spawn(target, Value);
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
			return "IFCSECTIONMODULUSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSectionModulusMeasure other)
			{
				// Exact double comparison: 0.0 equals -0.0, NaN equals nothing, and an object of
				// another measure class holding the same number has already failed the type test.
				return Value == other.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
		#endregion Same
	}
}
