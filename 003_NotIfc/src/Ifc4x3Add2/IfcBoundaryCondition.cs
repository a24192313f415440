/*
 * Abstract base for boundary conditions; it holds an optional name reference and lists that name
 * as a referenced id only when it is set.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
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
            // Both the Data tag and the null id are checked, so a null entry yields nothing.
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
        }
    }
}
