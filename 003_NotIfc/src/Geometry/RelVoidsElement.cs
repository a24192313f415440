/*
 * Wraps one voiding relationship from any of the three schema bindings as the id of the relating
 * building element and the id of the related opening element. Each constructor hands its schema's
 * version tag and the entity id to GeometryBase.
 */
using Obtevia.MicroIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    public class RelVoidsElement : GeometryBase
    {
        public readonly IfcId RelatingBuildingElement;
        public readonly IfcId RelatedOpeningElement;

        public RelVoidsElement(Ifc2x3.IfcRelVoidsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
        {
            // An absent reference on either side is stored as IfcId.Null. For example, an entity
            // with no opening set yields RelatedOpeningElement.IsNull true, while
            // RelatingBuildingElement keeps its id.
            RelatingBuildingElement = item.RelatingBuildingElement.HasValue ? item.RelatingBuildingElement.Value : IfcId.Null;
            RelatedOpeningElement = item.RelatedOpeningElement.HasValue ? item.RelatedOpeningElement.Value : IfcId.Null;
        }

        public RelVoidsElement(Ifc4.IfcRelVoidsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
        {
            RelatingBuildingElement = item.RelatingBuildingElement.HasValue ? item.RelatingBuildingElement.Value : IfcId.Null;
            RelatedOpeningElement = item.RelatedOpeningElement.HasValue ? item.RelatedOpeningElement.Value : IfcId.Null;
        }

        public RelVoidsElement(Ifc4x3Add2.IfcRelVoidsElement item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
        {
            RelatingBuildingElement = item.RelatingBuildingElement.HasValue ? item.RelatingBuildingElement.Value : IfcId.Null;
            RelatedOpeningElement = item.RelatedOpeningElement.HasValue ? item.RelatedOpeningElement.Value : IfcId.Null;
        }
    }
}
