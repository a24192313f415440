/*
 * Represents a curve given by polynomial coefficient lists for X, Y and Z relative to a position
 * reference, read from or written to an Ifc4x3Add2 model. The three lists are independent, and
 * each may be null when absent. Spawn stores the record and returns a wrapper that holds the
 * caller's own collections.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A polynomial curve is a curve, which is defined by polynomial equations for its coordinates, using a common parameter value.
	/// </summary>
	public sealed class PolynomialCurve : Curve
	{
		public readonly IfcId Position;
		/// <summary>
		/// Null when the record has no X coefficient list; Spawn keeps an empty list as a present,
		/// empty value rather than turning it into null.
		/// </summary>
		public readonly ReadOnlyCollection<double> CoefficientsX;
		public readonly ReadOnlyCollection<double> CoefficientsY;
		public readonly ReadOnlyCollection<double> CoefficientsZ;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.PolynomialCurve;

		public PolynomialCurve(IfcPolynomialCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null,
			item.CoefficientsX.HasValue ? item.CoefficientsX.Value : null,
			item.CoefficientsY.HasValue ? item.CoefficientsY.Value : null,
			item.CoefficientsZ.HasValue ? item.CoefficientsZ.Value : null)
		{

		}

		private PolynomialCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, ReadOnlyCollection<double> coefficientsX, 
			ReadOnlyCollection<double> coefficientsY, ReadOnlyCollection<double> coefficientsZ) : base(version, ifcId)
		{
			Position = position;
			CoefficientsX = coefficientsX;
			CoefficientsY = coefficientsY;
			CoefficientsZ = coefficientsZ;
		}

		public static PolynomialCurve Spawn(Database db, IfcId position, ReadOnlyCollection<double> coefficientsX,
			ReadOnlyCollection<double> coefficientsY, ReadOnlyCollection<double> coefficientsZ)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcPolynomialCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcPolynomialCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						// Only null lists become Null entries; an empty list is stored as a
						// present value with zero coefficients, and an IfcId.Null position is left
						// unset.
						var ifc23 = IfcPolynomialCurve.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
							coefficientsX == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coefficientsX),
							coefficientsY == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coefficientsY),
							coefficientsZ == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coefficientsZ));
						// The wrapper holds the same ReadOnlyCollection instances the caller
						// passed, together with the identifier of the newly stored record.
						return new PolynomialCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, position, coefficientsX, coefficientsY, coefficientsZ);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
