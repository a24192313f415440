using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedProperties defines a particular (see specific sub-types) pre-defined set of static properties. 
    /// </para>
    /// <para>
    /// HISTORY Renamed as IfcPredefinedProperties in IFC2x structural frame model schema.
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedProperties : IfcPropertyAbstraction
    {
        /// <summary>
        /// This type has no attributes of its own, so all it does is pass the content hash up to
        /// the base type.
        /// </summary>
        protected IfcPreDefinedProperties(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }
        /// <summary>
        /// Reports no references at all. Any subclass that holds ids has to override this method to
        /// yield them.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    }// IfcPreDefinedProperties
}
