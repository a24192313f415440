/*
 * Represents an integer count-rate measure as an immutable int stored in an IfcDatabase entity.
 * Callers get instances through Spawn, which returns the database's existing entity for an equal
 * value or registers a new one under a lowered id. The private constructors are reached only from
 * Spawn and AddCopyTo. Because the number lives inline, the entity references no other ids and
 * attaches to nothing, and hashing and equality use the value alone.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcIntegerCountRateMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IValue, IInteger
	{
		public readonly int Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcIntegerCountRateMeasure; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIntegerCountRateMeasure;
		public int GetData => Value;
		public static bool ValidData(IfcDatabase database, int value)
		{
			return true;
		}
		private IfcIntegerCountRateMeasure(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcIntegerCountRateMeasure(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcIntegerCountRateMeasure Spawn(IfcDatabase db, int value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcIntegerCountRateMeasure(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				// The lookup may report several ids; the first one is reused and cast back to this
				// type.
				return (IfcIntegerCountRateMeasure)db.GetObject(ide.First());
			}
			var newObj = new IfcIntegerCountRateMeasure(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Builds the copy through the three-argument constructor, which registers it in other.
			// The id comes from IfcIdCopy with the shared map, and the int is carried over
			// unchanged.
			new IfcIntegerCountRateMeasure(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCINTEGERCOUNTRATEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcIntegerCountRateMeasure i)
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
			// Ignores both add-on maps and the flag: with no references, the deep hash is the
			// content hash computed at construction.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
}
