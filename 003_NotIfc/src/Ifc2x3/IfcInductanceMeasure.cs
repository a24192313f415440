/*
 * Wraps one double as an inductance measure entity held in an IfcDatabase. Spawn hashes the value,
 * looks for an equal entity already in the database and reuses it; otherwise it allocates a fresh
 * id and registers a new entity, so an equal value found by the lookup is shared rather than
 * duplicated. The value is stored inline, so the reference lists are empty, and the deep hash and
 * deep equality fall back to the plain content hash and value comparison.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcInductanceMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcInductanceMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcInductanceMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		/// <summary>
		/// AddCopyTo uses this overload: it chains to the hashing constructor and then registers
		/// itself in the given database, so a copy is live as soon as it is built.
		/// </summary>
		private IfcInductanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcInductanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcInductanceMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			// The probe has no database and a null id, and the four-argument constructor does not
			// call AddToDatabase itself, so the probe serves only the lookup.
			var ide = db.ExistingIfcId(new IfcInductanceMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcInductanceMeasure)db.GetObject(ide.First());
			}
			var newObj = new IfcInductanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcInductanceMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCINDUCTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcInductanceMeasure i)
			{
				return Value == i.Value;
			}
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
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
