using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An edge curve is an edge that is based upon a bounded curve. It inherits the geometric representation from its edge geometry, i.e. the curve, as being oriented and trimmed by the edge start and end vertices.@para.Entity type and predefined typeAn edge is an abstract supertype. Only its subtypes can be instantiated. An instance of an edge subtype defines the topology of an edge.HISTORY New entity in IFC Release 1.0IfcEdgeCurveentity IfcEdgeCurve subtype of (IfcEdge); EdgeGeometry : IfcCurve; SameSense : BOOLEAN; where WR1 : EdgeGeometry.Dim = SELF.EdgeStart.Dim; end_entity; (accessible in EXPRESS only)An instance of IfcEdgeCurve defines the topology of a connection between two vertices that is based upon some more elaborate curve (maybe even bounded), connecting in addition to its start and end each possible underlying boundary point of its associated curve. The instances of IfcEdgeCurve are given in form of curves, e.g.  a line, circle, ellipse, b-spline. The boundaries of these curves (given by the attributes EdgeStart and EdgeEnd) specify the start and end point which is connected by the curve.The IfcEdgeCurve is used to define 3D shapes. This is typically done by linking a set of IfcOrientedEdge instances into a closed polyline, which may specify the outer boundary, inner boundaries (being subtracted from the outer boundary) or connection paths for an instance of IfcConnectedFaceSet.Attribute definitionsAttribute"EdgeGeometry"This attribute gives the implicit definition of the extension of the oriented edge in space, by curve inheritance from the oriented edge to its associated edge curve. If this attribute is not given the edge geometry will be derived autonomously from the 3D closed shape in which it is embedded.The use of curve bounding is explained around GEOMETRIC_CURVE_SET, 3D and 2D usage. As an example within IfcEdgeCurve, this means that even if its EdgeGeometry is unbounded, e.g. a line, then the start and end connection point are exclusively given by its EdgeStart and EdgeEnd vertices.Attribute"SameSense"Indicates whether the sense of the edge curve agrees with or opposes the sense of the 'derived' geometry from the topology. If boolean truth value is FALSE the sense agreement is reversed. The sense agreement of an EdgeCurve is used to specify, whether the representation of its underlying geometry corresponds to the  representation of the topological structures (edge start and edge end, derived through topological constructs such as, IfcConnectedFaceSet, IfcEdgeLoop, or IfcPath) that are associated with this geometry.This information is also available from the next higher oriented edge, through its attribute "orientation, where the boolean states whether the sense of the edge (being defined by start point to end point) is the same as or opposite to the sense of the associated curve (shown through arrow head at the end point of a curve).General usageThe data instances of type IfcEdgeCurve are used for 3D and 2D shape representation of products in buildings and building products. The instances may not be shared with instances of the IfcGridAxis entity, but may only be used independently. In general an instance of IfcEdgeCurve will always be used as an attribute value of instances of IFCOrientedEdge within IFC models. This identifies the underlying curve, tightens up the connection points of its underlying curve, and specifies the orientation of the curve. Examples: An instance of IfcEdgeCurve, which is bounded by connection points p1 and p2, is identified by a set of attributes which establish a relation to the property on how to drape the resulting (oriented) edge along the path given by this curve. The involved property entity in IFC2x3 is called IfcOrientedEdge. The associated curve can be of any type, as given by the select type IfcCurve, e.g. line, circle, polyline, spline. The curve follows the Placement Rules for Bounded and Polynomial Curves as defined in ISO 10303-42 Annex E. The end connection points Vertex 1 and Vertex 2 can be specified separately in form of instances of IfcVertex.  If explicitly specified, the implicit parameter connection points are to be checked against the explicit specified ones. Attributes Name Type Description EdgeStart IfcVertex Low level topological entity used to bound the underlying geometry of the edge at the edge start. EdgeEnd IfcVertex Low level topological entity used to bound the underlying geometry of the edge at the edge end. EdgeGeometry IfcCurve The geometry that is given by an associated  curve, i.e. a 3D unbounded line, a 2D bounded circle, and may be used to bound the underlying geometry of the edge. SameSense BOOLEAN Optional set of attributes that further specify the connection between the curve or polyline and its 3d (or 2d) orientation in space. AttributesRemarks.EdgeGeometry: An instance of a IfcCurve of any subtype may be specified. In case of subtype Line, the EdgeStart and EdgeEnd vertices are used as point1 and point2 of a bounded curve. Otherwise the start and end connection point of this curve give the start and end point of the IfcEdgeCurve. In a 2D context, only IfcCurve instances with 2D geometry are valid. In a 3D context, only IfcCurve instances with 3D geometry are valid.Where RulesFormal PropositionsWR1:EdgeGeometry.Dim = EdgeStart.Dim; The dimension of the edge geometry must be the same as the dimension of the vertex geometry (and therefore of both vertex values). The Dim function is defined only for geometric entities. This rule therefore applies only when attributes in the topological item with which this particular geometric item is associated are geometric entities. d1 = d2 = d3The dimension count of the edge geometry shall be equal to the dimension count of the two associated vertice points d1 = d2 = d3 (where di is the geometric dimension of the attribute). The function "Dim" returns the dimension count of the geometric item which is the value of the attribute used as its argument.</summary>
    public sealed class IfcEdgeCurve : IfcEdge, IIfcCurveOrEdgeCurve
    {
        /// <summary>
        /// Reference to the curve that carries the edge's geometry; an IfcId.Null value with a
        /// non-value Data state stands for an unset attribute.
        /// </summary>
        public readonly Entry<IfcId> EdgeGeometry;
        /// <summary>
        /// Whether the edge runs with the curve's own direction; compared and hashed like any other
        /// attribute, so flipping it makes a distinct entity.
        /// </summary>
        public readonly Entry<bool> SameSense;

        /// <summary>
        /// Sealed so the class id reported for a record always matches the concrete type that
        /// parsed it.
        /// </summary>
        public sealed override IfcClassId ClassId() => IfcClassId.IfcEdgeCurve;

        /// <summary>
        /// An edge curve is an edge that is based upon a bounded curve. It inherits the geometric representation from its edge geometry, i.e. the curve, as being oriented and trimmed by the edge start and end vertices.@para.Entity type and predefined typeAn edge is an abstract supertype. Only its subtypes can be instantiated. An instance of an edge subtype defines the topology of an edge.HISTORY New entity in IFC Release 1.0IfcEdgeCurveentity IfcEdgeCurve subtype of (IfcEdge); EdgeGeometry : IfcCurve; SameSense : BOOLEAN; where WR1 : EdgeGeometry.Dim = SELF.EdgeStart.Dim; end_entity; (accessible in EXPRESS only)An instance of IfcEdgeCurve defines the topology of a connection between two vertices that is based upon some more elaborate curve (maybe even bounded), connecting in addition to its start and end each possible underlying boundary point of its associated curve. The instances of IfcEdgeCurve are given in form of curves, e.g.  a line, circle, ellipse, b-spline. The boundaries of these curves (given by the attributes EdgeStart and EdgeEnd) specify the start and end point which is connected by the curve.The IfcEdgeCurve is used to define 3D shapes. This is typically done by linking a set of IfcOrientedEdge instances into a closed polyline, which may specify the outer boundary, inner boundaries (being subtracted from the outer boundary) or connection paths for an instance of IfcConnectedFaceSet.Attribute definitionsAttribute"EdgeGeometry"This attribute gives the implicit definition of the extension of the oriented edge in space, by curve inheritance from the oriented edge to its associated edge curve. If this attribute is not given the edge geometry will be derived autonomously from the 3D closed shape in which it is embedded.The use of curve bounding is explained around GEOMETRIC_CURVE_SET, 3D and 2D usage. As an example within IfcEdgeCurve, this means that even if its EdgeGeometry is unbounded, e.g. a line, then the start and end connection point are exclusively given by its EdgeStart and EdgeEnd vertices.Attribute"SameSense"Indicates whether the sense of the edge curve agrees with or opposes the sense of the 'derived' geometry from the topology. If boolean truth value is FALSE the sense agreement is reversed. The sense agreement of an EdgeCurve is used to specify, whether the representation of its underlying geometry corresponds to the  representation of the topological structures (edge start and edge end, derived through topological constructs such as, IfcConnectedFaceSet, IfcEdgeLoop, or IfcPath) that are associated with this geometry.This information is also available from the next higher oriented edge, through its attribute "orientation, where the boolean states whether the sense of the edge (being defined by start point to end point) is the same as or opposite to the sense of the associated curve (shown through arrow head at the end point of a curve).General usageThe data instances of type IfcEdgeCurve are used for 3D and 2D shape representation of products in buildings and building products. The instances may not be shared with instances of the IfcGridAxis entity, but may only be used independently. In general an instance of IfcEdgeCurve will always be used as an attribute value of instances of IFCOrientedEdge within IFC models. This identifies the underlying curve, tightens up the connection points of its underlying curve, and specifies the orientation of the curve. Examples: An instance of IfcEdgeCurve, which is bounded by connection points p1 and p2, is identified by a set of attributes which establish a relation to the property on how to drape the resulting (oriented) edge along the path given by this curve. The involved property entity in IFC2x3 is called IfcOrientedEdge. The associated curve can be of any type, as given by the select type IfcCurve, e.g. line, circle, polyline, spline. The curve follows the Placement Rules for Bounded and Polynomial Curves as defined in ISO 10303-42 Annex E. The end connection points Vertex 1 and Vertex 2 can be specified separately in form of instances of IfcVertex.  If explicitly specified, the implicit parameter connection points are to be checked against the explicit specified ones. Attributes Name Type Description EdgeStart IfcVertex Low level topological entity used to bound the underlying geometry of the edge at the edge start. EdgeEnd IfcVertex Low level topological entity used to bound the underlying geometry of the edge at the edge end. EdgeGeometry IfcCurve The geometry that is given by an associated  curve, i.e. a 3D unbounded line, a 2D bounded circle, and may be used to bound the underlying geometry of the edge. SameSense BOOLEAN Optional set of attributes that further specify the connection between the curve or polyline and its 3d (or 2d) orientation in space. AttributesRemarks.EdgeGeometry: An instance of a IfcCurve of any subtype may be specified. In case of subtype Line, the EdgeStart and EdgeEnd vertices are used as point1 and point2 of a bounded curve. Otherwise the start and end connection point of this curve give the start and end point of the IfcEdgeCurve. In a 2D context, only IfcCurve instances with 2D geometry are valid. In a 3D context, only IfcCurve instances with 3D geometry are valid.Where RulesFormal PropositionsWR1:EdgeGeometry.Dim = EdgeStart.Dim; The dimension of the edge geometry must be the same as the dimension of the vertex geometry (and therefore of both vertex values). The Dim function is defined only for geometric entities. This rule therefore applies only when attributes in the topological item with which this particular geometric item is associated are geometric entities. d1 = d2 = d3The dimension count of the edge geometry shall be equal to the dimension count of the two associated vertice points d1 = d2 = d3 (where di is the geometric dimension of the attribute). The function "Dim" returns the dimension count of the geometric item which is the value of the attribute used as its argument.</summary>
        public IfcEdgeCurve(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4) : this(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4))
        {
            // Only the public constructor registers the instance; the private one builds throwaway
            // probes that must never enter a database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash so Spawn can build a lookup probe and the real object without
        /// hashing the attributes twice.
        /// </summary>
        private IfcEdgeCurve(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4, uint contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
        {
            this.EdgeGeometry = edgeGeometry_3;
            this.SameSense = sameSense_4;
        }

        public static IfcEdgeCurve Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
        {
            // The hash covers exactly the four attributes that SameContent compares, so equal
            // content always gives an equal hash.
            var contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4);
            // A probe with a null database and a null id is only used to ask the database for
            // entities with the same content; it is never registered.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcEdgeCurve(null, IfcId.Null, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, contentHash));
            // When several identical entities already exist, the one with the smallest id is
            // returned, so repeated calls give a stable result. A null result means no match, and
            // an empty sequence is not treated as one.
            if (existingIds != null) return (IfcEdgeCurve)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // A new id is one past the current maximum, e.g. a maximum of 41 gives #42; this
            // assumes ids are only ever taken this way while spawning.
            var obj = new IfcEdgeCurve(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// The globalid parameter is not used because this entity carries no global id. Parsing
        /// goes on after a bad attribute so that every error for the record is reported. The entity
        /// is still created and registered, and the flag tells the caller whether the result is
        /// trustworthy.
        /// </summary>
        public static (bool, IfcBase) TryEdgeCurveFromIfcString(IfcDatabase database, IfcId id, QGuid globalid, List<string> data)
        {
            bool success = true;
            string dataItem;
            // A record with fewer items than attributes is read as if the missing ones were "$",
            // the unset marker, rather than failing on the index.
            dataItem = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> edgeStart_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                // A field that fails to parse falls back to a null entry, so the half-built entity
                // still holds a well-defined value.
                edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> edgeEnd_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> edgeGeometry_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                edgeGeometry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<bool> sameSense_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataItem);
                // A null boolean entry still needs a payload; false is only a filler and has no
                // meaning while Data is Null.
                sameSense_4 = new Entry<bool>(DataEntry.Null, false);
            }
            // This constructor registers the object even when success is false.
            return (success, new IfcEdgeCurve(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4));
        }

        /// <summary>
        /// Attribute order must match the order of the schema record, because the reader takes
        /// items by position (0 to 3).
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCEDGECURVE(" + EdgeStart.ToIfcString() + "," + EdgeEnd.ToIfcString() + "," + EdgeGeometry.ToIfcString() + "," + SameSense.ToIfcString() + ");";

        /// <summary>
        /// Only real references are listed: unset or null ids are skipped, so callers walking the
        /// reference graph never meet #0-style entries.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (this.EdgeGeometry.Data == DataEntry.Value && !EdgeGeometry.Value.IsNull) yield return this.EdgeGeometry.Value;
        }

        /// <summary>
        /// Every id is remapped through the same map, so references stay consistent in the target
        /// model. SameSense holds no id and is passed over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var edgeStart_1 = this.EdgeStart.IfcIdCopy(map);
            var edgeEnd_2 = this.EdgeEnd.IfcIdCopy(map);
            var edgeGeometry_3 = this.EdgeGeometry.IfcIdCopy(map);
            // The result is not kept because the constructor already registers the copy with the
            // other database.
            var copy = new IfcEdgeCurve(other, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, SameSense);
        }

        /// <summary>
        /// This entity has no data beyond its attributes, so data equality and content equality are
        /// the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcEdgeCurve other)) return false;
            // The ids are compared directly, not the entities they point to, so this is only
            // meaningful for entities within the same database.
            if (this.EdgeStart != other.EdgeStart) return false;
            if (this.EdgeEnd != other.EdgeEnd) return false;
            if (this.EdgeGeometry != other.EdgeGeometry) return false;
            if (this.SameSense != other.SameSense) return false;
            return true;
        }

        /// <summary>
        /// The attributes are fed in declaration order; reordering these lines would change every
        /// stored hash and break lookups of existing entities.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, edgeStart_1);
            ImportIO.Add(hash, edgeEnd_2);
            ImportIO.Add(hash, edgeGeometry_3);
            ImportIO.Add(hash, sameSense_4);
            return hash.Inverse;
        }

        /// <summary>
        /// An edge curve never attaches itself to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, this follows the references into the entities they point to, so
        /// equal geometry held under different ids hashes the same across models.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, this.EdgeStart, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, this.EdgeEnd, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, this.EdgeGeometry, addOns);
            ImportIO.Add(hash, this.SameSense);
            // The items attached to this entity, if any, are folded into the hash as an unordered
            // set, so two models that attach the same items in a different order still match.
            List<IfcId> ids = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> v)) ? v : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// This is the deep counterpart of SameContent. It compares referenced entities
        /// structurally across two databases and then compares the attached item sets. It should
        /// stay in step with DeepHash so that deep-equal entities always hash alike.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcEdgeCurve other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.EdgeStart, thisAddOns, other.Database, other.EdgeStart, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.EdgeEnd, thisAddOns, other.Database, other.EdgeEnd, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.EdgeGeometry, thisAddOns, other.Database, other.EdgeGeometry, itemAddOns)) return false;
            // A plain boolean entry holds no reference, so a direct comparison is enough here.
            if (this.SameSense != other.SameSense) return false;
            List<IfcId> thisSet = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> v1)) ? v1 : null;
            List<IfcId> itemSet = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> v2)) ? v2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSet, thisAddOns, other.Database, itemSet, itemAddOns, true);
        }
    }
}
