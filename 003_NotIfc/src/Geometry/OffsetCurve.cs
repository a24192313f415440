/*
 * Abstract base for offset curves that keeps the basis curve reference shared by its subclasses,
 * which set it through the protected constructor.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: An offset curve is a curve which is offset from a basis curve.
	/// </summary>
	public abstract class OffsetCurve : Curve
	{
		public readonly IfcId BasisCurve;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.OffsetCurve;

		public OffsetCurve(IfcOffsetCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null)
		{

		}

		protected OffsetCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve) : base(version, ifcId)
		{
			BasisCurve = basisCurve;
		}

		/// <summary>
		/// Never returns: the entity is missing from the two older schemas and abstract in
		/// Ifc4x3Add2, so every branch throws. New records must come from a subclass's Spawn, such
		/// as the one for offset curves by distances.
		/// </summary>
		public static OffsetCurve Spawn(Database db, IfcId basisCurve)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcOffsetCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcOffsetCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { throw new System.Exception("Ifc4x3Add2.IfcOffsetCurve is abstract."); }
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
