/*
 * Maps a relationship entity from one of the three schema bindings to the matching geometry
 * wrapper, handling only aggregation, projection and voiding relationships.
 */
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    internal static class RelationConversion
    {
        public static GeometryBase Convert(Ifc2x3.IfcRelationship item)
        {
            // Matching uses type patterns rather than class ids, so any runtime type assignable to
            // a listed type is converted. Every other relationship returns null, which callers
            // must filter out; profile conversion throws in that case instead.
            switch (item)
            {
                case Ifc2x3.IfcRelAggregates agg: return new RelAggregates(agg);
                case Ifc2x3.IfcRelProjectsElement proEl: return new RelProjectsElement(proEl);
                case Ifc2x3.IfcRelVoidsElement voEl: return new RelVoidsElement(voEl);
                default: return null;
            }
        }

        public static GeometryBase Convert(Ifc4.IfcRelationship item)
        {
            switch (item)
            {
                case Ifc4.IfcRelAggregates agg: return new RelAggregates(agg);
                case Ifc4.IfcRelProjectsElement proEl: return new RelProjectsElement(proEl);
                case Ifc4.IfcRelVoidsElement voEl: return new RelVoidsElement(voEl);
                default: return null;
            }
        }

        public static GeometryBase Convert(Ifc4x3Add2.IfcRelationship item)
        {
            switch (item)
            {
                case Ifc4x3Add2.IfcRelAggregates agg: return new RelAggregates(agg);
                case Ifc4x3Add2.IfcRelProjectsElement proEl: return new RelProjectsElement(proEl);
                case Ifc4x3Add2.IfcRelVoidsElement voEl: return new RelVoidsElement(voEl);
                default: return null;
            }
        }
    }
}
