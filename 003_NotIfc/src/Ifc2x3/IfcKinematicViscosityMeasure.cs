/*
 * Represents a kinematic viscosity value as a double held by an IfcDatabase entity whose identity
 * is its content. Spawn deduplicates by hash and value, and AddCopyTo reproduces the entity in
 * another database under a mapped id. SameData, SameContent and DeepEquals all answer with the
 * same type-and-value test.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcKinematicViscosityMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcKinematicViscosityMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcKinematicViscosityMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}
		/// <summary>
		/// Every copy passes through here, so the content hash is derived again from the value
		/// instead of being taken from the source entity.
		/// </summary>
		private IfcKinematicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcKinematicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcKinematicViscosityMeasure Spawn(IfcDatabase db, double value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcKinematicViscosityMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcKinematicViscosityMeasure)db.GetObject(ide.First());
			}
			// Worked case: when MinIfcId() returns 0, the new entity takes id -1.
			var newObj = new IfcKinematicViscosityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcKinematicViscosityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCKINEMATICVISCOSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcKinematicViscosityMeasure i)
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
			// The flag and the maps are unused, since a leaf value has no add-ons to fold into the
			// hash.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
