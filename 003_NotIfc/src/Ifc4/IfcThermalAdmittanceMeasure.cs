/*
 * Stores one double as an inline measure value with no references to other objects, keeping one
 * instance per distinct value in a database. Spawn probes for an existing equal value and reuses
 * it, or registers a new one under an id one below the current minimum. Deep copy spawns the same
 * double in the target and records the old-to-new id pair in the map. With nothing referenced,
 * ReferencedIfcIds and AddOnTo are empty, and deep hashing and equality reduce to the stored hash
 * and plain value comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcThermalAdmittanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcThermalAdmittanceMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcThermalAdmittanceMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, Double value)
		{
			// Every double is accepted, including NaN and infinities.
			return true;
		}

		/// <summary>
		/// The hash comes from the double itself, so equal values hash alike whatever their id.
		/// </summary>
		internal IfcThermalAdmittanceMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcThermalAdmittanceMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcThermalAdmittanceMeasure Spawn(IfcDatabase db, Double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe has no database and a null id and is never added; a non-null result has
			// its first id reused.
			var existing = db.ExistingIfcId(new IfcThermalAdmittanceMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcThermalAdmittanceMeasure)db.GetObject(existing.First());
			var s = new IfcThermalAdmittanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcThermalAdmittanceMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Skipping mapped objects keeps Dictionary.Add from throwing when the same measure is
			// reached twice.
			if (!map.ContainsKey(this.IfcId))
			{
				var newObj = IfcThermalAdmittanceMeasure.Spawn(target, this.Value);
				map.Add(this.IfcId, newObj.IfcId);
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			return;
		}
		public override string ToString()
		{
			// Text comes from ImportIO.ToIfcString, not from double.ToString, so number formatting
			// follows that method.
			return "IFCTHERMALADMITTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// Uses double ==, so 0.0 and -0.0 match while NaN matches nothing, not even another
			// NaN.
			if (item is IfcThermalAdmittanceMeasure t)
				return this.Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// No references means nothing deeper to hash, so the hash computed at construction is
			// returned unchanged.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
