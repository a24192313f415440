using System;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Base of the B-spline curve kinds. Unset attributes read from a model are null, or
	/// LOGICAL.NULL for the logicals.
	/// </summary>
	public abstract class BSplineCurve : BoundedCurve
	{
		/// <summary>
		/// Null when the model leaves the degree unset.
		/// </summary>
		public readonly int? Degree;
		public readonly System.Collections.ObjectModel.ReadOnlyCollection<IfcId> ControlPointsList;
		public readonly IfcBSplineCurveForm CurveForm;
		public readonly LOGICAL ClosedCurve;
		public readonly LOGICAL SelfIntersect;
		
		public override RepresentationItemId RepresentationItemId
		{ get { return RepresentationItemId.BSplineCurve; } }
		
		// Common constructor
		protected BSplineCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, int? degree, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> controlPointsList, IfcBSplineCurveForm curveForm, LOGICAL closedCurve, LOGICAL selfIntersect)
			: base(version, ifcId)
		{
			this.Degree = degree;
			this.ControlPointsList = controlPointsList;
			this.CurveForm = curveForm;
			this.ClosedCurve = closedCurve;
			this.SelfIntersect = selfIntersect;
		}
		
		// Create a new
		public static BSplineCurve Spawn(Database db,
		int degree,
		System.Collections.ObjectModel.ReadOnlyCollection<IfcId> controlPointsList,
		IfcBSplineCurveForm curveForm,
		LOGICAL closedCurve,
		LOGICAL selfIntersect)
		{
			// Spawn always throws, since the entity is abstract in every supported schema;
			// instances come from concrete subtypes such as BezierCurve.Spawn.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
					throw new System.Exception("Ifc2x3Tc1.IfcBSplineCurve is abstract.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					throw new System.Exception("Ifc4Add2Tc1.IfcBSplineCurve is abstract.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					throw new System.Exception("Ifc4x3Add2.IfcBSplineCurve is abstract.");
				default:
					throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
