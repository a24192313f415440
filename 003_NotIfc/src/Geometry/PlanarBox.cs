/*
 * Wraps a planar box from any of three IFC schema versions: a planar extent that also carries its
 * own placement id. The sizes are passed to PlanarExtent, and this class stores only the
 * placement, using IfcId.Null when the entry is missing. Spawn writes the schema entity into the
 * store for db.Version, then wraps its new IfcId with the caller's values.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A planar extent that carries a placement of its own. 
    /// </summary>
    public sealed class PlanarBox : PlanarExtent
    {
        /// <summary>
        /// Id of the box's own placement; IfcId.Null when absent.
        /// </summary>
        public readonly IfcId Placement;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.PlanarBox; } }

        /// <summary>
        /// Missing sizes become null, and a missing placement becomes IfcId.Null. The same mapping
        /// is used for each version.
        /// </summary>
        public PlanarBox(Ifc2x3.IfcPlanarBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null) { }
        public PlanarBox(Ifc4.IfcPlanarBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null) { }
        public PlanarBox(Ifc4x3Add2.IfcPlanarBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.SizeInX.HasValue ? item.SizeInX.Value : null, item.SizeInY.HasValue ? item.SizeInY.Value : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null) { }
        /// <summary>
        /// Sizes go to PlanarExtent's protected constructor; only the placement is set here.
        /// </summary>
        private PlanarBox(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, double? sizeInX, double? sizeInY, IfcId placement) : base(version, ifcId, sizeInX, sizeInY) 
        {
            this.Placement = placement;
        }

        /// <summary>
        /// Sizes are non-nullable, so a spawned box always has both set. A placement that IsNull is
        /// written as a Null entry. Example: Spawn(db, 2.0, 1.5, IfcId.Null) yields SizeInX 2.0,
        /// SizeInY 1.5 and Placement IfcId.Null.
        /// </summary>
        public static PlanarBox Spawn(Database db, double sizeInX, double sizeInY, IfcId placement)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The schema entity is created first. Its IfcId is the only value taken back
                    // from it.
                    var item2x3 = NotIfc.Ifc2x3.IfcPlanarBox.Spawn(db.Database2x3, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY),
                        placement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement));
                    // The double arguments convert implicitly to the constructor's double?
                    // parameters.
                    return new NotIfc.Geometry.PlanarBox(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, sizeInX, sizeInY, placement);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPlanarBox.Spawn(db.Database4, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY),
                        placement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement));
                    return new NotIfc.Geometry.PlanarBox(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, sizeInX, sizeInY, placement);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPlanarBox.Spawn(db.Database4x3Add2, new Entry<double>(DataEntry.Value, sizeInX), new Entry<double>(DataEntry.Value, sizeInY),
                        placement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement));
                    return new NotIfc.Geometry.PlanarBox(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, sizeInX, sizeInY, placement);
                default:
                    // Any version other than the three above throws, with the version name as the
                    // message.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
