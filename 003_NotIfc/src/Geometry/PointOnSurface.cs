/*
 * Wraps a point defined by a basis surface id and two parameters, u and v, from any of three IFC
 * schema versions. The public constructors unwrap all three attributes: a missing surface becomes
 * IfcId.Null and a missing parameter becomes null. Spawn writes a new schema entity into the store
 * for db.Version. It then wraps the assigned IfcId with the caller's surface id and parameters.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A subtype of point that is defined by a surface and the two distances along the u and v direction of the surface from its reference position. 
    /// </summary>
    public sealed class PointOnSurface : Point
    {
        /// <summary>
        /// Id of the surface the point lies on; IfcId.Null when the entry was empty.
        /// </summary>
        public readonly IfcId BasisSurface;
        /// <summary>
        /// Nullable because an item may lack the value. Spawn always sets it.
        /// </summary>
        public readonly double? PointParameterU;
        /// <summary>
        /// Handled in the same way as PointParameterU, but unwrapped independently of it.
        /// </summary>
        public readonly double? PointParameterV;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.PointOnSurface; } }

        /// <summary>
        /// Each of the three attributes is unwrapped on its own, so any mix of missing and present
        /// values is kept.
        /// </summary>
        public PointOnSurface(Ifc2x3.IfcPointOnSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.PointParameterU.HasValue ? item.PointParameterU.Value : null, item.PointParameterV.HasValue ? item.PointParameterV.Value : null) { }
        public PointOnSurface(Ifc4.IfcPointOnSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.PointParameterU.HasValue ? item.PointParameterU.Value : null, item.PointParameterV.HasValue ? item.PointParameterV.Value : null) { }
        public PointOnSurface(Ifc4x3Add2.IfcPointOnSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisSurface.HasValue ? item.BasisSurface.Value : IfcId.Null, item.PointParameterU.HasValue ? item.PointParameterU.Value : null, item.PointParameterV.HasValue ? item.PointParameterV.Value : null) { }
        /// <summary>
        /// Chains to Point's protected constructor, then sets the three fields of this class.
        /// </summary>
        private PointOnSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisSurface, double? pointParameterU, double? pointParameterV) : base(version, ifcId)
        {
            BasisSurface = basisSurface;
            PointParameterU = pointParameterU;
            PointParameterV = pointParameterV;
        }

        /// <summary>
        /// Both parameters are non-nullable, so a spawned point always has U and V set. A
        /// basisSurface that IsNull is written as a Null entry. Example: Spawn(db, surfaceId, 0.25,
        /// 0.75) writes three Value entries and returns PointParameterU 0.25 and PointParameterV
        /// 0.75.
        /// </summary>
        public static PointOnSurface Spawn(Database db, IfcId basisSurface, double pointParameterU, double pointParameterV)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // Arguments are passed in the order surface, U, V.
                    var item2x3 = NotIfc.Ifc2x3.IfcPointOnSurface.Spawn(db.Database2x3, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, pointParameterU), new Entry<double>(DataEntry.Value, pointParameterV));
                    // Only the id comes from item2x3; the other values echo the arguments.
                    return new NotIfc.Geometry.PointOnSurface(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, basisSurface, pointParameterU, pointParameterV);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPointOnSurface.Spawn(db.Database4, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, pointParameterU), new Entry<double>(DataEntry.Value, pointParameterV));
                    return new NotIfc.Geometry.PointOnSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, basisSurface, pointParameterU, pointParameterV);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPointOnSurface.Spawn(db.Database4x3Add2, basisSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisSurface), new Entry<double>(DataEntry.Value, pointParameterU), new Entry<double>(DataEntry.Value, pointParameterV));
                    return new NotIfc.Geometry.PointOnSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, basisSurface, pointParameterU, pointParameterV);
                default:
                    // Any version other than the three above throws, with the version name as the
                    // message.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
