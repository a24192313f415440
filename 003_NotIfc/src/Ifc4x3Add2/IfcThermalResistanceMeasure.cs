// --------------------------------------------------------
// -------- This file contains GENERATED code. ------------
// -------- DON'T EDIT, unless you are an expert! ---------
// --------------------------------------------------------

using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcThermalResistanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal // 905, IReal
	{
		/// <summary>
		/// The only state besides what IfcBase holds; everything else in the class reads from it.
		/// </summary>
		public readonly double Value;
		
		public override IfcClassId ClassId()
		
		{
			return IfcClassId.IfcThermalResistanceMeasure;
		}
		
		public DefinedTypeEnum DefinedType
		{ get { return DefinedTypeEnum.IfcThermalResistanceMeasure; } }
		
		public double GetData
		{ get { return this.Value; } }

		/// <summary>
		/// No check is made; callers get true whatever value they pass.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		/// <summary>
		/// Chains to the four-argument constructor with a freshly computed hash, then adds itself
		/// to db.
		/// </summary>
		private IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value)
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value, UInt32 contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcThermalResistanceMeasure Spawn (IfcDatabase db, double value)
		{
			UInt32 hash = ImportIO.ContentHash(value);
			// A throwaway instance carries value and hash into ExistingIfcId; it is never
			// registered because this constructor overload skips AddToDatabase.
			var pk = db.ExistingIfcId(new IfcThermalResistanceMeasure(null, IfcId.Null, value, hash));
			if (pk != null)
			{
				// Takes the first of the returned ids; the cast requires that id to name an object
				// of this class.
				var v = (IfcThermalResistanceMeasure)db.GetObject(pk.First());
				return v;
			}
			var o = new IfcThermalResistanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			// Without this call the new object would have an id but would not be in db.
			o.AddToDatabase();
			return o;
		}

		/// <summary>
		/// Empty because a double holds no ids of other objects.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var k = new IfcThermalResistanceMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), this.Value);
		}

		public override string ToString()
		{
			// E.g. a Value of 2.5 produces the keyword followed by ImportIO.ToIfcString(2.5) in
			// parentheses.
			return "IFCTHERMALRESISTANCEMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
		}

		/// <summary>
		/// Delegates to SameContent, so data equality and content equality are the same test for
		/// this type.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;

			var o = item as IfcThermalResistanceMeasure;
			if (o == null) return false;

			if (Value != o.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return this.ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return this.SameContent(item); // Inline values have no external references
		}
	}
}
