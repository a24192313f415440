/*
 * Represents a sectional area integral as an immutable double held in an IfcDatabase under an
 * IfcId, with a content hash taken once at construction. Spawn looks for an equal object first and
 * adds one only when none exists. SpawnDeepCopyTo uses that same path for a target database and
 * records the id mapping. Being a leaf, it reports no referenced ids, no add-ons and nothing to
 * attach.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

	public sealed class IfcSectionalAreaIntegralMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {
		public readonly double Value;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionalAreaIntegralMeasure; }
		public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcSectionalAreaIntegralMeasure; } }
		public double GetData { get { return Value; } }
		public static bool ValidData(IfcDatabase database, double value) { return true; }
		
		internal IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Only assigns fields through the base; unlike the internal constructor it does not
		/// register, so Spawn decides when AddToDatabase runs.
		/// </summary>
		private IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
		{
			Value = value;
		}

		public static IfcSectionalAreaIntegralMeasure Spawn(IfcDatabase db, double value)
		{
			var contentHash = ImportIO.ContentHash(value);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSectionalAreaIntegralMeasure(null, NotIfc.IfcId.Null, value, contentHash));
			if (existing != null) return (IfcSectionalAreaIntegralMeasure)db.GetObject(existing.First());
			// The id is one less than MinIfcId, e.g. 0 becomes -1 and -7 becomes -8, placing the
			// new object below the value MinIfcId reports.
			var r = new IfcSectionalAreaIntegralMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			r.AddToDatabase();
			return r;
		}

		#region Conversion
		#endregion Conversion

		#region Tree
		public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The target id comes from IfcIdCopy using the map, and the internal constructor
			// registers the copy in other.
			new IfcSectionalAreaIntegralMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var spawned = IfcSectionalAreaIntegralMeasure.Spawn(target, Value);
				map.Add(IfcId, spawned.IfcId);
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		#endregion Tree

		#region Write
		public override string ToString()
		{
			return "IFCSECTIONALAREAINTEGRALMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}
		#endregion Write

		#region Same
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSectionalAreaIntegralMeasure other)
			{
				return Value == other.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }
		/// <summary>
		/// Ignores both add-on maps and the callAsAddOn flag, reducing to SameContent; this agrees
		/// with DeepHash, which returns the stored content hash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { return SameContent(item); }
		#endregion Same
	}
}
