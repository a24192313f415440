/*
 * Wraps line records from the three supported schema versions in one version-tagged type that
 * holds the point and direction references. The constructors copy from an existing record, turning
 * an absent reference into IfcId.Null. Spawn goes the other way: it writes a new record into the
 * database that matches db.Version and returns a wrapper for it.
 */
using System;
namespace NotIfc.Geometry;

/// <summary>
/// The entity defines an unbounded line given by a point on the line and a direction vector.
/// </summary>
public sealed class Line : Curve
{
    /// <summary>
    /// Point on the line from which the line is defined.
    /// </summary>
    public readonly IfcId Pnt;

    /// <summary>
    /// Vector direction of the line. In contrast to its use for the IfcAxis2Placement, the vector is not normalized
    /// (SELF\IfcVector).
    /// </summary>
    public readonly IfcId Dir;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Line;

    /// <summary>
    /// Tags the wrapper with Ifc2x3Tc1. Pnt and Dir stay IfcId.Null when the record lacks them; the
    /// next two constructors do the same for their versions.
    /// </summary>
    public Line(Ifc2x3.IfcLine item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Pnt.HasValue ? item.Pnt.Value : IfcId.Null, item.Dir.HasValue ? item.Dir.Value : IfcId.Null)
    { }

    public Line(Ifc4.IfcLine item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Pnt.HasValue ? item.Pnt.Value : IfcId.Null, item.Dir.HasValue ? item.Dir.Value : IfcId.Null)
    { }

    public Line(Ifc4x3Add2.IfcLine item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Pnt.HasValue ? item.Pnt.Value : IfcId.Null, item.Dir.HasValue ? item.Dir.Value : IfcId.Null)
    { }
    
    /// <summary>
    /// Stores the two references without reading any database; the version and id go to Curve.
    /// </summary>
    private Line(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId pnt, IfcId dir) : base(version, ifcId)
    {
        Pnt = pnt;
        Dir = dir;
    }

    /// <summary>
    /// A null IfcId for pnt or dir is written as a Null entry rather than as a value. The returned
    /// wrapper keeps the caller's ids exactly as given, and only its own id comes from the new
    /// record.
    /// </summary>
    public static Line Spawn(Database db, IfcId pnt, IfcId dir)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                var item = Ifc2x3.IfcLine.Spawn(db.Database2x3,
                    pnt.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pnt),
                    dir.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, dir));
                return new Line(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, pnt, dir);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var item = Ifc4.IfcLine.Spawn(db.Database4,
                    pnt.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pnt),
                    dir.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, dir));
                return new Line(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, pnt, dir);
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var item = Ifc4x3Add2.IfcLine.Spawn(db.Database4x3Add2,
                    pnt.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pnt),
                    dir.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, dir));
                return new Line(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, pnt, dir);
            }
        }
        // Any version without a case above ends here, with the version's name as the message, and
        // no record is written.
        throw new NotImplementedException(db.Version.ToString());
    }
}
