/*
 * Version-neutral view of an extruded area solid: a swept area and position held by
 * SweptAreaSolid, plus a direction reference and a depth. Three public constructors adapt the
 * schema-specific items of each supported version. Each maps an unset reference to IfcId.Null and
 * an unset depth to null, then passes the values to one protected constructor that subclasses can
 * also use. Spawn creates a new record in the database that matches db.Version. It returns a
 * wrapper built from the returned id and the caller's own arguments, so the wrapper and the stored
 * record carry the same values.
 */
using System;

namespace NotIfc.Geometry
{
    public class ExtrudedAreaSolid : SweptAreaSolid
    {
        /// <summary>
        /// IfcId.Null when the source item had no direction set, or when Spawn was given a null id.
        /// </summary>
        public readonly IfcId ExtrudedDirection;
        /// <summary>
        /// Nullable because items that are read in may omit it. Spawn takes a plain double, so
        /// spawned solids always carry a depth.
        /// </summary>
        public readonly double? Depth;
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.ExtrudedAreaSolid;

        public ExtrudedAreaSolid(Ifc2x3.IfcExtrudedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        public ExtrudedAreaSolid(Ifc4.IfcExtrudedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        public ExtrudedAreaSolid(Ifc4x3Add2.IfcExtrudedAreaSolid item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SweptArea.HasValue ? item.SweptArea.Value : IfcId.Null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ExtrudedDirection.HasValue ? item.ExtrudedDirection.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null) { }
        /// <summary>
        /// Protected so derived solid types can reuse it. sweptArea and position go to
        /// SweptAreaSolid; only direction and depth are stored here.
        /// </summary>
        protected ExtrudedAreaSolid(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId,
             IfcId sweptArea, IfcId position, IfcId extrudedDirection,
            double? depth) : base(version, ifcId, sweptArea, position)
        {
            ExtrudedDirection = extrudedDirection;
            Depth = depth;
        }

        public static ExtrudedAreaSolid Spawn(Database db,
            IfcId sweptArea, IfcId position, IfcId extrudedDirection, double depth)
        {
            // Each reference argument becomes a null entry when its id IsNull and a value entry
            // otherwise. For example, a null position with a real sweptArea writes the area and
            // leaves position empty. Depth is always written as a value.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcExtrudedAreaSolid.Spawn(db.Database2x3,
                            sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection),
                            new Entry<double>(DataEntry.Value, depth));
                        return new ExtrudedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, sweptArea, position, extrudedDirection, depth);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcExtrudedAreaSolid.Spawn(db.Database4,
                            sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection),
                            new Entry<double>(DataEntry.Value, depth));
                        return new ExtrudedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, sweptArea, position, extrudedDirection, depth);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcExtrudedAreaSolid.Spawn(db.Database4x3Add2,
                            sweptArea.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, sweptArea),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            extrudedDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extrudedDirection),
                            new Entry<double>(DataEntry.Value, depth));
                        return new ExtrudedAreaSolid(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, sweptArea, position, extrudedDirection, depth);
                    }
                // Unsupported versions throw with the version name, and no record is created.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
