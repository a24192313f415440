using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// The seventh order polynomial spiral developed here is used to describe the geometry of highway and railway alignments.
	/// Geometric design speeds as high as 120 miles per hour (200 kilometers per hour) must be considered in the design. 
	/// The spiral described by this seventh order parabola fulfills all required conditions that have to be considered as constraints. 
	/// The spiral fits smoothly into circular arcs. It is continuous over all orders of derivatives except at points L1, L2 
	/// and L3 the seventh derivative (Slach geometrical meaning is 'Ruck'/'Pulse').
	/// </para>
	/// <para>
	/// F(x) = ConstantTerm + LinearTerm * x + QuadraticTerm * x^2 + CubicTerm * x^3 + QuarticTerm * x^4 + QuinticTerm * x^5 + SexticTerm * x^6 + SepticTerm * x^7
	/// </para>
	/// <para>
	/// NOTE It is in theory possible to create more complicated Spiral formulas with additional X^O-order terms, whereby considering other 
	/// aspects that might influence the final alignments. This might be numerically problematic and is not recommended by specialists in 
	/// the field of alignment design.
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class SeventhOrderPolynomialSpiral : Spiral
	{
		/// <summary>
		/// Septic (^7) term of the polynomial.
		/// </summary>
		public readonly double? SepticTerm;

		/// <summary>
		/// Sextic (^6) term of the polynomial.
		/// </summary>
		public readonly double? SexticTerm;

		/// <summary>
		/// Quintic (^5) term of the polynomial.
		/// </summary>
		public readonly double? QuinticTerm;

		/// <summary>
		/// Quartic (^4) term of the polynomial.
		/// </summary>
		public readonly double? QuarticTerm;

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

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.SeventhOrderPolynomialSpiral; } }

		public SeventhOrderPolynomialSpiral(Ifc4x3Add2.IfcSeventhOrderPolynomialSpiral item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.SepticTerm.HasValue ? item.SepticTerm.Value : null, item.SexticTerm.HasValue ? item.SexticTerm.Value : null, item.QuinticTerm.HasValue ? item.QuinticTerm.Value : null, item.QuarticTerm.HasValue ? item.QuarticTerm.Value : null, item.CubicTerm.HasValue ? item.CubicTerm.Value : null, item.QuadraticTerm.HasValue ? item.QuadraticTerm.Value : null, item.LinearTerm.HasValue ? item.LinearTerm.Value : null, item.ConstantTerm.HasValue ? item.ConstantTerm.Value : null) { }
		/// <summary>
		/// Stores the eight coefficients exactly as given, keeping null for an omitted term. In
		/// this file only Spawn calls it.
		/// </summary>
		SeventhOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? septicTerm, double? sexticTerm, double? quinticTerm, double? quarticTerm, double? cubicTerm, double? quadraticTerm, double? linearTerm, double? constantTerm)
			: base(version, ifcId, position)
		{
			this.SepticTerm = septicTerm;
			this.SexticTerm = sexticTerm;
			this.QuinticTerm = quinticTerm;
			this.QuarticTerm = quarticTerm;
			this.CubicTerm = cubicTerm;
			this.QuadraticTerm = quadraticTerm;
			this.LinearTerm = linearTerm;
			this.ConstantTerm = constantTerm;
		}

		/// <summary>
		/// Creates the spiral in an Ifc4x3Add2 model; every other version throws. SepticTerm is a
		/// plain double because it is always written as a value, while every lower-order term may
		/// be null and is then omitted. Example: SepticTerm 0.5, LinearTerm 1 and all other terms
		/// 0, at x = 2, gives F = 0.5 * 128 + 1 * 2 = 66.
		/// </summary>
		public static SeventhOrderPolynomialSpiral Spawn(Database db, IfcId position, double septicTerm, double? sexticTerm, double? quinticTerm, double? quarticTerm, double? cubicTerm, double? quadraticTerm, double? linearTerm, double? constantTerm)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSeventhOrderPolynomialSpiral does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSeventhOrderPolynomialSpiral does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Arguments run from the septic term down to the constant term, matching the
					// field order. All are doubles, so a shifted position still compiles. The 0
					// paired with DataEntry.Null only fills the payload slot; the Null tag marks
					// the term as omitted, so an explicit 0.0 stays distinct from an omitted term.
					Ifc4x3Add2.IfcSeventhOrderPolynomialSpiral item = Ifc4x3Add2.IfcSeventhOrderPolynomialSpiral.Spawn(db.Database4x3Add2,
						((!position.IsNull) ? new Entry<IfcId>(DataEntry.Value, position) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						new Entry<double>(DataEntry.Value, septicTerm),
						((sexticTerm != null) ? new Entry<double>(DataEntry.Value, sexticTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((quinticTerm != null) ? new Entry<double>(DataEntry.Value, quinticTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((quarticTerm != null) ? new Entry<double>(DataEntry.Value, quarticTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((cubicTerm != null) ? new Entry<double>(DataEntry.Value, cubicTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((quadraticTerm != null) ? new Entry<double>(DataEntry.Value, quadraticTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((linearTerm != null) ? new Entry<double>(DataEntry.Value, linearTerm.Value) : new Entry<double>(DataEntry.Null, 0)),
						((constantTerm != null) ? new Entry<double>(DataEntry.Value, constantTerm.Value) : new Entry<double>(DataEntry.Null, 0))
					);
					// Omitted terms stay null in the wrapper; they are not replaced by the 0
					// placeholder.
					return (new SeventhOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, position, septicTerm, sexticTerm, quinticTerm, quarticTerm, cubicTerm, quadraticTerm, linearTerm, constantTerm));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
