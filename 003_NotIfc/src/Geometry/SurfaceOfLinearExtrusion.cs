/*
 * Wraps a surface of linear extrusion from an IFC 2x3, IFC4 or IFC4x3 model in one version-neutral
 * object. The object holds the schema version, the entity id, the swept curve, the position, the
 * extrusion direction and the depth. The public constructors copy an existing entity's attributes,
 * mapping absent ids to IfcId.Null and an absent depth to null. They then pass through the private
 * constructor, which gives the swept curve and position to the SweptSurface base. Spawn creates a
 * new entity in the database for db.Version and wraps it with the same arguments.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public sealed class SurfaceOfLinearExtrusion : SweptSurface
    {
        /// <summary>
        /// Id of the direction entity that the curve is extruded along, or IfcId.Null when the
        /// attribute was absent.
        /// </summary>
        public readonly IfcId ExtrudedDirection;
        /// <summary>
        /// Null only when a wrapped source entity had no depth; objects made by Spawn always carry
        /// a depth.
        /// </summary>
        public readonly double? Depth;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.SurfaceOfLinearExtrusion;

        /// <summary>
        /// The three schema constructors do the same mapping; only the version tag and the source
        /// entity type differ.
        /// </summary>
        public SurfaceOfLinearExtrusion(Ifc2x3.IfcSurfaceOfLinearExtrusion item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SweptCurve.HasValue ? item.SweptCurve.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        public SurfaceOfLinearExtrusion(Ifc4.IfcSurfaceOfLinearExtrusion item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptCurve.HasValue ? item.SweptCurve.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        public SurfaceOfLinearExtrusion(Ifc4x3Add2.IfcSurfaceOfLinearExtrusion item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptCurve.HasValue ? item.SweptCurve.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        private SurfaceOfLinearExtrusion(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId sweptCurve, IfcId position, IfcId extrudedDirection, double? depth)
            : base(version, ifcId, sweptCurve, position)
        {
            this.ExtrudedDirection = extrudedDirection;
            this.Depth = depth;
        }

        /// <summary>
        /// Every IfcId argument that IsNull becomes a null entry. Depth is a non-nullable double,
        /// so in each of the three schemas it is always written as a value.
        /// </summary>
        public static SurfaceOfLinearExtrusion Spawn(Database db, IfcId sweptCurve, IfcId position, IfcId extrudedDirection, double depth)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    NotIfc.Ifc2x3.IfcSurfaceOfLinearExtrusion c = NotIfc.Ifc2x3.IfcSurfaceOfLinearExtrusion.Spawn(db.Database2x3, sweptCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection), new Entry<double>(DataEntry.Value, depth));
                    // The wrapper takes its id from the spawned entity but its attribute values
                    // from the arguments, so it needs no read-back.
                    return new SurfaceOfLinearExtrusion(db.Version, c.IfcId, sweptCurve, position, extrudedDirection, depth);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    NotIfc.Ifc4.IfcSurfaceOfLinearExtrusion d = NotIfc.Ifc4.IfcSurfaceOfLinearExtrusion.Spawn(db.Database4, sweptCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection), new Entry<double>(DataEntry.Value, depth));
                    return new SurfaceOfLinearExtrusion(db.Version, d.IfcId, sweptCurve, position, extrudedDirection, depth);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    NotIfc.Ifc4x3Add2.IfcSurfaceOfLinearExtrusion e = NotIfc.Ifc4x3Add2.IfcSurfaceOfLinearExtrusion.Spawn(db.Database4x3Add2, sweptCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptCurve), position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection), new Entry<double>(DataEntry.Value, depth));
                    return new SurfaceOfLinearExtrusion(db.Version, e.IfcId, sweptCurve, position, extrudedDirection, depth);
                default:
                    // Any other version throws, with the version name as the message, before
                    // anything is written.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
