/*
 * Captures one projection relationship from any of the three schema bindings as two entity ids,
 * the relating element and the related feature element. Each constructor passes its own schema
 * version and the entity id to GeometryBase.
 */
using Obtevia.MicroIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    public class RelProjectsElement : GeometryBase
    {
        public readonly IfcId RelatingElement;
        public readonly IfcId RelatedFeatureElement;

        public RelProjectsElement(Ifc2x3.IfcRelProjectsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
        {
            // Either reference, when absent in the source entity, is stored as IfcId.Null. Both
            // fields are therefore always set, and callers test IsNull rather than comparing with
            // null.
            RelatingElement = item.RelatingElement.HasValue ? item.RelatingElement.Value : IfcId.Null;
            RelatedFeatureElement = item.RelatedFeatureElement.HasValue ? item.RelatedFeatureElement.Value : IfcId.Null;
        }

        public RelProjectsElement(Ifc4.IfcRelProjectsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
        {
            RelatingElement = item.RelatingElement.HasValue ? item.RelatingElement.Value : IfcId.Null;
            RelatedFeatureElement = item.RelatedFeatureElement.HasValue ? item.RelatedFeatureElement.Value : IfcId.Null;
        }

        public RelProjectsElement(Ifc4x3Add2.IfcRelProjectsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
        {
            RelatingElement = item.RelatingElement.HasValue ? item.RelatingElement.Value : IfcId.Null;
            RelatedFeatureElement = item.RelatedFeatureElement.HasValue ? item.RelatedFeatureElement.Value : IfcId.Null;
        }
    }
}
