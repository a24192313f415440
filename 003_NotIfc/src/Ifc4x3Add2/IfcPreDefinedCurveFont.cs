using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedCurveFont defines a particular (see specific sub-types) pre-defined curve font. 
    /// </para>
    /// <para>
    /// HISTORY New in Schema IFC2x2
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedCurveFont : IfcPreDefinedItem, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect
    {
        /// <summary>
        /// Only passes its arguments through. The interfaces let subclasses be used wherever a
        /// curve font selection is accepted.
        /// </summary>
        protected IfcPreDefinedCurveFont(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            uint contentHash) : base(database, id, name_1, contentHash) { }
        /// <summary>
        /// Adds no references of its own, so the result is exactly the references of the predefined
        /// item, which is at most its name.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }// IfcPreDefinedCurveFont
}
