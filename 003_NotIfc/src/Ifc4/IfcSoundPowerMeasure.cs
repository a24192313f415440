/*
 * Represents a sound power value as one read-only double stored in an IfcDatabase, with no links
 * to other objects. Spawn avoids duplicates by asking the database for an object with the same
 * value and hash; otherwise it adds a new one with an id just below the current minimum.
 * AddCopyTo, SpawnDeepCopyTo and the Same methods all work from that single value and the hash
 * computed from it.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcSoundPowerMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSoundPowerMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcSoundPowerMeasure; } }
		public double GetData { get { return Value; } }
		/// <summary>
		/// Every double is accepted, and the database parameter is unused.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		internal IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		private IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcSoundPowerMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once here and passed to both the probe and the new object, so
			// neither recomputes it.
			var contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSoundPowerMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			if (existing != null) return (IfcSoundPowerMeasure)db.GetObject(existing.First());
			var r = new IfcSoundPowerMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Builds and registers the copy in other under the id IfcIdCopy derives from map;
			// unlike SpawnDeepCopyTo, this path does no deduplication.
			new IfcSoundPowerMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcSoundPowerMeasure.Spawn(target, Value);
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
			return "IFCSOUNDPOWERMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		/// <summary>
		/// SameData and SameContent coincide because the value is the only data.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSoundPowerMeasure other)
			{
				return Value == other.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// The deep hash equals ContentHash, which depends only on the value, so equal values hash
		/// alike as DeepEquals requires.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
		#endregion Same
	}
}
