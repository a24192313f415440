using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcModulusOfRotationalSubgradeReactionMeasure0">A measure of the rotational stiffness of a spring used to simulate soil.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Value is in NewtonMeterPerRadian.</para>
	/// </summary>
	public sealed class IfcModulusOfRotationalSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcModulusOfRotationalSubgradeReactionSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfRotationalSubgradeReactionMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// No constraint is applied, so every double is valid and the database is not read.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Creation through this overload registers the instance in db, which AddCopyTo relies on.
		/// </summary>
		private IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload never registers the instance. That lets Spawn build a probe with a null
		/// database and a null id purely for lookup.
		/// </summary>
		private IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcModulusOfRotationalSubgradeReactionMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcModulusOfRotationalSubgradeReactionMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcModulusOfRotationalSubgradeReactionMeasure</returns>
		public static IfcModulusOfRotationalSubgradeReactionMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once and reused for both the probe and a new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// If db already holds an equal value, that instance is returned and no duplicate is
			// added.
			var existing = db.ExistingIfcId(new IfcModulusOfRotationalSubgradeReactionMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcModulusOfRotationalSubgradeReactionMeasure)(db.GetObject(existing.First()));
			// New ids step down from the lowest existing id. For example, a minimum of -4 gives
			// -5.
			var val =new IfcModulusOfRotationalSubgradeReactionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The mapped id is used, and the copy registers itself in the other database.
			new IfcModulusOfRotationalSubgradeReactionMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Equality needs the same type and an exactly equal double. Null is never equal.
			if (item != null && item is IfcModulusOfRotationalSubgradeReactionMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Without references, the deep hash reduces to the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
