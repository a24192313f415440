/*
 * Abstract base for topological representation items that only forwards construction to
 * IfcRepresentationItem and reports no referenced ids.
 */
namespace NotIfc.Ifc4
{
    public abstract class IfcTopologicalRepresentationItem : IfcRepresentationItem { 
        protected IfcTopologicalRepresentationItem(IfcDatabase database, IfcId id,
            uint contentHash) : base(database, id, contentHash)
        { }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => System.Linq.Enumerable.Empty<IfcId>();
    }
}
