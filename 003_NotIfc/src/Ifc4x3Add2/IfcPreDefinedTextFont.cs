using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedTextFont defines a particular (see specific sub-types) pre-defined text font. 
    /// </para>
    /// <para>
    /// HISTORY New in Schema IFC2x2
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedTextFont : IfcPreDefinedItem, IIfcTextFontSelect
    {
        /// <summary>
        /// Only passes its arguments through. The interface lets subclasses be used wherever a text
        /// font selection is accepted.
        /// </summary>
        protected IfcPreDefinedTextFont(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            uint contentHash) : base(database, id, name_1, contentHash) { }
        /// <summary>
        /// Adds no references of its own, so the result is exactly the references of the predefined
        /// item, which is at most its name.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }// IfcPreDefinedTextFont
}
