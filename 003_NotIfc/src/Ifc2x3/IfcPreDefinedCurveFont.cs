/*
 * Abstract predefined item that serves as a curve-font selection, passing its name and hash to
 * IfcPreDefinedItem unchanged.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcPreDefinedCurveFont : IfcPreDefinedItem, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect, IIfcBase, System.IEquatable<IIfcBase>
  {

    protected IfcPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
          : base(database, id, name_1, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
  }
}
