/*
 * Abstract base that stores an optional Name reference for predefined presentation items, and
 * reports it only when set and non-null.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcPreDefinedItem : IfcPresentationItem
	{
		public readonly Entry<IfcId> Name;
		protected IfcPreDefinedItem(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
		  : base(database, id, contentHash)
    {
			Name = name_1;
    }

#region Computed values
    /// <summary>
    /// Does not chain to the base, whose list is empty anyway.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
        yield return Name.Value;
    }
    #endregion
  }
}
