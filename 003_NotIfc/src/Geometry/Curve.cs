/*
 * Abstract root of the curve wrappers. It adds nothing to GeometricRepresentationItem except its
 * representation id and the version-specific constructors for subclasses. Spawn always throws,
 * since a plain curve entity is abstract in every handled version.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public abstract class Curve : GeometricRepresentationItem {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Curve;

        public Curve(IfcCurve item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId) {
        }

        public Curve(NotIfc.Ifc4.IfcCurve item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId) {
        }

        public Curve(NotIfc.Ifc4x3Add2.IfcCurve item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId) {
        }

        protected Curve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId)
            : base(version, ifcId) {
        }

        /// <summary>
        /// nameof returns only the last identifier, so the qualified name in the Ifc4x3Add2 message
        /// still yields IfcCurve, matching the other two messages.
        /// </summary>
        public static Curve Spawn(Database db) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1." + nameof(IfcCurve) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1." + nameof(IfcCurve) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2." + nameof(NotIfc.Ifc4x3Add2.IfcCurve) + " is abstract.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
