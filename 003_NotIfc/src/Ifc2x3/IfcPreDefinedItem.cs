/*
 * Base for predefined items. It keeps a Name entry and reports that entry as a reference only when
 * it is in the Value state with a non-null id.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcPreDefinedItem : IfcBase
  {
    /// <summary>
    /// Holds an id rather than inline text, so it takes part in reference walking.
    /// </summary>
    public readonly Entry<IfcId> Name;

    protected IfcPreDefinedItem(IfcDatabase database, IfcId id,
                                Entry<IfcId> name_1,
                                uint contentHash)
    : base(database, id, contentHash)
    {
      this.Name = name_1;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value)
      {
        IfcId id = Name.Value;
        if (!id.IsNull)
        {
          yield return Name.Value;
        }
      }
    }
  }
}
