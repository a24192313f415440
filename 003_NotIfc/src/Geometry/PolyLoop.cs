/*
 * Wraps a poly loop, an ordered list of point ids, from any of three IFC schema versions in one
 * version-tagged type. The public constructors unwrap the Polygon entry and use null when it has
 * no value. Spawn writes a new schema entity into the store for db.Version. It then builds the
 * wrapper from the assigned IfcId and the caller's list.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A loop given by an ordered list of points.
    /// </summary>
    public sealed class PolyLoop : Loop
    {
        /// <summary>
        /// Point ids in loop order; null when the source entry had no value.
        /// </summary>
        public readonly System.Collections.ObjectModel.ReadOnlyCollection<IfcId> Polygon;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.PolyLoop; } }

        /// <summary>
        /// A missing polygon becomes null. The overloads below do the same for the other two
        /// versions.
        /// </summary>
        public PolyLoop(NotIfc.Ifc2x3.IfcPolyLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Polygon.HasValue ? item.Polygon.Value : null) { }

        public PolyLoop(NotIfc.Ifc4.IfcPolyLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Polygon.HasValue ? item.Polygon.Value : null) { }

        public PolyLoop(NotIfc.Ifc4x3Add2.IfcPolyLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Polygon.HasValue ? item.Polygon.Value : null) { }

        /// <summary>
        /// Loop's constructor takes only the version and id, so the list is kept in this class's
        /// own field.
        /// </summary>
        private PolyLoop(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> polygon) : base(version, ifcId)
        {
            Polygon = polygon;
        }

        /// <summary>
        /// A null polygon is written as a Null entry. Any other list, including an empty one, is
        /// written as a Value entry. Unknown versions throw NotImplementedException.
        /// </summary>
        public static PolyLoop Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> polygon)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // Created first so the wrapper can take the IfcId assigned to it.
                    var item2x3 = NotIfc.Ifc2x3.IfcPolyLoop.Spawn(db.Database2x3,
                        polygon == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, polygon));
                    // The wrapper keeps the caller's polygon reference rather than reading it back
                    // from item2x3.
                    return new NotIfc.Geometry.PolyLoop(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, polygon);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPolyLoop.Spawn(db.Database4,
                        polygon == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, polygon));
                    return new NotIfc.Geometry.PolyLoop(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, polygon);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPolyLoop.Spawn(db.Database4x3Add2,
                        polygon == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, polygon));
                    return new NotIfc.Geometry.PolyLoop(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, polygon);
                default:
                    // Reached for any version other than the three handled above.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
