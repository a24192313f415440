using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcModulusOfLinearSubgradeReactionMeasure0">A measure of the translational stiffness of a spring used to simulate soil.</para>
	/// <para _locid="definition">It expresses the ratio between pressure exerted at a point on a surface and the settlement (i.e., the depth of penetration into the surface) at that point.</para>
	/// </summary>
	public sealed class IfcModulusOfLinearSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcModulusOfTranslationalSubgradeReactionSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfLinearSubgradeReactionMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcModulusOfLinearSubgradeReactionMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Any double is accepted, so validation always succeeds.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// This overload adds the instance to db immediately. It is the path used for copies.
		/// </summary>
		private IfcModulusOfLinearSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload does not register the instance. Spawn uses it with a null database so the
		/// lookup probe never becomes part of any model.
		/// </summary>
		private IfcModulusOfLinearSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcModulusOfLinearSubgradeReactionMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcModulusOfLinearSubgradeReactionMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcModulusOfLinearSubgradeReactionMeasure</returns>
		public static IfcModulusOfLinearSubgradeReactionMeasure Spawn(IfcDatabase db, double value)
		{
			// One hash is shared by the probe and by a possible new instance.
			uint contentHash = ImportIO.ContentHash(value);
			// An equal existing value is reused, so each distinct stiffness value appears at most
			// once per database.
			var existing = db.ExistingIfcId(new IfcModulusOfLinearSubgradeReactionMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcModulusOfLinearSubgradeReactionMeasure)(db.GetObject(existing.First()));
			// The id is one less than the current minimum. For example, a minimum of -2 gives -3,
			// so it cannot clash with an existing id.
			var val =new IfcModulusOfLinearSubgradeReactionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The id is mapped for the target database, and the 3-argument constructor registers
			// the copy there.
			new IfcModulusOfLinearSubgradeReactionMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMODULUSOFLINEARSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The values must be exactly equal doubles. Instances of other types never match, even
			// those sharing the same select interface.
			if (item != null && item is IfcModulusOfLinearSubgradeReactionMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Since nothing is referenced, the deep hash is the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
