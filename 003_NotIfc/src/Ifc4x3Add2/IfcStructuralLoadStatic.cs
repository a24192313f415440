using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 // Note: Namespace is used by exporter
{
    /// <remarks>From IFC4 documentation:
    /// <para>IfcStructuralLoadStatic is a combination or a state of actions or actions causing effects upon the structure with time invariant magnitude and position.</para>
    /// <para>The structural load may either emanate from gravity or from other causes like support settlement or prestressing.</para>
    /// <para>Static loads, which may also be considered quasi-static in nature, are limited to those objects which do not change location on the structure.</para>
    /// </remarks>
    public abstract class IfcStructuralLoadStatic : IfcStructuralLoadOrResult
    {  
        /// <summary>
        /// Abstract base; it adds no attributes and only passes name and content hash up.
        /// </summary>
        protected IfcStructuralLoadStatic(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, name_1, contentHash)
        {          
        }
        
        /// <summary>
        /// Adds no references of its own, so only the base references are returned.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }
}
