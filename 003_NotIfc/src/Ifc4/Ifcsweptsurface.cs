using NotIfc;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
  /// <summary>IfcSweptSurface</summary>
  /// <remarks>TemplateType: ENTITY_ABSTRACT,
  ///ORIGINAL DATABASE TABLE:
  ///IfcSweptSurface
  ///(
  ///     SweptCurve : IfcProfileDef;
  ///     Position : IfcAxis2Placement3D;
  ///)
  ///</remarks>
  public abstract class IfcSweptSurface : IfcSurface
  {
    /// <summary>
    /// REMARK
    /// Defines the profile to be swept.
    /// </summary>
    public readonly Entry<IfcId> SweptCurve;

    /// <summary>
    /// REMARK
    /// Placement of the profile curve as defined through its position coordinate system.
    /// </summary>
    public readonly Entry<IfcId> Position;

    /// <summary>
    /// The entity is abstract, so only subclasses build it and add it to a database.
    /// </summary>
    protected IfcSweptSurface(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, uint contentHash) : base(database, id, contentHash)
    {
      SweptCurve = sweptCurve_1;
      Position = position_2;
    }

    /// <summary>
    /// Either reference is reported only when it is set and non-null, so an unset SweptCurve or
    /// Position is left out of the list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        if (SweptCurve.Data == DataEntry.Value && !SweptCurve.Value.IsNull) yield return SweptCurve.Value;
        if (Position.Data == DataEntry.Value && !Position.Value.IsNull) yield return Position.Value;
    }
  }
}
