/*
 * Wraps a planar extent, two optional sizes along the local axes, from any of three IFC schema
 * versions. The public constructors unwrap SizeInX and SizeInY from a schema-specific item and use
 * null for an entry without a value. The protected constructor lets PlanarBox reuse the same
 * fields. Spawn writes a new schema entity for db.Version, then wraps its IfcId with the given
 * sizes.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A planar surface described by limited sizes in the direction of the two axes of its local coordinate system. 
    /// It is the base of planar boxes.
    /// </summary>
    public class PlanarExtent : GeometricRepresentationItem
    {
        /// <summary>
        /// Nullable because an item's entry may lack a value. Spawn always sets both.
        /// </summary>
        public readonly double? SizeInX;
        public readonly double? SizeInY;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.PlanarExtent; } }

        /// <summary>
        /// Each size is unwrapped on its own, so one can be null while the other is set.
        /// </summary>
        public PlanarExtent(Ifc2x3.IfcPlanarExtent item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null) { }
        public PlanarExtent(Ifc4.IfcPlanarExtent item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null) { }
        public PlanarExtent(Ifc4x3Add2.IfcPlanarExtent item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null) { }
        /// <summary>
        /// Protected so PlanarBox can chain here, while reporting its own RepresentationItemId
        /// through its override.
        /// </summary>
        protected PlanarExtent(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, double? sizeInX, double? sizeInY) : base(version, ifcId)
        {
            SizeInX = sizeInX;
            SizeInY = sizeInY;
        }

        /// <summary>
        /// Unlike Placement and Point this class is concrete, so Spawn creates an entity. Both
        /// sizes are written as Value entries. Example: Spawn(db, 3.0, 4.0) gives SizeInX 3.0 and
        /// SizeInY 4.0.
        /// </summary>
        public static PlanarExtent Spawn(Database db, double sizeInX, double sizeInY)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The entity is added to db.Database2x3, and its IfcId becomes the wrapper's
                    // id.
                    var item2x3 = NotIfc.Ifc2x3.IfcPlanarExtent.Spawn(db.Database2x3, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY));
                    return new NotIfc.Geometry.PlanarExtent(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, sizeInX, sizeInY);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPlanarExtent.Spawn(db.Database4, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY));
                    return new NotIfc.Geometry.PlanarExtent(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, sizeInX, sizeInY);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPlanarExtent.Spawn(db.Database4x3Add2, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY));
                    return new NotIfc.Geometry.PlanarExtent(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, sizeInX, sizeInY);
                default:
                    // Reached for any version other than the three handled above.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
