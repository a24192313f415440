using System;

namespace NotIfc.Geometry;

/// <summary>
/// Extends Vertex with the id of the point geometry behind the vertex, for all three listed schema
/// versions. The constructors read VertexGeometry, using IfcId.Null when it is unset, and chain to
/// Vertex's protected constructor for the version and id. Spawn writes a new point-vertex entity
/// into the database that matches db.Version and wraps its returned id.
/// </summary>
public sealed class VertexPoint : Vertex
{
    /// <summary>
    /// IfcId.Null when the source entity left VertexGeometry unset or Spawn was given a null id.
    /// </summary>
    public readonly IfcId VertexGeometry;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.VertexPoint;

    public VertexPoint(Ifc2x3.IfcVertexPoint item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.VertexGeometry.HasValue ? item.VertexGeometry.Value : IfcId.Null)
    {
    }
    public VertexPoint(Ifc4.IfcVertexPoint item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.VertexGeometry.HasValue ? item.VertexGeometry.Value : IfcId.Null)
    {
    }
    public VertexPoint(Ifc4x3Add2.IfcVertexPoint item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.VertexGeometry.HasValue ? item.VertexGeometry.Value : IfcId.Null)
    {
    }

    /// <summary>
    /// Only the version and id go to Vertex. VertexGeometry is the sole state this subclass adds.
    /// </summary>
    private VertexPoint(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId vertexGeometry) : base(version, ifcId)
    {
        VertexGeometry = vertexGeometry;
    }

    /// <summary>
    /// vertexGeometry becomes a DataEntry.Null entry when IsNull, otherwise a value entry. As with
    /// Vertex.Spawn, none of the listed versions throw. Only unlisted ones reach
    /// NotImplementedException.
    /// </summary>
    public static VertexPoint Spawn(Database db, IfcId vertexGeometry)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    var item = Ifc2x3.IfcVertexPoint.Spawn(db.Database2x3,
                        vertexGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, vertexGeometry));
                    return new VertexPoint(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, vertexGeometry);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcVertexPoint.Spawn(db.Database4,
                        vertexGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, vertexGeometry));
                    return new VertexPoint(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, vertexGeometry);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcVertexPoint.Spawn(db.Database4x3Add2,
                        vertexGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, vertexGeometry));
                    return new VertexPoint(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, vertexGeometry);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
