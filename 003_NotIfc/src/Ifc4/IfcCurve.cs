/*
 * Abstract base for curves that passes the content hash up and reports no referenced ids of its
 * own.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public abstract class IfcCurve : IfcGeometricRepresentationItem, IIfcGeometricSetSelect
    {
        protected IfcCurve(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        { }
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }
}
