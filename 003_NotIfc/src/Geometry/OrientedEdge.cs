/*
 * Wraps an oriented edge from any of three IFC schema versions in one type that holds the edge
 * element id and an optional orientation flag. Start and end are passed to Edge as entries,
 * unchanged. The element and orientation are unwrapped: a missing element becomes IfcId.Null and a
 * missing orientation becomes null. Spawn writes a new schema entity into the store for
 * db.Version, then wraps it using the new IfcId and the caller's arguments.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// An edge that refers to an underlying edge element and states whether its direction agrees with that element.
    /// </summary>
    public sealed class OrientedEdge : Edge
    {
        /// <summary>
        /// Id of the underlying edge; IfcId.Null when the source item's entry had no value.
        /// </summary>
        public readonly IfcId EdgeElement;

        /// <summary>
        /// Nullable because an item read from the store may lack the attribute. Spawn always
        /// supplies a value.
        /// </summary>
        public readonly bool? Orientation;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.OrientedEdge; } }

        /// <summary>
        /// Edge start and end keep their Entry form, while element and orientation are turned into
        /// plain values or their null forms.
        /// </summary>
        public OrientedEdge(Ifc2x3.IfcOrientedEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeElement.HasValue ? item.EdgeElement.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public OrientedEdge(Ifc4.IfcOrientedEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeElement.HasValue ? item.EdgeElement.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        public OrientedEdge(Ifc4x3Add2.IfcOrientedEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeElement.HasValue ? item.EdgeElement.Value : IfcId.Null, item.Orientation.HasValue ? item.Orientation.Value : null) { }
        /// <summary>
        /// Common target of the three item constructors and of Spawn.
        /// </summary>
        private OrientedEdge(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd, IfcId edgeElement, bool? orientation) : base(version, ifcId, edgeStart, edgeEnd)
        {
            EdgeElement = edgeElement;
            Orientation = orientation;
        }

        /// <summary>
        /// Unlike the constructors, Spawn takes orientation as a plain bool, so a spawned edge
        /// always has Orientation set. An edgeElement that IsNull is written as a Null entry.
        /// Example: Spawn(db, s, e, IfcId.Null, true) stores a Null element entry and a Value entry
        /// holding true.
        /// </summary>
        public static OrientedEdge Spawn(Database db, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd, IfcId edgeElement, bool orientation)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // Start and end are already entries and go to the schema Spawn as given.
                    var item2x3 = NotIfc.Ifc2x3.IfcOrientedEdge.Spawn(db.Database2x3, edgeStart, edgeEnd,
                        edgeElement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeElement), new Entry<bool>(DataEntry.Value, orientation));
                    // The wrapper's id is the one just assigned in db.Database2x3; its other
                    // fields echo the arguments.
                    return new NotIfc.Geometry.OrientedEdge(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, edgeStart, edgeEnd, edgeElement, orientation);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcOrientedEdge.Spawn(db.Database4, edgeStart, edgeEnd,
                        edgeElement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeElement), new Entry<bool>(DataEntry.Value, orientation));
                    return new NotIfc.Geometry.OrientedEdge(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, edgeStart, edgeEnd, edgeElement, orientation);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcOrientedEdge.Spawn(db.Database4x3Add2, edgeStart, edgeEnd,
                        edgeElement.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeElement), new Entry<bool>(DataEntry.Value, orientation));
                    return new NotIfc.Geometry.OrientedEdge(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, edgeStart, edgeEnd, edgeElement, orientation);
                default:
                    // Any version other than the three above ends here, with the version name as
                    // the message.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
