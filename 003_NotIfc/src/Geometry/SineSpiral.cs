using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// The sine spiral has a SineTerm and a ConstantTerm. In addition a LinearTerm can be added.
	/// </para>
	/// <para>
	/// F(x) = ConstantTerm + LinearTerm * x + SineTerm * Sin(x)
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class SineSpiral : Spiral
	{
		/// <summary>
		/// Sine term of the sine formula.
		/// </summary>
		public readonly double? SineTerm;

		/// <summary>
		/// Linear (x) term of the polynomial.
		/// </summary>
		public readonly double? LinearTerm;

		/// <summary>
		/// Constant term of the polynomial.
		/// </summary>
		public readonly double? ConstantTerm;

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.SineSpiral; } }

		public SineSpiral(Ifc4x3Add2.IfcSineSpiral item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SineTerm.HasValue ? item.SineTerm.Value : null, item.LinearTerm.HasValue ? item.LinearTerm.Value : null, item.ConstantTerm.HasValue ? item.ConstantTerm.Value : null) { }
		/// <summary>
		/// Stores the three terms as given, keeping null for an omitted linear or constant term.
		/// </summary>
		private SineSpiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? sineTerm, double? linearTerm, double? constantTerm)
			: base(version, ifcId, position)
		{
			this.SineTerm = sineTerm;
			this.LinearTerm = linearTerm;
			this.ConstantTerm = constantTerm;
		}

		/// <summary>
		/// Creates the spiral in an Ifc4x3Add2 model; every other version throws. SineTerm is
		/// always written; LinearTerm and ConstantTerm are omitted when null. Example: SineTerm 2,
		/// LinearTerm 0, ConstantTerm 1, at x = π/2, gives F = 1 + 0 + 2 * 1 = 3.
		/// </summary>
		public static SineSpiral Spawn(Database db, IfcId position, double sineTerm, double? linearTerm, double? constantTerm)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSineSpiral does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSineSpiral does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Order is position, sine, linear, constant. The 0 beside DataEntry.Null is
					// only a placeholder for an omitted term.
					Ifc4x3Add2.IfcSineSpiral item = Ifc4x3Add2.IfcSineSpiral.Spawn(db.Database4x3Add2,
						((!position.IsNull) ? new Entry<IfcId>(DataEntry.Value, position) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						new Entry<double>(DataEntry.Value, sineTerm),
						((linearTerm != null) ? new Entry<double>(DataEntry.Value, linearTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((constantTerm != null) ? new Entry<double>(DataEntry.Value, constantTerm.Value) : new Entry<double>(DataEntry.Null, 0))
					);
					return (new SineSpiral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, position, sineTerm, linearTerm, constantTerm));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
