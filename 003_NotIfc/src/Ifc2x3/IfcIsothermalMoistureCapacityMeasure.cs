/*
 * Wraps a double as an isothermal moisture capacity measure and stores it as a leaf entity in an
 * IfcDatabase. Instances come only from Spawn, which reuses an equal entity the database already
 * holds, or from AddCopyTo when copying into another database. Nothing in the entity points at
 * other entities, so the traversal methods return empty sequences and the deep comparison members
 * reduce to the stored hash and a value check.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcIsothermalMoistureCapacityMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcIsothermalMoistureCapacityMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		private IfcIsothermalMoistureCapacityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcIsothermalMoistureCapacityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcIsothermalMoistureCapacityMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			// The lookup needs a complete instance to compare against, so a throwaway one is built
			// with no database and IfcId.Null; only the matched ids, if any, leave this call.
			var ide = db.ExistingIfcId(new IfcIsothermalMoistureCapacityMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcIsothermalMoistureCapacityMeasure)db.GetObject(ide.First());
			}
			// Registration is an explicit step here because the four-argument constructor does not
			// add itself to a database.
			var newObj = new IfcIsothermalMoistureCapacityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcIsothermalMoistureCapacityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCISOTHERMALMOISTURECAPACITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcIsothermalMoistureCapacityMeasure i)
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
