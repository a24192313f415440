/*
 * Holds one aggregation relationship read from any of the three schema bindings: the id of the
 * relating object plus the ids of the related objects. It is tagged with the schema version passed
 * to GeometryBase.
 */
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    public class RelAggregates : GeometryBase
    {
        public readonly IfcId RelatingObject;
        public readonly ReadOnlyCollection<IfcId> RelatedObjects;

        public RelAggregates(Ifc2x3.IfcRelAggregates item) : base(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
        {
            // A missing relating object becomes IfcId.Null. A missing related list becomes null
            // rather than an empty collection, so readers of RelatedObjects must check for null
            // before iterating.
            RelatingObject = item.RelatingObject.HasValue ? item.RelatingObject.Value : IfcId.Null;
            RelatedObjects = item.RelatedObjects.HasValue ? item.RelatedObjects.Value : null;
        }

        public RelAggregates(Ifc4.IfcRelAggregates item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
        {
            RelatingObject = item.RelatingObject.HasValue ? item.RelatingObject.Value : IfcId.Null;
            RelatedObjects = item.RelatedObjects.HasValue ? item.RelatedObjects.Value : null;
        }

        public RelAggregates(Ifc4x3Add2.IfcRelAggregates item) : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
        {
            RelatingObject = item.RelatingObject.HasValue ? item.RelatingObject.Value : IfcId.Null;
            RelatedObjects = item.RelatedObjects.HasValue ? item.RelatedObjects.Value : null;
        }
    }
}
