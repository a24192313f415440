/*
 * Keeps a shear modulus as a single immutable double object in an IfcDatabase. Spawn finds or
 * creates objects, checking the database for an equal value before adding one with a fresh id.
 * AddCopyTo or SpawnDeepCopyTo copies them into another database. Because it references no other
 * object, its tree and add-on methods return empty results, and its hash and equality come from
 * the value only.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcShearModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcShearModulusMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcShearModulusMeasure; } }
		public double GetData { get { return Value; } }
		/// <summary>
		/// Validation always succeeds for this type, so NaN or infinity is not rejected here.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		internal IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		private IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcShearModulusMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// Lookup by content: the unregistered probe lets the database match value and hash
			// without storing anything.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcShearModulusMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			if (existing != null) return (IfcShearModulusMeasure)db.GetObject(existing.First());
			var r = new IfcShearModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcShearModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Spawn reuses an equal object already in target, so several source ids holding
				// the same value can map to one target id.
				var spawned = IfcShearModulusMeasure.Spawn(target, Value);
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
			return "IFCSHEARMODULUSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcShearModulusMeasure other)
			{
				// Only another IfcShearModulusMeasure can match, and only by exact ==; a NaN value
				// never equals anything.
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
