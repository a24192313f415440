using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcMassDensityMeasure0">A measure of the mass of the object with respect to volume.</para>
	/// <para _locid="homogeneity">For a homogenous solid, the ratio of the total mass to the total volume. For a non-homogenous solid, the limit of the ratio of mass to volume for volume tending to zero around a point.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in kg per cubic metre.</para>
	/// </summary>
	public sealed class IfcMassDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMassDensityMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMassDensityMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Every double passes, including zero and negative values. The database argument is not
		/// read.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Building through this constructor also adds the instance to db. AddCopyTo depends on
		/// this.
		/// </summary>
		private IfcMassDensityMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Unlike the 3-argument form, this constructor leaves the instance outside any database.
		/// That lets Spawn use it as a probe for lookup.
		/// </summary>
		private IfcMassDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcMassDensityMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcMassDensityMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcMassDensityMeasure</returns>
		public static IfcMassDensityMeasure Spawn(IfcDatabase db, double value)
		{
			// Computing the hash once avoids hashing the same value twice, for the probe and then
			// for the stored instance.
			uint contentHash = ImportIO.ContentHash(value);
			// The probe is not registered. Only an equal value that already exists in db is
			// returned.
			var existing = db.ExistingIfcId(new IfcMassDensityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMassDensityMeasure)(db.GetObject(existing.First()));
			// Ids for new values count downward from the current minimum. For example, a minimum
			// of -1 yields -2.
			var val =new IfcMassDensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id is remapped before the copy registers itself in the other database.
			new IfcMassDensityMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMASSDENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Equality is exact on the double, so 0.0 and -0.0 match because they compare equal.
			if (item != null && item is IfcMassDensityMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// The value holds no references, so its content hash fully determines its deep hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
