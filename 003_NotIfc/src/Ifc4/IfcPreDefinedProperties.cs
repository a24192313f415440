/*
 * Abstract base for predefined property entities. It holds no attributes of its own and reports no
 * referenced ids, without consulting its base.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcPreDefinedProperties : IfcPropertyAbstraction
	{
		protected IfcPreDefinedProperties(IfcDatabase database, IfcId id, uint contentHash)
		  : base(database, id, contentHash)
    {
    }
    #region Computed values
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }

    #endregion
  }
}
