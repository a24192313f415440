/*
 * Version-neutral abstract base for bounded curve wrappers: each public constructor takes the
 * matching schema's bounded curve and forwards only its version and id. Derived wrappers reach the
 * base through the protected constructor.
 */
using System;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public abstract class BoundedCurve : Curve
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.BoundedCurve;
        public BoundedCurve(NotIfc.Ifc2x3.IfcBoundedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) { }
        public BoundedCurve(NotIfc.Ifc4.IfcBoundedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) { }
        public BoundedCurve(NotIfc.Ifc4x3Add2.IfcBoundedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) { }

        protected BoundedCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

        /// <summary>
        /// Never creates anything: each supported version throws because the schema type is
        /// abstract, and other versions throw NotImplementedException. Callers need a concrete
        /// subtype instead.
        /// </summary>
        public static BoundedCurve Spawn(Database db)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcBoundedCurve is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1.IfcBoundedCurve is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw new Exception("Ifc4x3Add2.IfcBoundedCurve is abstract.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
