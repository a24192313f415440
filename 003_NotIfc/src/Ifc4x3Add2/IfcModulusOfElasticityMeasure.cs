using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcModulusOfElasticityMeasure0">A measure that is expressed as the calculated or experimentally verified constant value, which is a measure of the relation between elastic deformation and stress.</para>
	/// <para _locid="modulusofelasticity">In terms of axial stress and linear strain, it is expressed as the ratio of the unit stress Sigma to the unit longitudinal strain epsilon1.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in Pascals (Newtons per square metre).</para>
	/// </summary>
	public sealed class IfcModulusOfElasticityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfElasticityMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcModulusOfElasticityMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Any double passes. The database is not consulted.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// This constructor registers the instance in db on creation. AddCopyTo uses it to place
		/// copies in another database.
		/// </summary>
		private IfcModulusOfElasticityMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor does not register the instance. That is what allows Spawn to build a
		/// throwaway probe with a null database to test whether an equal value exists.
		/// </summary>
		private IfcModulusOfElasticityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcModulusOfElasticityMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcModulusOfElasticityMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcModulusOfElasticityMeasure</returns>
		public static IfcModulusOfElasticityMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once here and handed to both constructors that need it.
			uint contentHash = ImportIO.ContentHash(value);
			// Lookup goes by content, so equal moduli share one stored instance per database.
			var existing = db.ExistingIfcId(new IfcModulusOfElasticityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcModulusOfElasticityMeasure)(db.GetObject(existing.First()));
			// The next id is the current minimum minus one. For example, a minimum of -20 produces
			// -21.
			var val =new IfcModulusOfElasticityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy is given the mapped id and is added to the other database by the 3-argument
			// constructor.
			new IfcModulusOfElasticityMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMODULUSOFELASTICITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Equality is exact on the double. Null or another type yields false.
			if (item != null && item is IfcModulusOfElasticityMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// No referenced objects exist, so the deep hash is just the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
