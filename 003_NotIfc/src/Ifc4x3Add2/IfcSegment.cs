using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
/// <summary>HEADER: IFCSEGMENT
/// 
/// A simple curve, typically a line or a circular arc that is used as segment of a (constant width) curve. These segments can be linearly concatenated and aligned to form a composite curve. A segment can have a transition code associated with its start point.</summary>
  public abstract class IfcSegment : IfcGeometricRepresentationItem
  {
    /// <summary> IfcTransitionCode</summary>
    public readonly Entry<IfcTransitionCode> Transition;
    /// <summary>INVERSE 
    /// 
    /// Link to all IfcCompositeCurve using this IfcSegment (taking flags, such as transition code into account).</summary>
    public IEnumerable<IfcCompositeCurve> UsingCurves { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcCompositeCurve).Select(x => (IfcCompositeCurve)x).Where(x => (x.Segments.Data == DataEntry.Value && x.Segments.Value != null) && x.Segments.Value.Contains(IfcId)); }}


    /// <summary>
    /// Only subclasses construct segments; the hash is computed by the concrete subclass and passed
    /// through.
    /// </summary>
    protected IfcSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, uint contentHash) : base(database, id, contentHash)
    {
      Transition = transition_1;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The transition code holds no object references, so a bare segment reports none.
      return Enumerable.Empty<IfcId>();
    }

  }
}
