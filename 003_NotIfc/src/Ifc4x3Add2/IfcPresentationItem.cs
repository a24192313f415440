using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// Presentation items are used for generic purposes in graphic presentation; they are not engineering type items. Their 
    /// use for such run-time information is required to preserve the overhead, which may be associated with entities defining 
    /// certain property information, which may otherwise be introduced into a database. 
    /// </para>
    /// </summary>
    public abstract class IfcPresentationItem : IfcBase 
    {
        /// <summary>
        /// This type has no attributes, and it passes the content hash through to the base
        /// unchanged.
        /// </summary>
        protected IfcPresentationItem(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }
        /// <summary>
        /// Presentation items start with no references. Subclasses that hold ids, such as the
        /// predefined item, override this method.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }
}
