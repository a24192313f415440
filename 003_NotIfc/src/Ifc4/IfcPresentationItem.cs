/*
 * Root for presentation items. It passes database, id and content hash to IfcBase and reports no
 * referenced ids, leaving subclasses to add their own.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcPresentationItem : IfcBase
	{
		protected IfcPresentationItem(IfcDatabase database, IfcId id, uint contentHash)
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
