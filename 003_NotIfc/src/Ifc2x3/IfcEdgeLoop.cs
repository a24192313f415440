using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An edge loop defines a loop consisting of a connected sequence of oriented edges, i.e. a directed path that starts and ends at the same vertex.@para.HISTORY New entity in IFC Release 1.0IfcEdgeLoopentity IfcEdgeLoop subtype of (IfcLoop); EdgeList : LIST [1:?] OF UNIQUE IfcOrientedEdge; WHERE WR31 : SIZEOF(EdgeList) &gt;= 3; WR32 : (EdgeList[1].EdgeStart :&lt;&gt;: EdgeList[SIZEOF(EdgeList)].EdgeEnd) = 0; WR33 : ExpTwistCheck(EdgeList) = 0; end_entity; (accessible in EXPRESS only)An instance of IfcEdgeLoop describes a loop as a sequence of instances of IfcOrientedEdge in a directed cyclic traversal of a set of vertices from one vertex to its first vertex, i.e. where the start vertex of both, the first and last edge coincide. The IfcEdgeLoop is used to define the inner and outer boundaries of an instance of IfcFace and the connection path defining an instance of IfcConnectionCurveGeometry. For such a closed shape the number of instances of IfcOrientedEdge is equal to the number of distinct vertices.Attribute definitionsAttribute"EdgeList"The list of oriented edges defining the edge loop.Attribute In case of a IfcFaceOuterBound the edge loop defines the outer boundary of an instance of IfcFace - otherwise the edge loop defines an inner boundary of a directed path along which an instance of IfcConnectionCurveGeometry is defined. In either situation (IfcFaceOuterBound or IfcFaceBound) a 3 dimensional orientation of the resulting face or profile.General usageAs hinted above, the IfcEdgeLoop is an ingredient for defining 3D shapes. This is typically done by linking a set of IfcEdgeCurve instances into a closed polyline via IfcOrientedEdge instances, which specify the outer boundary, inner boundaries (being subtracted from the outer boundary) or connection paths for an instance of IfcConnectedFaceSet, by proper attachment through intermediate topological and association entities.Usage of EdgeLoop as defined through an IFC-ModelView typically is as following: Within the definition of products, topology attachment property entities are used to define closed faces in 3D. A typical chain of instances that are used to define such closed faces are as follows: (1) The following entities are used to define a closed face in 3D: an instance of IfcClosedShell, which links to (2)The group of instances of IfcFace, which links to (3)The Outer or inner bound of the instance of IfcFace, through instances of IfcFace, IfcFaceOuterBound or IfcFaceBound, which link to (4)The Loop of instances of IfcEdgeLoop, which links to (5)The ordered list of instances of IfcOrientedEdge, which link to (6)The instances of IfcEdgeCurve. The Placement Rules for Composite Curves are used for the specific edges. Attributes Name Type Description EdgeList LIST [1:?] OF IfcOrientedEdge; The list of oriented edges defining the edge loop.AttributesFormal PropositionsWR31:SIZEOF(EdgeList) &gt;= 3 Enforce that a loop has 3 or more edges.WR32:(EdgeList[1].EdgeStart :&lt;&gt;: EdgeList[SIZEOF(EdgeList)].EdgeEnd) = 0 The two boundaries in question shall be geometrically coincident, i.e. they shall be located at the same point for each sense of each edge.WR33:ExpTwistCheck(EdgeList) = 0</summary>
    public sealed class IfcEdgeLoop : IfcLoop
    {
        /// <summary>
        /// An ordered list of edge references. Order matters both for equality and for hashing, and
        /// the collection is read-only so that the content hash stays valid.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> EdgeList;

        public sealed override IfcClassId ClassId() => IfcClassId.IfcEdgeLoop;

        /// <summary>
        /// An edge loop defines a loop consisting of a connected sequence of oriented edges, i.e. a directed path that starts and ends at the same vertex.@para.HISTORY New entity in IFC Release 1.0IfcEdgeLoopentity IfcEdgeLoop subtype of (IfcLoop); EdgeList : LIST [1:?] OF UNIQUE IfcOrientedEdge; WHERE WR31 : SIZEOF(EdgeList) &gt;= 3; WR32 : (EdgeList[1].EdgeStart :&lt;&gt;: EdgeList[SIZEOF(EdgeList)].EdgeEnd) = 0; WR33 : ExpTwistCheck(EdgeList) = 0; end_entity; (accessible in EXPRESS only)An instance of IfcEdgeLoop describes a loop as a sequence of instances of IfcOrientedEdge in a directed cyclic traversal of a set of vertices from one vertex to its first vertex, i.e. where the start vertex of both, the first and last edge coincide. The IfcEdgeLoop is used to define the inner and outer boundaries of an instance of IfcFace and the connection path defining an instance of IfcConnectionCurveGeometry. For such a closed shape the number of instances of IfcOrientedEdge is equal to the number of distinct vertices.Attribute definitionsAttribute"EdgeList"The list of oriented edges defining the edge loop.Attribute In case of a IfcFaceOuterBound the edge loop defines the outer boundary of an instance of IfcFace - otherwise the edge loop defines an inner boundary of a directed path along which an instance of IfcConnectionCurveGeometry is defined. In either situation (IfcFaceOuterBound or IfcFaceBound) a 3 dimensional orientation of the resulting face or profile.General usageAs hinted above, the IfcEdgeLoop is an ingredient for defining 3D shapes. This is typically done by linking a set of IfcEdgeCurve instances into a closed polyline via IfcOrientedEdge instances, which specify the outer boundary, inner boundaries (being subtracted from the outer boundary) or connection paths for an instance of IfcConnectedFaceSet, by proper attachment through intermediate topological and association entities.Usage of EdgeLoop as defined through an IFC-ModelView typically is as following: Within the definition of products, topology attachment property entities are used to define closed faces in 3D. A typical chain of instances that are used to define such closed faces are as follows: (1) The following entities are used to define a closed face in 3D: an instance of IfcClosedShell, which links to (2)The group of instances of IfcFace, which links to (3)The Outer or inner bound of the instance of IfcFace, through instances of IfcFace, IfcFaceOuterBound or IfcFaceBound, which link to (4)The Loop of instances of IfcEdgeLoop, which links to (5)The ordered list of instances of IfcOrientedEdge, which link to (6)The instances of IfcEdgeCurve. The Placement Rules for Composite Curves are used for the specific edges. Attributes Name Type Description EdgeList LIST [1:?] OF IfcOrientedEdge; The list of oriented edges defining the edge loop.AttributesFormal PropositionsWR31:SIZEOF(EdgeList) &gt;= 3 Enforce that a loop has 3 or more edges.WR32:(EdgeList[1].EdgeStart :&lt;&gt;: EdgeList[SIZEOF(EdgeList)].EdgeEnd) = 0 The two boundaries in question shall be geometrically coincident, i.e. they shall be located at the same point for each sense of each edge.WR33:ExpTwistCheck(EdgeList) = 0</summary>
        public IfcEdgeLoop(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> edgeList_1) : this(database, id, edgeList_1, ComputeContentHash(edgeList_1))
        {
            // Only the public constructor registers; the private one also serves as the
            // unregistered probe used by Spawn.
            AddToDatabase();
        }

        private IfcEdgeLoop(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> edgeList_1, uint contentHash) : base(database, id, contentHash)
        {
            this.EdgeList = edgeList_1;
        }

        public static IfcEdgeLoop Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> edgeList_1)
        {
            var contentHash = ComputeContentHash(edgeList_1);
            // The lookup goes through a probe with a null database, so an edge list with the same
            // ids in the same order reuses the existing loop.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcEdgeLoop(null, IfcId.Null, edgeList_1, contentHash));
            // When several identical loops exist, the lowest id wins.
            if (existingIds != null) return (IfcEdgeLoop)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // A new loop takes the id one above the current maximum.
            var obj = new IfcEdgeLoop(db, new IfcId(db.MaxIfcId() + 1), edgeList_1, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// The globalid parameter is unused. A failed parse still yields a registered loop with a
        /// Null entry, and the returned flag reports the failure.
        /// </summary>
        public static (bool, IfcBase) TryEdgeLoopFromIfcString(IfcDatabase database, IfcId id, QGuid globalid, List<string> data)
        {
            bool success = true;
            string dataItem;
            dataItem = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<ReadOnlyCollection<IfcId>> edgeList_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEdgeLoop " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataItem);
                // The fallback is an empty shared collection rather than null, so code that reads
                // the value never has to handle a null list.
                edgeList_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (success, new IfcEdgeLoop(database, id, edgeList_1));
        }

        public override string ToString() => IfcId.ToIfcString() + "= IFCEDGELOOP(" + EdgeList.ToIfcString() + ");";

        /// <summary>
        /// Unlike IfcEdgeCurve, this does not call the base: it yields only the edge references,
        /// skipping null ids and any unset or null list.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (this.EdgeList.Data == DataEntry.Value && this.EdgeList.Value != null) foreach(var id in this.EdgeList.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            // Each element of the list is remapped through the shared map, so the copied loop
            // points at the copies of its edges.
            var edgeList_1 = this.EdgeList.IfcIdCopy(map);
            // The object is not kept here because the constructor already registers it in the
            // other database.
            var copy = new IfcEdgeLoop(other, id, edgeList_1);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcEdgeLoop other)) return false;
            // Elements are compared position by position, so the same edges in a rotated order
            // count as a different loop.
            if (!this.EdgeList.ContentEquals(other.EdgeList)) return false;
            return true;
        }

        /// <summary>
        /// This hash must agree with ContentEquals: lists that are equal under it must produce
        /// equal hashes, or Spawn would fail to find duplicates.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> edgeList_1)
        {
            var hash = new Crc32();
            ImportExtensions.Add(hash, edgeList_1);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // The hash follows each edge reference into the entity it points to, so it is
            // independent of id numbering across models.
            ImportDeepComparison.AddDeepHash(hash, Database, this.EdgeList, addOns);
            // Items attached to this loop, if any, are folded in as an unordered set.
            List<IfcId> ids = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> v)) ? v : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares the edge lists deeply, element by element, across both databases, and then
        /// compares the attached item sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcEdgeLoop other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.EdgeList, thisAddOns, other.Database, other.EdgeList, itemAddOns)) return false;
            List<IfcId> thisSet = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> v1)) ? v1 : null;
            List<IfcId> itemSet = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> v2)) ? v2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSet, thisAddOns, other.Database, itemSet, itemAddOns, true);
        }
    }
}
