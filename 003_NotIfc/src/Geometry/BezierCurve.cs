using System;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
	/// <summary>
	/// A Bezier curve, read and written only for Ifc2x3.
	/// </summary>
	public class BezierCurve : BSplineCurve
	{
		public override RepresentationItemId RepresentationItemId
		{ get { return RepresentationItemId.BezierCurve; } }

		/// <summary>
		/// The only reader is the Ifc2x3 one. A missing degree or control point list becomes null,
		/// and a missing logical becomes LOGICAL.NULL.
		/// </summary>
		public BezierCurve(Ifc2x3.IfcBezierCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }		
		// Common constructor
		protected BezierCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, int? degree, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> controlPointsList, IfcBSplineCurveForm curveForm, LOGICAL closedCurve, LOGICAL selfIntersect)
			: base(version, ifcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect)
		{
		}
		
		// Create a new
		public static new BezierCurve Spawn(Database db,
		int degree,
		System.Collections.ObjectModel.ReadOnlyCollection<IfcId> controlPointsList,
		IfcBSplineCurveForm curveForm,
		LOGICAL closedCurve,
		LOGICAL selfIntersect)
		{
			// Only Ifc2x3 can create one; the other versions throw, since the entity does not
			// exist in those schemas.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					// The degree is always written as a value. A null list and LOGICAL.NULL are
					// written as null entries, and the curve form is converted to the Ifc2x3 enum.
					var entry = NotIfc.Ifc2x3.IfcBezierCurve.Spawn(db.Database2x3, new Entry<int>(DataEntry.Value, degree), controlPointsList == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList), curveForm.ConvertTo2x3(), closedCurve == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, closedCurve), selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
					return new BezierCurve(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entry.IfcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
					throw new System.Exception("Ifc4Add2Tc1.IfcBezierCurve does not exist.");
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					throw new System.Exception("Ifc4x3Add2.IfcBezierCurve does not exist.");
				default:
					throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
