/*
 * Wraps a double as a length measure entity in an IfcDatabase, usable both as a measure value and
 * as a size select. Spawn returns an existing entity when the database already holds one with the
 * same hash and value, and otherwise registers a new one under a lower id. Equality and hashing
 * look only at the type and the number, because the entity refers to nothing else.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcLengthMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcMeasureValue, IIfcValue, IValue, IIfcSizeSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcLengthMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLengthMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		/// <summary>
		/// Chains to the hashing constructor, then calls AddToDatabase; AddCopyTo relies on this to
		/// register copies.
		/// </summary>
		private IfcLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcLengthMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcLengthMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcLengthMeasure)db.GetObject(ide.First());
			}
			var newObj = new IfcLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLengthMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCLENGTHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcLengthMeasure i)
			{
				// A length of 2.5 matches only another IfcLengthMeasure of 2.5; an
				// IfcLinearForceMeasure of 2.5 fails the type test first.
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
