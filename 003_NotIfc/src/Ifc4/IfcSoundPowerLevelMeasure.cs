/*
 * Wraps a sound power level double in an immutable object registered in an IfcDatabase under an
 * IfcId and a value hash. Spawn returns an existing equal object when the database has one; the
 * internal constructor is used when the id is given. The copy paths move only the number. The
 * compare paths treat two objects as the same only when both are this class with equal values.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcSoundPowerLevelMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSoundPowerLevelMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcSoundPowerLevelMeasure; } }
		public double GetData { get { return Value; } }
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		internal IfcSoundPowerLevelMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Skips registration so Spawn can build an unstored probe and later register the real
		/// object itself.
		/// </summary>
		private IfcSoundPowerLevelMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcSoundPowerLevelMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSoundPowerLevelMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			if (existing != null) return (IfcSoundPowerLevelMeasure)db.GetObject(existing.First());
			// Fresh id one below MinIfcId; with a result of -1 the new object gets -2.
			var r = new IfcSoundPowerLevelMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcSoundPowerLevelMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcSoundPowerLevelMeasure.Spawn(target, Value);
				map.Add(IfcId, spawned.IfcId);
			}
		}

		/// <summary>
		/// Nothing to hook: this type has no add-ons, so the method leaves map and target
		/// untouched.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		#endregion Tree

		#region Write
		public override string ToString()
		{
			return "IFCSOUNDPOWERLEVELMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			// The type test rejects other classes, including IfcSoundPowerMeasure holding the same
			// number; matching types then compare by exact ==, so NaN never matches.
			if (item is IfcSoundPowerLevelMeasure other)
			{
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
