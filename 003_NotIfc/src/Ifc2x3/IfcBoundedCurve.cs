/*
 * Abstract base for bounded curves. It passes the database, id and content hash up unchanged and
 * reports no referenced ids of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
    public abstract class IfcBoundedCurve : IfcCurve, IIfcCurveOrEdgeCurve {
        protected IfcBoundedCurve(IfcDatabase database, IfcId id, uint contentHash)
        : base(database, id, contentHash)
        {
        }

        // Flattened aggregation - base overrides (if any)
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }
}
