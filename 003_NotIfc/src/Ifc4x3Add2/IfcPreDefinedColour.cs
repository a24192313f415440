using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedColour defines a particular (see specific sub-types) pre-defined colour. 
    /// </para>
    /// <para>
    /// HISTORY New in Schema IFC2x2
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedColour : IfcPreDefinedItem, IIfcColour, IIfcFillStyleSelect
    {
        /// <summary>
        /// Only passes its arguments through. The colour interfaces let subclasses be used wherever
        /// a colour or fill style is accepted.
        /// </summary>
        protected IfcPreDefinedColour(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            uint contentHash) : base(database, id, name_1, contentHash) { }
        /// <summary>
        /// Adds no references of its own, so the result is exactly the references of the predefined
        /// item, which is at most its name.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }// IfcPreDefinedColour
}
