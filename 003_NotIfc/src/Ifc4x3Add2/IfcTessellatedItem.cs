using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Tessellated geometry represents a shape as a set of triangular planar faces.
    /// </summary>
    public abstract class IfcTessellatedItem
        : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// The content hash is passed straight through, since this level adds no fields.
        /// </summary>
        protected IfcTessellatedItem(IfcDatabase database, IfcId id, uint contentHash)
            : base(database,id,contentHash)
        {
        }

        /// <summary>
        /// This level adds no references; subclasses override to report their own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return Enumerable.Empty<IfcId>();
        }
    }
}
