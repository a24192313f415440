/*
 * Represents a label whose text is not held directly: Value is the id of a separate string entity
 * in the same IfcDatabase, and String resolves it through Database.GetString. Spawn and
 * SameContent treat two labels as equal only when they point at the same id. DeepHash and
 * DeepEquals compare the resolved text instead, so labels that refer to different string entities
 * with equal text are deep-equal. Copying maps both the label's own id and the referenced id.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcLabel : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcConditionCriterionSelect, IIfcSimpleValue, IIfcValue, IValue, IString
	{
		/// <summary>
		/// This is the id of the string entity, not the text; the content hash, the Spawn lookup
		/// and SameContent all work on this id.
		/// </summary>
		public readonly IfcId Value;
		public string String => Database.GetString(Value);
		public override IfcClassId ClassId () { return IfcClassId.IfcLabel; }
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLabel;
		public string GetData => String;
		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			return true;
		}
		private IfcLabel(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLabel(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}
		public static IfcLabel Spawn(IfcDatabase db, IfcId value)
		{
			var hc = ImportIO.ContentHash(value);
			var ide = db.ExistingIfcId(new IfcLabel(null, IfcId.Null, value, hc));
			if (ide != null)
			{
				return (IfcLabel)db.GetObject(ide.First());
			}
			var newObj = new IfcLabel(db, new IfcId(db.MinIfcId() - 1), value, hc);
			newObj.AddToDatabase();
			return newObj;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The single outgoing reference, which exposes the string entity to code that walks
			// references.
			return new[] { Value };
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLabel(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
		}
		public override string ToString()
		{
			// Prints through the string entity's own ToString rather than through String.
			var data = Database.GetObject(Value);
			return "IFCLABEL(" + data.ToString() + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcLabel i)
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
			return SharedExtensions.ContentHash(String);
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is IfcLabel i)
			{
				return String == i.String;
			}
			return false;
		}
	}
}
