/*
 * Wraps a vertex entity, which carries no attributes of its own, for all three listed schema
 * versions. Spawn only needs the database: it picks the store that matches db.Version, creates an
 * empty entity and wraps its new IfcId.
 */
using System;

namespace NotIfc.Geometry;

/// <summary>
/// Left unsealed with a protected constructor so VertexPoint can derive from it.
/// </summary>
public class Vertex : TopologicalRepresentationItem
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Vertex;

    public Vertex(Ifc2x3.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
    {
    }
    public Vertex(Ifc4.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    {
    }
    public Vertex(Ifc4x3Add2.IfcVertex item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    {
    }

    protected Vertex(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId)
    {
    }

    /// <summary>
    /// Unlike the other factories, no version listed here throws. Only versions the switch does not
    /// name reach NotImplementedException.
    /// </summary>
    public static Vertex Spawn(Database db)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    var item = Ifc2x3.IfcVertex.Spawn(db.Database2x3);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcVertex.Spawn(db.Database4);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcVertex.Spawn(db.Database4x3Add2);
                    return new Vertex(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
