/*
 * Holds a linear force value as a double in an IfcDatabase entity, reused whenever the lookup
 * finds an equal one. Creation runs through Spawn, which probes the database with a detached
 * instance before allocating, or through AddCopyTo, which rebuilds the entity in another database
 * under the id IfcIdCopy derives from the map. As a leaf, it reports no references or add-on
 * targets, and its deep hash and deep equality reduce to the content hash and a value comparison.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcLinearForceMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcLinearForceMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearForceMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		private IfcLinearForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLinearForceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcLinearForceMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcLinearForceMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				// When a match exists, the probe is simply dropped and the stored entity is
				// returned.
				return (IfcLinearForceMeasure)db.GetObject(ide.First());
			}
			var newObj = new IfcLinearForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLinearForceMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			// The number text comes from ImportIO.ToIfcString, so the output follows the same
			// formatting as the other measure types written this way.
			return "IFCLINEARFORCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcLinearForceMeasure i)
			{
				return Value == i.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// Empty, because a force value attaches to no other entity.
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
