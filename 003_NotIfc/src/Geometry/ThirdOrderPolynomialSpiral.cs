using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// The cubic parabola spiral is probably the simplest of the existing spirals. The curvature and the super-elevation transition vary linearly; 
	/// however, the third order derivative ("jerk") is not continuous, i.e., curvatures and super-elevation values within the spiral form a "jerk".
	/// </para>
	/// <para>
	/// F(x) = ConstantTerm + LinearTerm * x + QuadraticTerm * x^2 + CubicTerm * x^3
	/// </para>
	/// <para>
	/// NOTE It is in theory possible to create more complicated Spiral formulas with additional X^O-order terms, whereby considering other 
	/// aspects that might influence the final alignments. This might be numerically problematic and is not promoted in this entity definition.
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class ThirdOrderPolynomialSpiral : Spiral
	{
		/// <summary>
		/// Cubic (^3) term of the polynomial.
		/// </summary>
		public readonly double? CubicTerm;

		/// <summary>
		/// Quadratic (^2) term of the polynomial.
		/// </summary>
		public readonly double? QuadraticTerm;

		/// <summary>
		/// Linear (x) term of the polynomial.
		/// </summary>
		public readonly double? LinearTerm;

		/// <summary>
		/// Constant term of the polynomial.
		/// </summary>
		public readonly double? ConstantTerm;

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.ThirdOrderPolynomialSpiral; } }

		public ThirdOrderPolynomialSpiral(Ifc4x3Add2.IfcThirdOrderPolynomialSpiral item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.CubicTerm.HasValue ? item.CubicTerm.Value : null, item.QuadraticTerm.HasValue ? item.QuadraticTerm.Value : null, item.LinearTerm.HasValue ? item.LinearTerm.Value : null, item.ConstantTerm.HasValue ? item.ConstantTerm.Value : null) { }
		/// <summary>
		/// Stores the four coefficients as given, keeping null for any omitted lower-order term.
		/// </summary>
		private ThirdOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? cubicTerm, double? quadraticTerm, double? linearTerm, double? constantTerm)
			: base(version, ifcId, position)
		{
			this.CubicTerm = cubicTerm;
			this.QuadraticTerm = quadraticTerm;
			this.LinearTerm = linearTerm;
			this.ConstantTerm = constantTerm;
		}

		/// <summary>
		/// Creates the spiral in an Ifc4x3Add2 model; every other version throws. CubicTerm is
		/// required and always written. QuadraticTerm, LinearTerm and ConstantTerm are omitted when
		/// null. Example: CubicTerm 0.5, QuadraticTerm 0, LinearTerm 1, ConstantTerm 0, at x = 2,
		/// gives F = 0.5 * 8 + 1 * 2 = 6.
		/// </summary>
		public static ThirdOrderPolynomialSpiral Spawn(Database db, IfcId position, double cubicTerm, double? quadraticTerm, double? linearTerm, double? constantTerm)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcThirdOrderPolynomialSpiral does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcThirdOrderPolynomialSpiral does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Terms are passed from highest to lowest order, matching the field order.
					// They are all doubles, so a misordered argument compiles silently. The 0 with
					// DataEntry.Null is only a placeholder.
					Ifc4x3Add2.IfcThirdOrderPolynomialSpiral item = Ifc4x3Add2.IfcThirdOrderPolynomialSpiral.Spawn(db.Database4x3Add2,
						((!position.IsNull) ? new Entry<IfcId>(DataEntry.Value, position) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						new Entry<double>(DataEntry.Value, cubicTerm),
						((quadraticTerm != null) ? new Entry<double>(DataEntry.Value, quadraticTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((linearTerm != null) ? new Entry<double>(DataEntry.Value, linearTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((constantTerm != null) ? new Entry<double>(DataEntry.Value, constantTerm.Value) : new Entry<double>(DataEntry.Null, 0))
					);
					// Omitted terms remain null in the wrapper rather than taking the placeholder
					// 0.
					return (new ThirdOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, position, cubicTerm, quadraticTerm, linearTerm, constantTerm));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
