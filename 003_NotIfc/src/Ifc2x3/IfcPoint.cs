/*
 * Abstract base for point items that reports no referenced ids; IfcPointOnCurve and
 * IfcPointOnSurface override this to yield their basis reference.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    abstract public class IfcPoint : IfcGeometricRepresentationItem, IIfcGeometricSetSelect, IIfcPointOrVertexPoint
    {
        protected IfcPoint(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }

        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
    }
}
