using System.Collections.Generic;

#pragma warning disable 1591 // Disable missing comments

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Base for solid primitives whose only own attribute is Position; concrete subclasses supply the
  /// class id, hashing and comparison.
  /// </summary>
  public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem,IIfcBooleanOperand,IIfcBase,System.IEquatable<IIfcBase>,IIfcCsgSelect
  {
    public readonly Entry<IfcId> Position;

    /** 
     * <summary>This is the only acceptable constructor for IfcCsgPrimitive3D in a mutable IfcDatabase.</summary>
     */
    protected IfcCsgPrimitive3D(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, contentHash)
    {
      this.Position = position_1;
    }

    /** <summary>Return IfcIds referenced by express entry attributes of this IfcCsgPrimitive3D.</summary>
     *  <remarks>Does not include referenced by express entry set or entry list attributes.</remarks>
     */
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only a present, non-null Position yields an id, so an unset or null attribute adds nothing
      // to the enumeration.
      if(Position.Data==DataEntry.Value)
      {
        var id=Position.Value;
        if(!id.IsNull)
        { yield return Position.Value; }
      }
    }
  } // class
} // namespace
