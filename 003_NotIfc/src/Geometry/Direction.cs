/*
 * Wraps a direction given by its list of direction ratios, for the three schema versions. The
 * constructors take the ratio list from an existing version-specific entity. Spawn first writes a
 * new entity into the sub-database chosen by db.Version, then wraps it with the id it was given.
 * The class is sealed with a private main constructor.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry {
    public sealed class Direction : GeometricRepresentationItem {
        /// <summary>
        /// Null when the source entity had no ratios or Spawn was given null, though the type is
        /// not nullable. The number of entries is not checked here.
        /// </summary>
        public readonly ReadOnlyCollection<double> DirectionRatios;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Direction;

        public Direction(IfcDirection item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.DirectionRatios.HasValue?item.DirectionRatios!.Value:null) {
        }

        public Direction(NotIfc.Ifc4.IfcDirection item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.DirectionRatios.HasValue ? item.DirectionRatios!.Value : null) {
        }

        public Direction(NotIfc.Ifc4x3Add2.IfcDirection item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.DirectionRatios.HasValue ? item.DirectionRatios!.Value : null) {
        }

        private Direction(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<double> directionRatios) :
            base(version, ifcId) {
            DirectionRatios = directionRatios;
        }

        /// <summary>
        /// The parameter is not marked nullable, yet each branch still tests for null and sends it
        /// as DataEntry.Null with a null payload.
        /// </summary>
        public static Direction Spawn(Database db, ReadOnlyCollection<double> directionRatios) {
            switch(db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        var item = IfcDirection.Spawn(db.Database2x3,
                            directionRatios==null?new(DataEntry.Null, null!):new(DataEntry.Value, directionRatios));
                        return new(db.Version,item.IfcId, directionRatios);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcDirection.Spawn(db.Database4,
                            directionRatios==null ? new(DataEntry.Null, null!) : new(DataEntry.Value, directionRatios));
                        return new(db.Version, item.IfcId, directionRatios);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
                        var item = NotIfc.Ifc4x3Add2.IfcDirection.Spawn(db.Database4x3Add2,
                            directionRatios==null ? new(DataEntry.Null, null!) : new(DataEntry.Value, directionRatios));
                        return new(db.Version, item.IfcId, directionRatios);
                    }
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
