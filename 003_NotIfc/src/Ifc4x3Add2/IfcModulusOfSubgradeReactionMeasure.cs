using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcModulusOfSubgradeReactionMeasure0">A measure of the lineal or rotational stiffness of a spring to simulate soil.</para>
	/// <para _locid="definition">It expresses the ratio between pressure exerted at a point on a surface and the settlement (i.e., the depth of penetration into the surface) at that point.</para>
	/// </summary>
	public sealed class IfcModulusOfSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcModulusOfSubgradeReactionSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfSubgradeReactionMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Any double passes, with no range check and no use of the database.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// This overload registers the instance as part of construction. AddCopyTo relies on it to
		/// populate another database.
		/// </summary>
		private IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload skips registration. Spawn uses it with a null database so its probe stays
		/// outside every model.
		/// </summary>
		private IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcModulusOfSubgradeReactionMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcModulusOfSubgradeReactionMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcModulusOfSubgradeReactionMeasure</returns>
		public static IfcModulusOfSubgradeReactionMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once and passed to both the probe and any new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// Matching goes by content, so equal values in one database resolve to a single stored
			// instance.
			var existing = db.ExistingIfcId(new IfcModulusOfSubgradeReactionMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcModulusOfSubgradeReactionMeasure)(db.GetObject(existing.First()));
			// The id is one below the current minimum. For example, a minimum of -9 yields -10, so
			// no existing id is reused.
			var val =new IfcModulusOfSubgradeReactionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id is remapped through map before the copy registers itself in the other
			// database.
			new IfcModulusOfSubgradeReactionMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMODULUSOFSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The match is exact on the double and limited to this type. Null returns false.
			if (item != null && item is IfcModulusOfSubgradeReactionMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// The deep hash is the content hash because this value references nothing.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
