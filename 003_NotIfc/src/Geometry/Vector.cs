/*
 * Wraps a vector entity from any of the three listed schema versions as one type holding an
 * orientation id and a magnitude. The constructors read those two attributes, replacing unset ones
 * with IfcId.Null or null. Spawn writes a new entity into the database that matches db.Version and
 * returns a wrapper built from the arguments and the new IfcId.
 */
using System;

namespace NotIfc.Geometry;

public sealed class Vector : GeometricRepresentationItem
{
    public readonly IfcId Orientation;
    /// <summary>
    /// Null only when read from an entity whose Magnitude was unset. A vector made by Spawn always
    /// has a value here.
    /// </summary>
    public readonly double? Magnitude;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.Vector;

    /// <summary>
    /// Magnitude falls back to null rather than zero, so an unset magnitude stays distinguishable
    /// from 0.0.
    /// </summary>
    public Vector(Ifc2x3.IfcVector item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.Magnitude.HasValue ? item.Magnitude.Value : null) { }
    public Vector(Ifc4.IfcVector item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.Magnitude.HasValue ? item.Magnitude.Value : null) { }
    public Vector(Ifc4x3Add2.IfcVector item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.Magnitude.HasValue ? item.Magnitude.Value : null) { }
    private Vector(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId orientation, double? magnitude)
        : base(version, ifcId)
    {
        Orientation = orientation;
        Magnitude = magnitude;
    }

    /// <summary>
    /// orientation is written as a DataEntry.Null entry when IsNull, otherwise as a value.
    /// magnitude is always written as a value, including 0 or negative numbers, since nothing here
    /// checks its range.
    /// </summary>
    public static Vector Spawn(Database db, IfcId orientation, double magnitude)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    var item = Ifc2x3.IfcVector.Spawn(db.Database2x3, 
                        orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                        new Entry<double>(DataEntry.Value, magnitude));
                    // The double is widened into the nullable Magnitude field, so a spawned vector
                    // never has a null magnitude.
                    return new Vector(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, orientation, magnitude);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcVector.Spawn(db.Database4, 
                        orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                        new Entry<double>(DataEntry.Value, magnitude));
                    return new Vector(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, orientation, magnitude);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcVector.Spawn(db.Database4x3Add2, 
                        orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                        new Entry<double>(DataEntry.Value, magnitude));
                    return new Vector(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, orientation, magnitude);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
