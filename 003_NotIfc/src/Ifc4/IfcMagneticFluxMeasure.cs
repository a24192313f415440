/*
 * Wraps one double as an immutable inline value that references no other records. Spawn hashes the
 * value, probes the database with an unregistered instance and reuses a matching record if one
 * exists. Otherwise it registers a new record under an id one below the database's current
 * minimum. The copy methods move the value into another database, and equality, hashing and deep
 * comparison all rest on the value alone.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Numerics;

namespace NotIfc.Ifc4 {
	public sealed class IfcMagneticFluxMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMagneticFluxMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMagneticFluxMeasure; } }
		public double GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, double value) {
			return true;
		}
		/// <summary>
		/// Registers itself as soon as it is built, without looking for an equal record. AddCopyTo
		/// depends on this, while Spawn uses the private constructor so it can check for duplicates
		/// first.
		/// </summary>
		internal IfcMagneticFluxMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
			AddToDatabase();
		}
		private IfcMagneticFluxMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash): base(db, ifcId, contentHash) {
			this.Value = value;
		}
		public static IfcMagneticFluxMeasure Spawn (IfcDatabase db, double value) {
			var cHash = ImportIO.ContentHash(value);
			// The probe has no database and a null id, so it is only compared against existing
			// records and is never added.
			var existing = db.ExistingIfcId(new IfcMagneticFluxMeasure(null, IfcId.Null, value, cHash));
			if(existing != null) return (IfcMagneticFluxMeasure) db.GetObject(existing.First());
			// New ids count downward: if MinIfcId returns -4, the new record gets -5.
			var result = new IfcMagneticFluxMeasure(db, new IfcId(db.MinIfcId() - 1), value, cHash);
			result.AddToDatabase();
			return result;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcMagneticFluxMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
		/// <summary>
		/// Ids already in the map are skipped. Because Spawn may return a record the target already
		/// holds, several source records with equal values can end up mapped to one target id.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) { if(!map.ContainsKey(IfcId)) { var result = Spawn(target, Value); map.Add(IfcId, result.IfcId); } }
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		public override string ToString() { 
			return "IFCMAGNETICFLUXMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}



		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item) {
			// Uses exact == on doubles, so NaN never matches while 0.0 and -0.0 do. Another
			// measure class holding the same number never matches either.
			if(item != null && item is IfcMagneticFluxMeasure ifc && Value == ifc.Value) return true;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();}
		/// <summary>
		/// There are no references or add-ons, so the stored content hash and SameContent serve
		/// directly as the deep hash and deep equality.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
	
	}
	
}
