/*
 * Holds one int as an integer value entity inside an IfcDatabase, deduplicated by content: Spawn
 * looks for an existing entity with the same hash and value before creating one. AddCopyTo copies
 * the entity into another database under an id translated through the caller's map. Comparisons
 * look only at the type and the stored number.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcInteger : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcSimpleValue, IIfcValue, IValue, IInteger
	{
		public readonly int Value;
		public override IfcClassId ClassId () { return IfcClassId.IfcInteger; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcInteger;
		public int GetData => Value;
		public static bool ValidData(IfcDatabase database, int value)
		{
			return true;
		}
		private IfcInteger(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcInteger(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcInteger Spawn(IfcDatabase db, int value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcInteger(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcInteger)db.GetObject(ide.First());
			}
			// New ids count downward, one below what MinIfcId returns: if it returns -7, this
			// entity gets -8.
			var newObj = new IfcInteger(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcInteger(other, this.IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCINTEGER(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// A different wrapper holding the same number does not match, so
			// IfcIntegerCountRateMeasure(5) compared with IfcInteger(5) gives false.
			if (item is IfcInteger i)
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
