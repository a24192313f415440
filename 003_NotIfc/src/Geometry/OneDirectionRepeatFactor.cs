/*
 * Wraps the repeat-factor record, which this code handles only for the Ifc2x3 schema. There is one
 * reading constructor, for Ifc2x3, and Spawn creates a record only when db.Version is Ifc2x3Tc1,
 * throwing for the two later versions.
 */
using System;
namespace NotIfc.Geometry;

/// <summary>
/// This entity defines a set of factors that control the repeating in one dimension of the geometric settings of a
/// representation.
/// </summary>
public class OneDirectionRepeatFactor : GeometricRepresentationItem
{
    /// <summary>
    /// Reference to the repeat factor; IfcId.Null when the record leaves it unset.
    /// </summary>
    public readonly IfcId RepeatFactor;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.OneDirectionRepeatFactor;

    public OneDirectionRepeatFactor(Ifc2x3.IfcOneDirectionRepeatFactor item) :
        this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.RepeatFactor.HasValue ? item.RepeatFactor.Value : IfcId.Null)
    { }

    /// <summary>
    /// Stores the reference without reading any database.
    /// </summary>
    protected OneDirectionRepeatFactor(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId repeatFactor) : base(version, ifcId)
    {
        RepeatFactor = repeatFactor;
    }

    /// <summary>
    /// A null repeatFactor is written as a Null entry.
    /// </summary>
    public static OneDirectionRepeatFactor Spawn(Database db, IfcId repeatFactor)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                var item = Ifc2x3.IfcOneDirectionRepeatFactor.Spawn(db.Database2x3,
                    repeatFactor.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, repeatFactor));
                return new OneDirectionRepeatFactor(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, repeatFactor);
            }
            // Both later versions throw a plain Exception here, unlike the NotImplementedException
            // below for versions that have no case.
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                throw new Exception("Ifc4Add2Tc1.IfcOneDirectionRepeatFactor does not exist.");
            }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                throw new Exception("Ifc4x3Add2.IfcOneDirectionRepeatFactor does not exist.");
            }
        }
        throw new NotImplementedException(db.Version.ToString());
    }
}
