using Obtevia.MicroIfc;
using static NotIfc.ImportIO;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// <para _locid="IfcMassFlowRateMeasure0">A measure of mass per time interval. The number of units of mass that pass a given point per unit of time.</para>
	/// <para _locid="notes"><i>IFC Specification: </i>Values are in kg per sec.</para>
	/// </summary>
	public sealed class IfcMassFlowRateMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() { return IfcClassId.IfcMassFlowRateMeasure; }
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMassFlowRateMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// No range is enforced, so any double is valid.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}

		/// <summary>
		/// Construction here registers the instance in db. This is the path AddCopyTo takes.
		/// </summary>
		private IfcMassFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value) 
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor does not register the instance. Spawn builds its lookup probe with it
		/// and a null database.
		/// </summary>
		private IfcMassFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		///  <para><i>Return the IfcMassFlowRateMeasure with the specified value from the specified database,
		///  adding a new one if none exists yet.</i></para>
		/// </summary>
		///  <param name="db">The <see cref="IfcDatabase"/> to look in or add a IfcMassFlowRateMeasure to</param>
		///  <param name="value">The measure value.</param>
		///  <returns>The existing or new IfcMassFlowRateMeasure</returns>
		public static IfcMassFlowRateMeasure Spawn(IfcDatabase db, double value)
		{
			// The same hash serves both the probe and the new instance, so it is calculated only
			// once.
			uint contentHash = ImportIO.ContentHash(value);
			// Lookup compares against existing entries without adding the probe.
			var existing = db.ExistingIfcId(new IfcMassFlowRateMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMassFlowRateMeasure)(db.GetObject(existing.First()));
			// The id is one below the smallest existing id. For example, a minimum of -10 gives
			// -11, so existing ids are never reused.
			var val =new IfcMassFlowRateMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			val.AddToDatabase();
			return val; 
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy takes the mapped id and registers itself in the other database.
			new IfcMassFlowRateMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
		}

		public override string ToString()
		{
			return "IFCMASSFLOWRATEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Only another instance of this type with an exactly equal double matches.
			if (item != null && item is IfcMassFlowRateMeasure it)
				return this.Value == it.Value;
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// With no referenced ids, the deep hash equals the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
	}
} // Ifc4x3Add2
