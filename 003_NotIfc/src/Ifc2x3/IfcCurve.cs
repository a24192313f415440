/*
 * Abstract curve base that forwards database, id and content hash to its parent and reports no
 * referenced ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcCurve : IfcGeometricRepresentationItem, IIfcGeometricSetSelect
    {
        protected IfcCurve(IfcDatabase database, IfcId id, uint contentHash)
            : base(database, id, contentHash) { }
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }



}
