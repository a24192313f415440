/*
 * Wraps a subedge from any of three schema versions. Each public constructor passes the start and
 * end entries on unchanged and reads the optional parent edge, using IfcId.Null when it is unset.
 * The private constructor gives the version, id and endpoints to the base class.
 */
namespace NotIfc.Geometry
{
    /// <summary>
    /// An edge that is part of a parent edge; the endpoints are kept by the base class.
    /// </summary>
    public sealed class Subedge : Edge
    {
        public readonly IfcId ParentEdge;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Subedge;

        public Subedge(Ifc2x3.IfcSubedge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.ParentEdge.HasValue ? item.ParentEdge.Value : IfcId.Null) { }
        public Subedge(Ifc4.IfcSubedge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.ParentEdge.HasValue ? item.ParentEdge.Value : IfcId.Null) { }
        public Subedge(Ifc4x3Add2.IfcSubedge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeStart, item.EdgeEnd, item.ParentEdge.HasValue ? item.ParentEdge.Value : IfcId.Null) { }

        /// <summary>
        /// The endpoints stay Entry values so their set or null state reaches the base class; only
        /// the parent edge is reduced to a plain id.
        /// </summary>
        Subedge(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd, IfcId parentEdge)
            : base(version, ifcId, edgeStart, edgeEnd)
        {
            ParentEdge = parentEdge;
        }
    }
}
