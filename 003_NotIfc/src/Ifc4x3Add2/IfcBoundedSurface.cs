/*
 * Abstract base for bounded surfaces: it adds no attributes, passes id and content hash to
 * IfcSurface, and reports no referenced ids.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcBoundedSurface : IfcSurface
    {
        protected IfcBoundedSurface(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) {
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            return Enumerable.Empty<IfcId>();
        }
    }
}
