using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Abstract level that only passes the shared definition attributes and the precomputed content
    /// hash through to its base.
    /// </summary>
    public abstract class IfcPropertyTemplateDefinition : IfcPropertyDefinition
    {
        /// <summary>
        /// For internal use and import
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="globalId_1"></param>
        /// <param name="ownerHistory_2"></param>
        /// <param name="name_3"></param>
        /// <param name="description_4"></param>
        protected IfcPropertyTemplateDefinition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }
        /// <summary>
        /// List of all "linked" IfcIds, for automatid import
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references of its own; subclasses extend this list.
            return base.ReferencedIfcIds();
        }
    }
}
