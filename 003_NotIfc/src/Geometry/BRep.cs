/*
 * Wraps advanced boundary-representation solids, with and without voids, for the two schema
 * versions that define them, and creates new ones. The constructors that take a schema entity read
 * its attributes and replace each unset one with IfcId.Null or null. Each Spawn writes a new
 * entity into the database that matches db.Version. It then builds the wrapper from the caller's
 * arguments and the entity's new IfcId. AdvancedBrepWithVoids reuses the AdvancedBrep chain for
 * Outer and only adds Voids.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry;

/// <summary>
/// This class is left unsealed and its versioned constructor is protected so that
/// AdvancedBrepWithVoids can chain through it.
/// </summary>
public class AdvancedBrep : ManifoldSolidBrep
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.AdvancedBrep;

    /// <summary>
    /// An unset Outer becomes IfcId.Null, so callers test IsNull rather than an entry flag.
    /// </summary>
    public AdvancedBrep(Ifc4.IfcAdvancedBrep item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null)
    {
    }
    public AdvancedBrep(Ifc4x3Add2.IfcAdvancedBrep item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null)
    {
    }

    protected AdvancedBrep(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outer) : base(version, ifcId, outer)
    {
    }

    /// <summary>
    /// The outer id goes in as a DataEntry.Null entry when outer.IsNull and as a value otherwise.
    /// For example, passing IfcId.Null creates an entity whose Outer is unset.
    /// </summary>
    public static AdvancedBrep Spawn(Database db, IfcId outer)
    {
        switch (db.Version)
        {
            // This version is rejected with a plain Exception. Only versions the switch does not
            // name reach NotImplementedException.
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                throw new Exception("Ifc2x3Tc1.IfcAdvancedBrep does not exist.");
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcAdvancedBrep.Spawn(db.Database4,
                        outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer));
                    return new AdvancedBrep(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, outer);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcAdvancedBrep.Spawn(db.Database4x3Add2,
                        outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer));
                    return new AdvancedBrep(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, outer);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}

public sealed class AdvancedBrepWithVoids : AdvancedBrep
{
    /// <summary>
    /// Null when the source entity had no Voids entry or Spawn was given null. An empty collection
    /// stays an empty collection and is written as a value.
    /// </summary>
    public readonly ReadOnlyCollection<IfcId>? Voids;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.AdvancedBrepWithVoids;

    /// <summary>
    /// Outer is unwrapped the same way as in AdvancedBrep. An unset Voids becomes null.
    /// </summary>
    public AdvancedBrepWithVoids(Ifc4.IfcAdvancedBrepWithVoids item) 
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null, item.Voids.HasValue ? item.Voids.Value : null)
    {
    }
    public AdvancedBrepWithVoids(Ifc4x3Add2.IfcAdvancedBrepWithVoids item) 
        : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Outer.HasValue ? item.Outer.Value : IfcId.Null, item.Voids.HasValue ? item.Voids.Value : null)
    {
    }

    private AdvancedBrepWithVoids(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outer, ReadOnlyCollection<IfcId>? voids) : base(version, ifcId, outer)
    {
        Voids = voids;
    }

    /// <summary>
    /// Both outer and voids are wrapped separately, so either one can be written as unset while the
    /// other carries a value.
    /// </summary>
    public static AdvancedBrepWithVoids Spawn(Database db, IfcId outer, ReadOnlyCollection<IfcId>? voids)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                throw new Exception("Ifc2x3Tc1.IfcAdvancedBrepWithVoids does not exist.");
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcAdvancedBrepWithVoids.Spawn(db.Database4,
                        outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer),
                        voids is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, voids));
                    return new AdvancedBrepWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, outer, voids);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcAdvancedBrepWithVoids.Spawn(db.Database4x3Add2,
                        outer.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer),
                        voids is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, voids));
                    return new AdvancedBrepWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, outer, voids);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
