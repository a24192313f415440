using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Generalization of the simple analytic surfaces that are placed by a position and orientation.
  /// </summary>
  public abstract class IfcElementarySurface : IfcSurface
  {
    /// <summary>
    /// Position and orientation of the elementary surface.
    /// </summary>
    public readonly Entry<IfcId> Position;

    #region Constructor

    /// <summary>
    /// Realization of an IfcElementarySurface.
    /// </summary>
    protected IfcElementarySurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) :
      base(database, id, contentHash)
    {
      // Position is stored as an id that refers to the placement entity.
      Position = position_1;
    }

    #endregion

    #region Methods

    /// <summary>
    /// List of IfcIds this entity references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // This override does not call the base method; it yields Position only when set and not
      // null.
      if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
        yield return Position.Value;
    }

    #endregion
  }
}
