/*
 * Stores a single double as an ion concentration measure entity and keeps one shared instance for
 * each value the lookup finds in an IfcDatabase. Spawn computes the content hash once and passes
 * it to both the lookup probe and the new entity. AddCopyTo instead lets the three-argument
 * constructor hash the value again for the target database. ToString writes the entity name in
 * capitals, then the value formatted by ImportIO.ToIfcString in parentheses.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcIonConcentrationMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcIonConcentrationMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIonConcentrationMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		private IfcIonConcentrationMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcIonConcentrationMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcIonConcentrationMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcIonConcentrationMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcIonConcentrationMeasure)db.GetObject(ide.First());
			}
			var newObj = new IfcIonConcentrationMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcIonConcentrationMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCIONCONCENTRATIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcIonConcentrationMeasure i)
			{
				// Plain double ==, so NaN never matches, not even itself, while 0.0 and -0.0
				// compare equal.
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
		/// <summary>
		/// The add-on maps and the flag play no part; deep equality is the same type-and-value test
		/// as SameContent.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
