using System;
namespace NotIfc.Geometry;

/// <summary>
/// The entity IfcManifoldSolidBrep and its subtypes, are represented as the connected boundaries of a solid in a
/// single space, and is a boundary representation enclosing a space, described by a closed shell. All dependent
/// entities are referenced by a single unique identifier, which is attached to each component and each shape.
/// </summary>
public abstract class ManifoldSolidBrep : SolidModel
{
    /// <summary>
    /// Identifies the outer boundary of the manifold solid in form of an IfcShell.
    /// </summary>
    public readonly IfcId Outer;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.ManifoldSolidBrep;

    /// <summary>
    /// Reached only through subclasses, since the class is abstract. A record read without an Outer
    /// shell is wrapped with IfcId.Null.
    /// </summary>
    public ManifoldSolidBrep(Ifc2x3.IfcManifoldSolidBrep item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null)
    { }

    public ManifoldSolidBrep(Ifc4.IfcManifoldSolidBrep item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null)
    { }

    public ManifoldSolidBrep(Ifc4x3Add2.IfcManifoldSolidBrep item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null)
    { }

    protected ManifoldSolidBrep(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outer) : base(version, ifcId)
    {
        Outer = outer;
    }

    /// <summary>
    /// Never creates a record. The entity is abstract in every supported schema, so each known
    /// version throws and callers must spawn a concrete subtype instead. An unknown version throws
    /// NotImplementedException.
    /// </summary>
    public static ManifoldSolidBrep Spawn(Database db, IfcId outer)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                throw new Exception("Ifc2x3Tc1.IfcManifoldSolidBrep is abstract.");
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                throw new Exception("Ifc4Add2Tc1.IfcManifoldSolidBrep is abstract.");
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                throw new Exception("Ifc4x3Add2.IfcManifoldSolidBrep is abstract.");
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
