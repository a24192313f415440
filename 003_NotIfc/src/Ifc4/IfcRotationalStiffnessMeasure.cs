/*
 * Wraps one rotational stiffness double as an immutable leaf object in an IfcDatabase, keyed by an
 * IfcId and a hash of the value. Spawn either returns an equal object already stored or registers
 * a new one. The copy methods reuse the internal constructor or Spawn to carry the value into
 * another database. Comparison and hashing depend on the value alone because the object references
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcRotationalStiffnessMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcRotationalStiffnessSelect, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcRotationalStiffnessMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalStiffnessMeasure; } }
		public double GetData { get { return Value; } }
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		/// <summary>
		/// Hashes the value and registers the object in db immediately; AddCopyTo relies on this to
		/// place a copy under an id it has already chosen.
		/// </summary>
		internal IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		private IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcRotationalStiffnessMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			// The probe comes from the private constructor with a null database and IfcId.Null, so
			// it is never registered, yet it carries the same value and hash for the lookup.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcRotationalStiffnessMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			if (existing != null) return (IfcRotationalStiffnessMeasure)db.GetObject(existing.First());
			// The new id is one below what MinIfcId returns, e.g. -4 gives -5, so it does not
			// clash with ids already handed out from that end.
			var r = new IfcRotationalStiffnessMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcRotationalStiffnessMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcRotationalStiffnessMeasure.Spawn(target, Value);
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
			return "IFCROTATIONALSTIFFNESSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRotationalStiffnessMeasure other)
			{
				return Value == other.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// The stored content hash serves as the deep hash, and the add-on maps are ignored since
		/// this type has no add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
		#endregion Same
	}
}
