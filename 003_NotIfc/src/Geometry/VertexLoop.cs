/*
 * Wraps a vertex loop entity for the three listed schema versions. Its only attribute is the id of
 * the vertex that forms the loop. The constructors read that id, using IfcId.Null when it is
 * unset. Spawn writes a new entity into the database that matches db.Version and wraps the
 * returned id together with the given loopVertex.
 */
using System;

namespace NotIfc.Geometry;

public sealed class VertexLoop : Loop
{
    /// <summary>
    /// IfcId.Null when the source entity left LoopVertex unset or Spawn was given a null id.
    /// </summary>
    public readonly IfcId LoopVertex;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.VertexLoop;

    /// <summary>
    /// The three public constructors differ only in the entity type they read and the version tag
    /// they store.
    /// </summary>
    public VertexLoop(Ifc2x3.IfcVertexLoop item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.LoopVertex.HasValue ? item.LoopVertex.Value : IfcId.Null)
    {
    }
    public VertexLoop(Ifc4.IfcVertexLoop item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.LoopVertex.HasValue ? item.LoopVertex.Value : IfcId.Null)
    {
    }
    public VertexLoop(Ifc4x3Add2.IfcVertexLoop item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.LoopVertex.HasValue ? item.LoopVertex.Value : IfcId.Null)
    {
    }

    private VertexLoop(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId loopVertex) : base(version, ifcId)
    {
        LoopVertex = loopVertex;
    }

    /// <summary>
    /// loopVertex becomes a DataEntry.Null entry when IsNull, otherwise a value entry. For example,
    /// Spawn(db, IfcId.Null) creates a loop with no vertex set. The id is not checked to point at a
    /// vertex.
    /// </summary>
    public static VertexLoop Spawn(Database db, IfcId loopVertex)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    var item = Ifc2x3.IfcVertexLoop.Spawn(db.Database2x3,
                        loopVertex.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, loopVertex));
                    return new VertexLoop(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, loopVertex);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcVertexLoop.Spawn(db.Database4,
                        loopVertex.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, loopVertex));
                    return new VertexLoop(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, loopVertex);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcVertexLoop.Spawn(db.Database4x3Add2,
                        loopVertex.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, loopVertex));
                    return new VertexLoop(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, loopVertex);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
