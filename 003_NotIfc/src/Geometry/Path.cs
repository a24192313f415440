/*
 * Wraps a path, an ordered list of edge ids, from any of three IFC schema versions in one
 * version-tagged type. Each public constructor unwraps the EdgeList entry of a schema-specific
 * item and uses null when the entry has no value. Spawn writes a new schema entity into the store
 * for db.Version. It then builds the wrapper from the assigned IfcId and the caller's list.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    /// <summary>
    /// The path consists of a list of oriented edges. 
    /// </summary>
    public sealed class Path : TopologicalRepresentationItem
    {
        /// <summary>
        /// Edge ids in path order; null when the source entry had no value.
        /// </summary>
        public readonly System.Collections.ObjectModel.ReadOnlyCollection<IfcId> EdgeList;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Path; } }

        /// <summary>
        /// A missing edge list becomes null. The overloads below do the same for the other two
        /// versions.
        /// </summary>
        public Path(NotIfc.Ifc2x3.IfcPath item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }

        public Path(NotIfc.Ifc4.IfcPath item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }

        public Path(NotIfc.Ifc4x3Add2.IfcPath item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }

        /// <summary>
        /// TopologicalRepresentationItem takes only version and id, so the list is kept in this
        /// class's own field.
        /// </summary>
        private Path(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> edgeList) : base(version, ifcId)
        {
            EdgeList = edgeList;
        }

        /// <summary>
        /// A null edgeList is written as a Null entry. Any other list, including an empty one, is
        /// written as a Value entry. Unknown versions throw NotImplementedException.
        /// </summary>
        public static Path Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> edgeList)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // Created first so the wrapper can take the IfcId assigned to it.
                    var item2x3 = NotIfc.Ifc2x3.IfcPath.Spawn(db.Database2x3,
                        edgeList == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                    // The wrapper keeps the caller's edgeList reference rather than reading it
                    // back from item2x3.
                    return new NotIfc.Geometry.Path(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, edgeList);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = NotIfc.Ifc4.IfcPath.Spawn(db.Database4,
                        edgeList == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                    return new NotIfc.Geometry.Path(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, edgeList);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3 = NotIfc.Ifc4x3Add2.IfcPath.Spawn(db.Database4x3Add2,
                        edgeList == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                        new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                    return new NotIfc.Geometry.Path(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3.IfcId, edgeList);
                default:
                    // Reached for any version other than the three handled above.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
