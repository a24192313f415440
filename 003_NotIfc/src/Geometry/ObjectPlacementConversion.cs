/*
 * Turns a schema-specific placement entity into the matching version-neutral wrapper by switching
 * on its class id and casting to the concrete entity type. Grid and local placements are handled
 * for all three versions, and linear placement only for Ifc4x3Add2. Any other class id throws
 * NotImplementedException carrying its name.
 */
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;

namespace NotIfc.Geometry
{
    static class ObjectPlacementConversion
    {
        /// <summary>
        /// Each cast relies on ClassId agreeing with the runtime type; if the two disagreed, the
        /// cast would throw InvalidCastException.
        /// </summary>
        public static ObjectPlacement Convert(Ifc2x3.IfcObjectPlacement item)
        {
            switch (item.ClassId())
            {
                case Ifc2x3.IfcClassId.IfcGridPlacement:
                    return new GridPlacement((Ifc2x3.IfcGridPlacement)item);

                case Ifc2x3.IfcClassId.IfcLocalPlacement:
                    return new LocalPlacement((Ifc2x3.IfcLocalPlacement)item);

                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }

        public static ObjectPlacement Convert(Ifc4.IfcObjectPlacement item)
        {
            switch (item.ClassId())
            {
                case Ifc4.IfcClassId.IfcGridPlacement:
                    return new GridPlacement((Ifc4.IfcGridPlacement)item);

                case Ifc4.IfcClassId.IfcLocalPlacement:
                    return new LocalPlacement((Ifc4.IfcLocalPlacement)item);

                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }

        public static ObjectPlacement Convert(Ifc4x3Add2.IfcObjectPlacement item)
        {
            switch (item.ClassId())
            {
                case Ifc4x3Add2.IfcClassId.IfcGridPlacement:
                    return new GridPlacement((Ifc4x3Add2.IfcGridPlacement)item);

                // Linear placement exists only in this schema, so this branch has no counterpart
                // in the two methods above.
                case Ifc4x3Add2.IfcClassId.IfcLinearPlacement:
                    return new LinearPlacement((Ifc4x3Add2.IfcLinearPlacement)item);

                case Ifc4x3Add2.IfcClassId.IfcLocalPlacement:
                    return new LocalPlacement((Ifc4x3Add2.IfcLocalPlacement)item);

                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }
    }
}
