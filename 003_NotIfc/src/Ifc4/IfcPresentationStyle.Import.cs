/*
 * Abstract base for style entities that stores an optional Name reference, passes the database, id
 * and content hash to IfcBase, and reports the name as a reference only when it holds a non-null
 * value.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    public abstract class IfcPresentationStyle : IfcBase, IIfcStyleAssignmentSelect
    {
        protected IfcPresentationStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
        }

        public readonly Entry<IfcId> Name;

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
            {
                yield return Name.Value;
            }
        }
    }
}
