/*
 * Holds a spiral defined by quadratic, linear and constant terms, on top of the position kept by
 * the Spiral base, and writes new ones to an Ifc4x3Add2 model through Spawn. All three terms are
 * nullable when read from a record, but Spawn requires the quadratic term.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: Defines a second order polynomial spiral.
	/// </summary>
	public sealed class SecondOrderPolynomialSpiral : Spiral
	{
		/// <summary>
		/// Nullable because a record read through the public constructor may leave it unset;
		/// wrappers returned by Spawn always have a value here.
		/// </summary>
		public readonly double? QuadraticTerm;
		public readonly double? LinearTerm;
		public readonly double? ConstantTerm;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.SecondOrderPolynomialSpiral;

		public SecondOrderPolynomialSpiral(Ifc4x3Add2.IfcSecondOrderPolynomialSpiral item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.QuadraticTerm.HasValue ? item.QuadraticTerm.Value : null, item.LinearTerm.HasValue ? item.LinearTerm.Value : null, item.ConstantTerm.HasValue ? item.ConstantTerm.Value : null) { }
		private SecondOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? quadraticTerm, 
			double? linearTerm, double? constantTerm) : base(version, ifcId, position)
		{
			QuadraticTerm = quadraticTerm;
			LinearTerm = linearTerm;
			ConstantTerm = constantTerm;
		}

		/// <summary>
		/// quadraticTerm is a plain double and is always written as a Value entry, while a null
		/// linearTerm or constantTerm becomes a Null entry. For example, Spawn(db, p, 2.0, null,
		/// 0.5) stores 2.0, an unset linear term and 0.5.
		/// </summary>
		public static SecondOrderPolynomialSpiral Spawn(Database db, IfcId position, double quadraticTerm, 
			double? linearTerm, double? constantTerm)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcSecondOrderPolynomialSpiral does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcSecondOrderPolynomialSpiral does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						var ifc23 = IfcSecondOrderPolynomialSpiral.Spawn(db.Database4x3Add2,
							position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
							new Entry<double>(DataEntry.Value, quadraticTerm),
							linearTerm.HasValue ? new Entry<double>(DataEntry.Value, linearTerm.Value) : new Entry<double>(DataEntry.Null, 0d),
							constantTerm.HasValue ? new Entry<double>(DataEntry.Value, constantTerm.Value) : new Entry<double>(DataEntry.Null, 0d));
						return new SecondOrderPolynomialSpiral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, position, quadraticTerm, linearTerm, constantTerm);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
