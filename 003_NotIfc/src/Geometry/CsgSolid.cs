/*
 * Wraps a constructive solid geometry solid, whose only attribute is the id of the root of its
 * boolean expression tree, for the three schema versions. The class is sealed and its main
 * constructor is private. So it is created only from an existing version-specific entity or
 * through Spawn, which first writes a new entity into the sub-database chosen by db.Version.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public sealed class CsgSolid : SolidModel {

        /// <summary>
        /// IfcId.Null when the root expression is absent.
        /// </summary>
        public readonly IfcId TreeRootExpression;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CsgSolid;


        public CsgSolid(IfcCsgSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.TreeRootExpression.HasValue?item.TreeRootExpression!.Value:IfcId.Null) {
        }

        public CsgSolid(NotIfc.Ifc4.IfcCsgSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.TreeRootExpression.HasValue?item.TreeRootExpression!.Value:IfcId.Null) {
        }

        public CsgSolid(NotIfc.Ifc4x3Add2.IfcCsgSolid item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.TreeRootExpression.HasValue?item.TreeRootExpression!.Value:IfcId.Null) {
        }

        private CsgSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId treeRootExpression)
            : base(version, ifcId) {
            TreeRootExpression = treeRootExpression;
        }

        /// <summary>
        /// Returns a wrapper whose IfcId is the one assigned by the version-specific Spawn,
        /// together with the root id as passed in.
        /// </summary>
        public static CsgSolid Spawn(Database db, IfcId treeRootExpression) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        // A null root id becomes a DataEntry.Null entry. For example, IfcId.Null
                        // yields (Null, IfcId.Null), while any other id yields (Value, id).
                        var item = IfcCsgSolid.Spawn(db.Database2x3,
                            treeRootExpression.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, treeRootExpression));
                        return new(db.Version, item.IfcId, treeRootExpression);
                    }
                    
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcCsgSolid.Spawn(db.Database4,
                            treeRootExpression.IsNull ? new(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, treeRootExpression));
                        return new(db.Version, item.IfcId, treeRootExpression);
                    }
                    
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
                        var item = NotIfc.Ifc4x3Add2.IfcCsgSolid.Spawn(db.Database4x3Add2,
                        treeRootExpression.IsNull ? new(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, treeRootExpression));
                        return new(db.Version, item.IfcId, treeRootExpression);
                    }

                default:
                    // Versions other than the three handled ones throw with the version name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
