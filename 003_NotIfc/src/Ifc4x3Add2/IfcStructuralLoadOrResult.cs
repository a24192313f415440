/*
 * Abstract layer between IfcStructuralLoad and concrete loads or results; it passes database, id,
 * name and content hash to its base and adds no referenced ids.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcStructuralLoadOrResult : IfcStructuralLoad
    {
        protected IfcStructuralLoadOrResult(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, name_1, contentHash)
        {
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
