/*
 * Declares an abstract base that adds no data or behavior: it passes name and content hash up to
 * IfcPreDefinedItem and marks the type as usable where IIfcTextFontSelect is expected.
 */
namespace NotIfc.Ifc2x3
{
    /* subclausule IfcPreDefinedTextFont 8.8.3.39 */
    public abstract class IfcPreDefinedTextFont
    : 
        IfcPreDefinedItem,
        IIfcTextFontSelect
    {			
        protected IfcPreDefinedTextFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
        : base(database, id, name_1, contentHash)
        {}
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
