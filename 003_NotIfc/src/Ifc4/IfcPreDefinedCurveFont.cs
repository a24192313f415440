/*
 * Abstract base for predefined curve fonts. It adds only the two curve-font select interfaces to
 * IfcPreDefinedItem and reports the same references as its base, which is at most the Name id.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcPreDefinedCurveFont : IfcPreDefinedItem, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect, IIfcBase, IEquatable<IIfcBase>
	{
		protected IfcPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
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
