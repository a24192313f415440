/*
 * Wraps a sectioned spine from any of three schema versions as one schema-neutral item. Each
 * public constructor reads the optional attributes of its version's entity, using IfcId.Null for
 * an unset spine curve and null for unset lists. It then passes them, with that version's tag, to
 * the private constructor, which stores them in readonly fields.
 */
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A spine curve with cross sections placed along it; unset attributes are kept as
    /// IfcId.Null or null.
    /// </summary>
    public sealed class SectionedSpine : GeometricRepresentationItem
    {
        public readonly IfcId SpineCurve;
        public readonly ReadOnlyCollection<IfcId> CrossSections;
        /// <summary>
        /// CrossSections and CrossSectionPositions are read separately from the entity, so either
        /// may be null while the other holds ids, and their counts are not compared here.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> CrossSectionPositions;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.SectionedSpine;

        /// <summary>
        /// This overload tags the item Ifc2x3Tc1; the Ifc4 and Ifc4x3Add2 overloads differ only in
        /// the source type and the version tag.
        /// </summary>
        public SectionedSpine(Ifc2x3.IfcSectionedSpine item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SpineCurve.HasValue ? item.SpineCurve.Value : IfcId.Null, item.CrossSections.HasValue ? item.CrossSections.Value : null, item.CrossSectionPositions.HasValue ? item.CrossSectionPositions.Value : null) { }
        public SectionedSpine(Ifc4.IfcSectionedSpine item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SpineCurve.HasValue ? item.SpineCurve.Value : IfcId.Null, item.CrossSections.HasValue ? item.CrossSections.Value : null, item.CrossSectionPositions.HasValue ? item.CrossSectionPositions.Value : null) { }
        public SectionedSpine(Ifc4x3Add2.IfcSectionedSpine item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SpineCurve.HasValue ? item.SpineCurve.Value : IfcId.Null, item.CrossSections.HasValue ? item.CrossSections.Value : null, item.CrossSectionPositions.HasValue ? item.CrossSectionPositions.Value : null) { }

        SectionedSpine(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId spineCurve, ReadOnlyCollection<IfcId> crossSections, ReadOnlyCollection<IfcId> crossSectionPositions) : base(version, ifcId)
        {
            SpineCurve = spineCurve;
            CrossSections = crossSections;
            CrossSectionPositions = crossSectionPositions;
        }
    }
}
