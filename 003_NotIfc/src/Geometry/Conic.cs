/*
 * Abstract base for conic curves that adds a Position reference to Curve, read from any of the
 * three schema versions. Instances come only from subclasses, which reach the version-specific
 * constructors or the protected one through constructor chaining. Spawn cannot build a conic
 * itself and always throws.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public abstract class Conic : Curve {

        /// <summary>
        /// IfcId.Null when the source entity had no position.
        /// </summary>
        public readonly IfcId Position;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Conic;

        public Conic(IfcConic item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        public Conic(NotIfc.Ifc4.IfcConic item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        public Conic(NotIfc.Ifc4x3Add2.IfcConic item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        protected Conic(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position)
            : base(version, ifcId) {
            Position = position;
        }

        /// <summary>
        /// Every known version throws because the schema entity is abstract. Unknown versions throw
        /// NotImplementedException with the version name.
        /// </summary>
        public static Conic Spawn(Database db, IfcId position) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1." + nameof(IfcConic) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1." + nameof(IfcConic) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2." + nameof(IfcConic) + " is abstract.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
