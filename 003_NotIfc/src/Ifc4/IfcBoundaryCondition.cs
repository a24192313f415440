/*
 * Abstract base for boundary conditions that holds one optional Name reference and reports it from
 * ReferencedIfcIds only when it is set and non-null.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
	public abstract class IfcBoundaryCondition : IfcBase
	{
		public readonly Entry<IfcId> Name;
		protected IfcBoundaryCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
			: base(database, id, contentHash)
		{
			Name = name_1;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
				yield return Name.Value;
		}
	}
}
