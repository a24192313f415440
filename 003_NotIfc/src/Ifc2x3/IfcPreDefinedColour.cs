/*
 * Abstract predefined item that also satisfies the colour, fill-style and symbol-style selections;
 * it only forwards its name and hash to IfcPreDefinedItem.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcPreDefinedColour : IfcPreDefinedItem, IIfcColour, IIfcFillStyleSelect, IIfcBase, System.IEquatable<IIfcBase>, IIfcSymbolStyleSelect
  {

    protected IfcPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
          : base(database, id, name_1, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
  }
}
