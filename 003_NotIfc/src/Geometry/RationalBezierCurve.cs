/*
 * Wraps a rational Bezier curve, a Bezier curve plus a weights list, for the only schema here that
 * has such an entity. There is only an Ifc2x3 constructor, and Spawn succeeds only when db.Version
 * is Ifc2x3Tc1; the other two known versions throw. The inherited curve data goes to BezierCurve,
 * and only WeightsData is held here.
 */
using NotIfc.IfcCommon;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
  public sealed class RationalBezierCurve : BezierCurve
  {
    /// <summary>
    /// Weights as read from the source entity; null when absent.
    /// </summary>
    public readonly ReadOnlyCollection<double> WeightsData;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.RationalBezierCurve;

    /// <summary>
    /// CurveForm is converted from the Ifc2x3 enumeration with Convert. A missing ClosedCurve or
    /// SelfIntersect becomes LOGICAL.NULL, and a missing Degree becomes null.
    /// </summary>
    public RationalBezierCurve(Ifc2x3.IfcRationalBezierCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.WeightsData.HasValue ? item.WeightsData.Value : null) { }
    RationalBezierCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, int? degree, ReadOnlyCollection<IfcId> controlPointsList, IfcBSplineCurveForm curveForm, LOGICAL closedCurve, LOGICAL selfIntersect, ReadOnlyCollection<double> weightsData) : base(version, ifcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect)
    {
      WeightsData = weightsData;
    }

    /// <summary>
    /// degree is a plain int, so it is always written as a value entry, and curveForm is mapped
    /// back with ConvertTo2x3. Example: a closedCurve equal to 0 is written as
    /// Entry(DataEntry.Null, LOGICAL.NULL), while the returned wrapper keeps the value that was
    /// passed in.
    /// </summary>
    public static RationalBezierCurve Spawn(Database db, int degree, ReadOnlyCollection<IfcId> controlPointsList, IfcBSplineCurveForm curveForm, LOGICAL closedCurve, LOGICAL selfIntersect, ReadOnlyCollection<double> weightsData)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          Ifc2x3.IfcRationalBezierCurve ifc2x3 = Ifc2x3.IfcRationalBezierCurve.Spawn(db.Database2x3, new Entry<int>(DataEntry.Value, degree), controlPointsList == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList), BSplineCurveFormExtensions.ConvertTo2x3(curveForm), closedCurve == 0 ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, closedCurve), selfIntersect == 0 ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect), weightsData == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Value, weightsData));
          return new RationalBezierCurve(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect, weightsData);
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          // No entity is created in the Ifc4Add2Tc1 or Ifc4x3Add2 databases; these branches throw
          // a plain Exception rather than NotImplementedException.
          throw new Exception("Ifc4Add2Tc1.IfcRationalBezierCurve does not exist.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          throw new Exception("Ifc4x3Add2.IfcRationalBezierCurve does not exist.");
        default:
          throw new System.NotImplementedException(db.Version.ToString());
      }
    }
  }
}
