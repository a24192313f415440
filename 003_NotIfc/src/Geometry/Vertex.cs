using System;

namespace NotIfc.Geometry;

/// <summary>
/// Not sealed because VertexPoint derives from it and uses the protected constructor to set its own
/// version and id.
/// </summary>
public class Vertex : TopologicalRepresentationItem
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Vertex;

    public Vertex(Ifc2x3.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.IFC2X3_Final, item.IfcId)
    {
    }
    public Vertex(Ifc4.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.IFC4_ADD2, item.IfcId)
    {
    }
    public Vertex(Ifc4x3Add2.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.IFC4323_ADD2, item.IfcId)
    {
    }

    protected Vertex(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId)
    {
    }

    /// <summary>
    /// The record has no attributes, so each branch only creates it and wraps its id. Unknown
    /// versions throw NotImplementedException.
    /// </summary>
    public static Vertex Spawn(Database db)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.IFC2X3_Final:
                {
                    var item = Ifc2x3.IfcVertex.Spawn(db.Database2x3);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.IFC2X3_Final, item.IfcId);
                }
            case Obtevia.MicroIfc.IfcVersion.IFC4_ADD2:
                {
                    var item = Ifc4.IfcVertex.Spawn(db.Database4);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.IFC4_ADD2, item.IfcId);
                }
            case Obtevia.MicroIfc.IfcVersion.IFC4323_ADD2:
                {
                    var item = Ifc4x3Add2.IfcVertex.Spawn(db.Database4x3Add2);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.IFC4323_ADD2, item.IfcId);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
