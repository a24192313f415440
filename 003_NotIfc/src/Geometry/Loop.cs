using System;
namespace NotIfc.Geometry;

/// <summary>
/// The entity IfcLoop is used for boundaries of an individual face (entity IfcFace) which are either the outer bounds
/// of a not-closed face or the inner hole contours of a closed face. The entity IfcLoop represents a list value of
/// the entity IfcOrientedEdge, which is used to give the face loop boundary sense of direction (for example for the
/// method to derive the upward normal of the face if required). The information is derived from all oriented edges
/// which are embedded in the loop. For a face outer bound loop, the list of the IfcOrientedEdge entity must have a
/// counterclockwise order, for a face inner bound loop a clockwise order. For inner holes where the entity
/// IfcFaceBound is used, the order of each IfcFace must follow the outer contour of the face.
/// </summary>
public class Loop : TopologicalRepresentationItem
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Loop;

    /// <summary>
    /// Only the record id and the schema version are kept, because IfcLoop has no attributes of its
    /// own for this wrapper to copy.
    /// </summary>
    public Loop(Ifc2x3.IfcLoop item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
    { }

    public Loop(Ifc4.IfcLoop item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    { }

    public Loop(Ifc4x3Add2.IfcLoop item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    { }

    /// <summary>
    /// Protected so derived loop types can pass their own version and record id up to the base.
    /// </summary>
    protected Loop(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }

    /// <summary>
    /// Creates a bare IfcLoop record in the database for db.Version and wraps its id. Versions
    /// other than the three listed throw NotImplementedException.
    /// </summary>
    public static Loop Spawn(Database db)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                var item = Ifc2x3.IfcLoop.Spawn(db.Database2x3);
                return new Loop(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var item = Ifc4.IfcLoop.Spawn(db.Database4);
                return new Loop(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var item = Ifc4x3Add2.IfcLoop.Spawn(db.Database4x3Add2);
                return new Loop(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId);
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
