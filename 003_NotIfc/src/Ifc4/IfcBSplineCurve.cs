/*
 * Holds the attributes that all B-spline curve entities share as Entry values, which derived
 * classes fill once through the protected constructor, and reports which other entities the curve
 * refers to.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{

  public abstract class IfcBSplineCurve : IfcBoundedCurve
  {
    public readonly Entry<int> Degree;

    public readonly Entry<ReadOnlyCollection<IfcId>> ControlPointsList;

    public readonly Entry<IfcBSplineCurveForm> CurveForm;

    public readonly Entry<LOGICAL> ClosedCurve;

    public readonly Entry<LOGICAL> SelfIntersect;

    protected IfcBSplineCurve( IfcDatabase database , IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, uint contentHash ) 
      : base(database , id, contentHash)
    {
      Degree = degree_1;
      ControlPointsList = controlPointsList_2;
      CurveForm = curveForm_3;
      ClosedCurve = closedCurve_4;
      SelfIntersect = selfIntersect_5;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The control points count only when the list holds a value. Null ids inside it are skipped,
      // so a list of three ids with one null yields two.
      if (ControlPointsList.Data == DataEntry.Value && ControlPointsList.Value != null)
      {
        foreach (IfcId e in ControlPointsList.Value.Where(id => !id.IsNull))
          yield return e;
      }
      yield break;
    }
  }
}
