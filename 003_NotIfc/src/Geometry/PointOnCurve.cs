/*
 * Wraps a point defined by a basis curve id and a parameter value, from any of three IFC schema
 * versions. The public constructors unwrap both attributes: a missing curve becomes IfcId.Null and
 * a missing parameter becomes null. Spawn writes a new schema entity into the store for
 * db.Version. It then builds the wrapper from the assigned IfcId and the caller's arguments.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A subtype of point that is defined by a basis curve and a parameter value along that curve. 
    /// </summary>
    public sealed class PointOnCurve : Point
    {
        /// <summary>
        /// Id of the curve the point lies on; IfcId.Null when the entry was empty.
        /// </summary>
        public readonly IfcId BasisCurve;
        /// <summary>
        /// Nullable because an item may lack the value. Spawn always sets it.
        /// </summary>
        public readonly double? PointParameter;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.PointOnCurve; } }

        /// <summary>
        /// Both attributes are unwrapped separately, so either one may be missing on its own.
        /// </summary>
        public PointOnCurve(Ifc2x3.IfcPointOnCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.PointParameter.HasValue ? item.PointParameter.Value : null) { }
        public PointOnCurve(Ifc4.IfcPointOnCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.PointParameter.HasValue ? item.PointParameter.Value : null) { }
        public PointOnCurve(Ifc4x3Add2.IfcPointOnCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.PointParameter.HasValue ? item.PointParameter.Value : null) { }
        /// <summary>
        /// Calls Point's protected constructor, which takes only the version and id.
        /// </summary>
        private PointOnCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve, double? pointParameter) : base(version, ifcId)
        {
            BasisCurve = basisCurve;
            PointParameter = pointParameter;
        }

        /// <summary>
        /// pointParameter is non-nullable, so a spawned point always has PointParameter set. A
        /// basisCurve that IsNull is written as a Null entry. Example: Spawn(db, IfcId.Null, 0.5)
        /// stores a Null curve entry and a Value entry holding 0.5.
        /// </summary>
        public static PointOnCurve Spawn(Database db, IfcId basisCurve, double pointParameter)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The entity is created first, and its IfcId becomes the wrapper's id.
                    var item2x3 = NotIfc.Ifc2x3.IfcPointOnCurve.Spawn(db.Database2x3, basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisCurve), new Entry<double>(DataEntry.Value, pointParameter));
                    // The double converts implicitly to the constructor's double? parameter.
                    return new NotIfc.Geometry.PointOnCurve(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, basisCurve, pointParameter);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPointOnCurve.Spawn(db.Database4, basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisCurve), new Entry<double>(DataEntry.Value, pointParameter));
                    return new NotIfc.Geometry.PointOnCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, basisCurve, pointParameter);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPointOnCurve.Spawn(db.Database4x3Add2, basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) :
                        new Entry<IfcId>(DataEntry.Value, basisCurve), new Entry<double>(DataEntry.Value, pointParameter));
                    return new NotIfc.Geometry.PointOnCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, basisCurve, pointParameter);
                default:
                    // Reached for any version other than the three handled above.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
