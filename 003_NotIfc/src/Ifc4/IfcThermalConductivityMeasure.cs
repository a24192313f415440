/*
 * Stores one double as an inline measure value, one instance per distinct value in a database,
 * with no references to other objects. Spawn looks up an equal object through a probe that is
 * never registered and reuses it, or else adds a new one under an id below the current minimum.
 * Deep copy spawns the same double in the target and maps the old id to the new one. Deep hashing
 * and equality need no traversal, so they return the stored hash and the result of SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcThermalConductivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcThermalConductivityMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcThermalConductivityMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, Double value)
		{
			return true;
		}

		/// <summary>
		/// The content hash is derived from the double, so the same value yields the same hash
		/// under any id.
		/// </summary>
		internal IfcThermalConductivityMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcThermalConductivityMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcThermalConductivityMeasure Spawn(IfcDatabase db, Double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// Built through the private constructor, the probe skips AddToDatabase and serves only
			// the lookup.
			var existing = db.ExistingIfcId(new IfcThermalConductivityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcThermalConductivityMeasure)db.GetObject(existing.First());
			// One below the smallest id in use cannot collide, e.g. a minimum of 2 gives 1.
			var s = new IfcThermalConductivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			s.AddToDatabase();
			return s;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var s = new IfcThermalConductivityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// The map guard stops a second visit from copying again and from repeating a
			// Dictionary.Add key.
			if (!map.ContainsKey(this.IfcId))
			{
				var newObj = IfcThermalConductivityMeasure.Spawn(target, this.Value);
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
			// Formatting is left to ImportIO.ToIfcString so the number is written the way that
			// method writes it.
			return "IFCTHERMALCONDUCTIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// Plain double == means 0.0 equals -0.0 and NaN never equals anything.
			if (item is IfcThermalConductivityMeasure t)
				return this.Value == t.Value;
			return false;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// With no referenced objects, deep equality is the same value check as SameContent,
			// ignoring both add-on maps.
			return SameContent(item);
		}
	}
}
