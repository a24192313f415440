using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcMagneticFluxMeasure0">A measure of magnetic flux.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in webers (volt seconds, equivalently joules per ampere).</para>
	/// </summary>
	public sealed class IfcMagneticFluxMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMagneticFluxMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMagneticFluxMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Any double is accepted, so this always returns true and never depends on the database.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// This constructor registers the instance in db as soon as it is built. Copies reach
		/// another database through it.
		/// </summary>
		private IfcMagneticFluxMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor does not register the instance. Spawn relies on that to build a lookup
		/// probe without adding it to any database.
		/// </summary>
		private IfcMagneticFluxMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcMagneticFluxMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcMagneticFluxMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcMagneticFluxMeasure</returns>
		public static IfcMagneticFluxMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once and shared by the probe and by any new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// The probe has a null database and a null id, so it only describes the value being
			// searched for.
			var existing = db.ExistingIfcId(new IfcMagneticFluxMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMagneticFluxMeasure)(db.GetObject(existing.First()));
			// The new id is one below the lowest id in use, so it never collides with one. For
			// example, a minimum of -5 gives -6.
			var val =new IfcMagneticFluxMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id is mapped into the target database, and the 3-argument constructor registers
			// the copy there.
			new IfcMagneticFluxMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMAGNETICFLUXMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The values are compared as exact doubles. Any other type, or null, is never equal.
			if (item != null && item is IfcMagneticFluxMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// There are no referenced objects, so the deep hash is just the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
