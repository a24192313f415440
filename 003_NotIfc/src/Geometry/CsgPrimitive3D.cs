/*
 * Abstract base for CSG primitive solids. It carries a Position reference and, through
 * IBooleanOperand, marks them as usable operands of boolean operations. Its constructors serve
 * subclasses across the three schema versions, and Spawn always throws because the entity is
 * abstract.
 */
using NotIfc.Ifc2x3;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public abstract class CsgPrimitive3D : GeometricRepresentationItem, IBooleanOperand {

        /// <summary>
        /// IfcId.Null when the source entity had no position.
        /// </summary>
        public readonly IfcId Position;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CsgPrimitive3D;

        public CsgPrimitive3D(IfcCsgPrimitive3D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        public CsgPrimitive3D(NotIfc.Ifc4.IfcCsgPrimitive3D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        public CsgPrimitive3D(NotIfc.Ifc4x3Add2.IfcCsgPrimitive3D item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.Position.HasValue?item.Position!.Value:IfcId.Null) {
        }

        /// <summary>
        /// Stores only the version, id and position; the public constructors differ only in which
        /// schema type they read.
        /// </summary>
        protected CsgPrimitive3D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position)
            : base(version, ifcId) {
            Position = position;
        }

        /// <summary>
        /// Throws for every version: the three known ones because the entity is abstract, any other
        /// with NotImplementedException.
        /// </summary>
        public static CsgPrimitive3D Spawn(Database db, IfcId position) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1." + nameof(IfcCsgPrimitive3D) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1." + nameof(IfcCsgPrimitive3D) + " is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2." + nameof(IfcCsgPrimitive3D) + " is abstract.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
