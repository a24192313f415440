/*
 * Maps a schema-specific representation entity to the matching schema-neutral wrapper by switching
 * on its class id, with one overload for each of the three IFC versions. Each case downcasts the
 * item to the concrete type named by that class id and hands it to the wrapper's constructor. Any
 * class id without a case throws NotImplementedException carrying the class name.
 */
#nullable disable

using System;

namespace NotIfc.Geometry
{
    internal static class RepresentationConversion
    {
        /// <summary>
        /// Only this Ifc2x3 overload maps a plain IfcRepresentation, to the base Representation
        /// wrapper.
        /// </summary>
        public static Representation Convert(Ifc2x3.IfcRepresentation item)
        {
            switch (item.ClassId())
            {
                case Ifc2x3.IfcClassId.IfcRepresentation:
                    return new Representation(item);
                case Ifc2x3.IfcClassId.IfcShapeRepresentation:
                    // The cast relies on ClassId agreeing with the item's runtime type. If they
                    // disagree, the cast throws InvalidCastException instead of reaching the
                    // default case.
                    return new ShapeRepresentation((Ifc2x3.IfcShapeRepresentation)item);
                case Ifc2x3.IfcClassId.IfcStyledRepresentation:
                    return new StyledRepresentation((Ifc2x3.IfcStyledRepresentation)item);
                case Ifc2x3.IfcClassId.IfcTopologyRepresentation:
                    return new TopologyRepresentation((Ifc2x3.IfcTopologyRepresentation)item);
                default:
                    throw new NotImplementedException(item.ClassId().ToString());
            }
        }
        /// <summary>
        /// Unlike the Ifc2x3 overload, an item whose class id is exactly IfcRepresentation falls to
        /// the default case and throws here. The Ifc4x3Add2 overload below behaves the same way.
        /// </summary>
        public static Representation Convert(Ifc4.IfcRepresentation item)
        {
            switch (item.ClassId())
            {
                case Ifc4.IfcClassId.IfcShapeRepresentation:
                    return new ShapeRepresentation((Ifc4.IfcShapeRepresentation)item);
                case Ifc4.IfcClassId.IfcStyledRepresentation:
                    return new StyledRepresentation((Ifc4.IfcStyledRepresentation)item);
                case Ifc4.IfcClassId.IfcTopologyRepresentation:
                    return new TopologyRepresentation((Ifc4.IfcTopologyRepresentation)item);
                default:
                    throw new NotImplementedException(item.ClassId().ToString());
            }
        }
        public static Representation Convert(Ifc4x3Add2.IfcRepresentation item)
        {
            switch (item.ClassId())
            {
                case Ifc4x3Add2.IfcClassId.IfcShapeRepresentation:
                    return new ShapeRepresentation((Ifc4x3Add2.IfcShapeRepresentation)item);
                case Ifc4x3Add2.IfcClassId.IfcStyledRepresentation:
                    return new StyledRepresentation((Ifc4x3Add2.IfcStyledRepresentation)item);
                case Ifc4x3Add2.IfcClassId.IfcTopologyRepresentation:
                    return new TopologyRepresentation((Ifc4x3Add2.IfcTopologyRepresentation)item);
                default:
                    throw new NotImplementedException(item.ClassId().ToString());
            }
        }
    }
}
