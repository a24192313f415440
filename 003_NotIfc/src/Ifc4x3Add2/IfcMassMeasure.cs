using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcMassMeasure0">A measure of mass [m].</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in kg.</para>
	/// </summary>
	public sealed class IfcMassMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMassMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMassMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Any double is accepted, including negative values and zero.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// This constructor adds the instance to db. Copies between databases use it.
		/// </summary>
		private IfcMassMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor leaves the instance unregistered, so Spawn can probe with a null
		/// database without side effects.
		/// </summary>
		private IfcMassMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcMassMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcMassMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcMassMeasure</returns>
		public static IfcMassMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once and passed to both the probe and the new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// When an equal mass already exists, that instance is returned instead of a duplicate.
			var existing = db.ExistingIfcId(new IfcMassMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMassMeasure)(db.GetObject(existing.First()));
			// New ids decrease from the current minimum. For example, a minimum of -3 gives -4.
			var val =new IfcMassMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The mapped id places the copy in the other database, where the 3-argument
			// constructor registers it.
			new IfcMassMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMASSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Exact double equality is used. Null or a different type is never equal.
			if (item != null && item is IfcMassMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// No references exist, so the deep hash is the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
