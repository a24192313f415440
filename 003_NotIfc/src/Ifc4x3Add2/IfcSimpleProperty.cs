/*
 * Abstract base for simple properties that adds no fields and passes name, specification and
 * content hash unchanged to IfcProperty.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcSimpleProperty.
    /// </summary>
    public abstract class IfcSimpleProperty : IfcProperty
    {
        protected IfcSimpleProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, uint contentHash)
            : base
            (
                database,
                id,
                name_1,
                specification_2,
                contentHash
            )
        {
        }

        /// <summary>
        /// Reports only the inherited references, as this class adds none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
