/*
 * Abstract base for every placement wrapper: on top of GeometryBase's version and entity id it
 * keeps the id of the placement this one is relative to. Subclasses override ObjectPlacementId so
 * callers can tell which concrete kind they hold; the base value is ObjectPlacement.
 */
using NotIfc.Ifc2x3;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;
using NotIfc.IfcCommon;
using MicroIfc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public abstract class ObjectPlacement : GeometryBase
    {
        public readonly IfcId PlacementRelTo;

        public virtual ObjectPlacementId ObjectPlacementId => ObjectPlacementId.ObjectPlacement;

        /// <summary>
        /// The Ifc2x3 and Ifc4 forms record IfcId.Null for PlacementRelTo; only the Ifc4x3Add2 form
        /// reads it from the entity.
        /// </summary>
        public ObjectPlacement(Ifc2x3.IfcObjectPlacement item)
            : this(MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, IfcId.Null)
        { }

        public ObjectPlacement(Ifc4.IfcObjectPlacement item)
            : this(MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, IfcId.Null)
        { }

        public ObjectPlacement(Ifc4x3Add2.IfcObjectPlacement item)
            : this(MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.PlacementRelTo.HasValue ? item.PlacementRelTo.Value : IfcId.Null)
        { }

        protected ObjectPlacement(MicroIfc.IfcVersion version, IfcId ifcId, IfcId placementRelTo)
            : base(version, ifcId)
        {
            this.PlacementRelTo = placementRelTo;
        }

        /// <summary>
        /// Every known version throws because the type is abstract; concrete placements come from
        /// the subclasses' own Spawn methods.
        /// </summary>
        public static ObjectPlacement Spawn(Database db, IfcId placementRelTo)
        {
            switch (db.Version)
            {
                case MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcObjectPlacement is abstract.");

                case MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcObjectPlacement is abstract.");

                case MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcObjectPlacement is abstract.");

                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
