/*
 * Wraps the two-direction repeat factor, which this code supports only for the 2x3 schema. It
 * reads the second factor from an existing entity, or creates one through Spawn. The first factor
 * passes to the OneDirectionRepeatFactor constructor.
 */
using System;

namespace NotIfc.Geometry;

public sealed class TwoDirectionRepeatFactor : OneDirectionRepeatFactor
{
    /// <summary>
    /// IfcId.Null when the source entity had no SecondRepeatFactor entry.
    /// </summary>
    public readonly IfcId SecondRepeatFactor;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.TwoDirectionRepeatFactor;

    /// <summary>
    /// There is only a 2x3 constructor, matching Spawn, whose other named versions throw.
    /// </summary>
    public TwoDirectionRepeatFactor(Ifc2x3.IfcTwoDirectionRepeatFactor item)
        : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.RepeatFactor.HasValue ? item.RepeatFactor.Value : IfcId.Null, item.SecondRepeatFactor.HasValue ? item.SecondRepeatFactor.Value : IfcId.Null)
    {
    }

    private TwoDirectionRepeatFactor(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId repeatFactor, IfcId secondRepeatFactor)
        : base(version, ifcId, repeatFactor)
    {
        SecondRepeatFactor = secondRepeatFactor;
    }

    /// <summary>
    /// Each id is written as DataEntry.Null when IsNull and as a value otherwise, so either factor
    /// can be left unset independently.
    /// </summary>
    public static TwoDirectionRepeatFactor Spawn(Database db, IfcId repeatFactor, IfcId secondRepeatFactor)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    var item = Ifc2x3.IfcTwoDirectionRepeatFactor.Spawn(db.Database2x3, 
                        repeatFactor.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, repeatFactor),
                        secondRepeatFactor.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondRepeatFactor));
                    return new TwoDirectionRepeatFactor(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, repeatFactor, secondRepeatFactor);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                // Both later versions fail with a plain Exception. Unlisted versions still reach
                // NotImplementedException.
                throw new Exception("Ifc4Add2Tc1.IfcTwoDirectionRepeatFactor does not exist.");
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                throw new Exception("Ifc4x3Add2.IfcTwoDirectionRepeatFactor does not exist.");
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
