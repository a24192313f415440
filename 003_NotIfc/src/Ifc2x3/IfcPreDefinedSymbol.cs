/*
 * Declares an abstract base that adds no data or behavior of its own: it passes the name entry and
 * content hash up to IfcPreDefinedItem and returns that class's referenced IDs unchanged.
 */
namespace NotIfc.Ifc2x3
{
    /* subclausule IfcPreDefinedSymbol 8.8.3.23 */
    public abstract class IfcPreDefinedSymbol
    : 
        IfcPreDefinedItem,
        IIfcDefinedSymbolSelect
    {			
        protected IfcPreDefinedSymbol(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
        : base(database, id, name_1, contentHash)
        {}
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
