/*
 * Wraps a surface bounded by curves for the three schema versions: a basis surface id, an outer
 * boundary id and an optional list of inner boundary ids. The public constructors read an existing
 * version-specific entity and turn each absent attribute into IfcId.Null or a null list. Spawn
 * writes a new entity into the sub-database that matches db.Version, marks each absent argument as
 * DataEntry.Null, and wraps the result with the new id. The class is sealed and its main
 * constructor is private, so these are the only ways to create one.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace NotIfc.Geometry {
    public sealed class CurveBoundedPlane : BoundedSurface {
        /// <summary>
        /// IfcId.Null when absent in the source entity or when passed as such to Spawn.
        /// </summary>
        public readonly IfcId BasisSurface;
        public readonly IfcId OuterBoundary;
        /// <summary>
        /// May be null, despite the non-nullable type, when the source had no inner boundaries; an
        /// empty list stays an empty list.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> InnerBoundaries;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CurveBoundedPlane;

        public CurveBoundedPlane(IfcCurveBoundedPlane item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.BasisSurface.HasValue?item.BasisSurface!.Value:IfcId.Null,
                  item.OuterBoundary.HasValue?item.OuterBoundary!.Value:IfcId.Null,
                  item.InnerBoundaries.HasValue?item.InnerBoundaries!.Value:null) {
        }

        public CurveBoundedPlane(NotIfc.Ifc4.IfcCurveBoundedPlane item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.BasisSurface.HasValue ? item.BasisSurface!.Value : IfcId.Null,
                  item.OuterBoundary.HasValue ? item.OuterBoundary!.Value : IfcId.Null,
                  item.InnerBoundaries.HasValue ? item.InnerBoundaries!.Value : null) {
        }

        public CurveBoundedPlane(NotIfc.Ifc4x3Add2.IfcCurveBoundedPlane item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.BasisSurface.HasValue ? item.BasisSurface!.Value : IfcId.Null,
                  item.OuterBoundary.HasValue ? item.OuterBoundary!.Value : IfcId.Null,
                  item.InnerBoundaries.HasValue ? item.InnerBoundaries!.Value : null) {
        }

        /// <summary>
        /// Stores the values as given; the null-forgiving operator lets a null inner boundary list
        /// through to the field.
        /// </summary>
        private CurveBoundedPlane(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId,
                IfcId basisSurface,
                IfcId outerBoundary,
                ReadOnlyCollection<IfcId>? innerBoundaries)
            : base(version, ifcId) {
            BasisSurface = basisSurface;
            OuterBoundary = outerBoundary;
            InnerBoundaries = innerBoundaries!;
        }

        public static CurveBoundedPlane Spawn(Database db,
                    IfcId basisSurface,
                    IfcId outerBoundary,
                    ReadOnlyCollection<IfcId>? innerBoundaries) {
            // All three branches build the same three entries; only the target sub-database and
            // entity type differ.
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        // Each attribute is encoded on its own. For example, a null basis surface
                        // with a set outer boundary and no inner list gives (Null, IfcId.Null),
                        // (Value, outerBoundary), (Null, null).
                        var item = IfcCurveBoundedPlane.Spawn(db.Database2x3,
                            basisSurface.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, basisSurface),
                            outerBoundary.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, outerBoundary),
                            innerBoundaries==null?new(DataEntry.Null, null!):new(DataEntry.Value, innerBoundaries));
                        return new(db.Version, item.IfcId, basisSurface, outerBoundary, innerBoundaries);
                    }
                    
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
                        var item = NotIfc.Ifc4.IfcCurveBoundedPlane.Spawn(db.Database4,
                            basisSurface.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, basisSurface),
                            outerBoundary.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, outerBoundary),
                            innerBoundaries==null?new(DataEntry.Null, null!):new(DataEntry.Value, innerBoundaries));
                        return new(db.Version, item.IfcId, basisSurface, outerBoundary, innerBoundaries);
                    }
                    
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
                        var item = NotIfc.Ifc4x3Add2.IfcCurveBoundedPlane.Spawn(db.Database4x3Add2,
                            basisSurface.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, basisSurface),
                            outerBoundary.IsNull?new(DataEntry.Null, IfcId.Null):new(DataEntry.Value, outerBoundary),
                            innerBoundaries==null?new(DataEntry.Null, null!):new(DataEntry.Value, innerBoundaries));
                        return new(db.Version, item.IfcId, basisSurface, outerBoundary, innerBoundaries);
                    }
                    
                default:
                    // Unhandled versions throw NotImplementedException with the version name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
