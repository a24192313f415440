/*
 * Abstract base for predefined colours. It adds only the colour and fill-style select interfaces
 * to IfcPreDefinedItem, so its referenced ids are just the base's Name id.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcPreDefinedColour : IfcPreDefinedItem, IIfcColour, IIfcFillStyleSelect, IIfcBase, IEquatable<IIfcBase>
	{
		protected IfcPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
		  : base( database, id, name_1, contentHash)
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
