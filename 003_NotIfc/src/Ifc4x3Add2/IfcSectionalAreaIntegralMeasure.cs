/*
 * Represents a sectional area integral as one double, interned per database. Spawn hashes the
 * value and builds an unregistered probe for the database's ExistingIfcId lookup. It either
 * returns the first match or registers a new object below db.MinIfcId(). Equality, the content
 * hash and the deep hash all come from Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSectionalAreaIntegralMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcSectionalAreaIntegralMeasure;
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcSectionalAreaIntegralMeasure;

		public double GetData => Value;

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		private IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

		/// <summary>
		/// Sets Value without registering; both Spawn's probe and its new object use this path, and
		/// Spawn calls AddToDatabase itself afterwards.
		/// </summary>
		private IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
		public static IfcSectionalAreaIntegralMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> Existing = db.ExistingIfcId(new IfcSectionalAreaIntegralMeasure(null, IfcId.Null, value, contentHash));
			if (Existing != null)
				return (IfcSectionalAreaIntegralMeasure) db.GetObject(Existing.First());
			IfcSectionalAreaIntegralMeasure result = new IfcSectionalAreaIntegralMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			result.AddToDatabase();
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id comes from IfcId.IfcIdCopy(map), and the three-argument constructor adds the
			// copy to other.
			new IfcSectionalAreaIntegralMeasure(other, IfcId.IfcIdCopy(map), Value);
		}
		public override string ToString()
		{
			return "IFCSECTIONALAREAINTEGRALMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcSectionalAreaIntegralMeasure casted = item as IfcSectionalAreaIntegralMeasure;
			if (casted == null) return false;
			// Doubles are compared exactly; NaN never matches.
			if (Value != casted.Value) return false;
			return true;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// The add-on map and flag are unused because this type points at no other ids.
			return ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Repeats SameContent, so the add-on maps play no part.
			return SameContent(item);
		}
	}
}
