/*
 * Abstract base for predefined property sets. It passes the global id, owner history, name and
 * description straight to IfcPropertySetDefinition and adds no attributes or references of its
 * own.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcPreDefinedPropertySet : IfcPropertySetDefinition
	{
		protected IfcPreDefinedPropertySet(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
		  : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
    }
    #region Computed values
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    #endregion
  }
}
