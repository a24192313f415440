using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcMassPerLengthMeasure0">A measure of the mass (weight) per unit length (tex), useful for expressing textile weight as grams per kilometre.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in kg per m.</para>
	/// </summary>
	public sealed class IfcMassPerLengthMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMassPerLengthMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMassPerLengthMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// There is no range check, so every double value is valid.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Building through this constructor registers the instance in db, which AddCopyTo needs
		/// for the copy to land there.
		/// </summary>
		private IfcMassPerLengthMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// No registration happens here. Spawn builds its probe through this constructor with a
		/// null database and a null id.
		/// </summary>
		private IfcMassPerLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcMassPerLengthMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcMassPerLengthMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcMassPerLengthMeasure</returns>
		public static IfcMassPerLengthMeasure Spawn(IfcDatabase db, double value)
		{
			// The single hash computation is reused for the probe and for a new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// The probe only searches. Only an existing equal value is returned from db.
			var existing = db.ExistingIfcId(new IfcMassPerLengthMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMassPerLengthMeasure)(db.GetObject(existing.First()));
			// The id is one below the lowest in use. For example, -7 gives -8, keeping new ids
			// clear of existing ones.
			var val =new IfcMassPerLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id is translated through map, then the copy registers itself in the other
			// database.
			new IfcMassPerLengthMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMASSPERLENGTHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The values must be exactly equal doubles of the same type to match.
			if (item != null && item is IfcMassPerLengthMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// The deep hash equals the content hash because nothing is referenced.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
