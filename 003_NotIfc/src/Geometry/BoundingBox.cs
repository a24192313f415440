/*
 * Holds a box entity's corner reference and three dimensions in version-neutral form, reading them
 * from any of three schema versions or creating a new box in a database. Reading tolerates missing
 * attributes: an absent corner becomes IfcId.Null and an absent dimension becomes a null double.
 * Spawn requires all three dimensions and always writes them as values. It writes the corner as a
 * null entry only when the corner equals IfcId.Null.
 */
using System;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public sealed class BoundingBox : GeometricRepresentationItem
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.BoundingBox;
        /// <summary>
        /// Reference to the corner entity; IfcId.Null when the source had none.
        /// </summary>
        public readonly IfcId Corner;
        /// <summary>
        /// Nullable because an entity that was read may lack the attribute; boxes made by Spawn
        /// always have all three dimensions set.
        /// </summary>
        public readonly double? XDim;
        public readonly double? YDim;
        public readonly double? ZDim;

        /// <summary>
        /// Each attribute is copied only when present, so a source box without a ZDim yields ZDim
        /// null rather than 0.
        /// </summary>
        public BoundingBox(Ifc2x3.IfcBoundingBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Corner.HasValue ? item.Corner.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.ZDim.HasValue ? item.ZDim.Value : null) { }
        public BoundingBox(Ifc4.IfcBoundingBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Corner.HasValue ? item.Corner.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.ZDim.HasValue ? item.ZDim.Value : null) { }
        public BoundingBox(Ifc4x3Add2.IfcBoundingBox item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Corner.HasValue ? item.Corner.Value : IfcId.Null, item.XDim.HasValue ? item.XDim.Value : null, item.YDim.HasValue ? item.YDim.Value : null, item.ZDim.HasValue ? item.ZDim.Value : null) { }
        private BoundingBox(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId corner, double? xDim, double? yDim, double? zDim) : base(version, ifcId)
        {
            Corner = corner;
            XDim = xDim;
            YDim = yDim;
            ZDim = zDim;
        }

        /// <summary>
        /// Dimensions are plain doubles here, so a new box cannot omit one; nothing checks their
        /// sign or size before they are written.
        /// </summary>
        public static BoundingBox Spawn(Database db, IfcId corner, double xDim, double yDim, double zDim)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcBoundingBox.Spawn(db.Database2x3, corner.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, corner), new Entry<double>(DataEntry.Value, xDim), new Entry<double>(DataEntry.Value, yDim), new Entry<double>(DataEntry.Value, zDim));
                        // The returned wrapper reuses the arguments directly: Spawn(db, corner, 2,
                        // 3, 4) gives XDim 2, YDim 3, ZDim 4, plus the new entity's id.
                        return new BoundingBox(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, corner, xDim, yDim, zDim);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcBoundingBox.Spawn(db.Database4, corner.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, corner), new Entry<double>(DataEntry.Value, xDim), new Entry<double>(DataEntry.Value, yDim), new Entry<double>(DataEntry.Value, zDim));
                        return new BoundingBox(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, corner, xDim, yDim, zDim);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcBoundingBox.Spawn(db.Database4x3Add2, corner.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, corner), new Entry<double>(DataEntry.Value, xDim), new Entry<double>(DataEntry.Value, yDim), new Entry<double>(DataEntry.Value, zDim));
                        return new BoundingBox(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, corner, xDim, yDim, zDim);
                    }

                // Unknown versions throw before anything is written.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
