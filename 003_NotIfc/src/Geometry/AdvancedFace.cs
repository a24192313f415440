/*
 * Wraps an advanced face entity from either of the two schema versions that define one behind a
 * single version-tagged type. The public constructors read an existing entity. Spawn writes a new
 * entity into the database that matches db.Version and wraps the id it gets back.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry;

public sealed class AdvancedFace : FaceSurface
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.AdvancedFace;

    /// <summary>
    /// Each optional attribute is unwrapped here: an unset Bounds becomes null, an unset
    /// FaceSurface becomes IfcId.Null and an unset SameSense becomes null.
    /// </summary>
    public AdvancedFace(Ifc4.IfcAdvancedFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null, item.FaceSurface.HasValue ? item.FaceSurface.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
    public AdvancedFace(Ifc4x3Add2.IfcAdvancedFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null, item.FaceSurface.HasValue ? item.FaceSurface.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
    private AdvancedFace(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId>? bounds, IfcId faceSurface, bool? sameSense) : base(version, ifcId, bounds, faceSurface, sameSense)
    {
    }

    /// <summary>
    /// A null bounds or a null faceSurface is written as a DataEntry.Null entry, and anything else
    /// as DataEntry.Value. sameSense is a plain bool here, so it is always written as a value. The
    /// wrapper is built from these arguments and the new entity's IfcId, not read back from the
    /// entity.
    /// </summary>
    public static AdvancedFace Spawn(Database db, ReadOnlyCollection<IfcId>? bounds, IfcId faceSurface, bool sameSense)
    {
        switch (db.Version)
        {
            // A 2x3 database fails with a plain Exception; versions the switch does not list reach
            // the NotImplementedException below.
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                throw new Exception("Ifc2x3Tc1.IfcAdvancedFace does not exist.");
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcAdvancedFace.Spawn(db.Database4,
                        bounds is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds),
                        faceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, faceSurface),
                        new Entry<bool>(DataEntry.Value, sameSense));
                    return new AdvancedFace(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, bounds, faceSurface, sameSense);
                }
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcAdvancedFace.Spawn(db.Database4x3Add2,
                        bounds is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds),
                        faceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, faceSurface),
                        new Entry<bool>(DataEntry.Value, sameSense));
                    return new AdvancedFace(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, bounds, faceSurface, sameSense);
                }
            default:
                throw new NotImplementedException(db.Version.ToString());
        }
    }
}
