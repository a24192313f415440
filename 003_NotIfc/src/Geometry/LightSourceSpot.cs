/*
 * Represents a spot light source from an IFC database in one of three schema versions (Ifc2x3Tc1,
 * Ifc4Add2Tc1, Ifc4x3Add2) as a single version-tagged object. The three public constructors copy
 * an existing version-specific record, turning each absent attribute into IfcId.Null or a null
 * double. All of them pass through the private constructor, which hands the light-source
 * attributes to LightSourcePositional and keeps the four spot attributes here. Spawn works the
 * other way: it picks the typed database for db.Version, writes a new record there and wraps it.
 * The spot fields are readonly and set once, during construction.
 */
using System;
namespace NotIfc.Geometry;

public sealed class LightSourceSpot : LightSourcePositional
{
    /// <summary>
    /// Reference to the spot's orientation record. It is IfcId.Null when the source record leaves
    /// it unset, so test IsNull before resolving it.
    /// </summary>
    public readonly IfcId Orientation;
    
    /// <summary>
    /// Null when the record has no value. Spawn also accepts null here and writes it as a Null
    /// entry.
    /// </summary>
    public readonly double? ConcentrationExponent;

    /// <summary>
    /// Nullable on the wrapper even though Spawn requires a value, because objects built from an
    /// existing record carry null when that record omits it.
    /// </summary>
    public readonly double? SpreadAngle;

    /// <summary>
    /// Same as SpreadAngle: Spawn requires a value, but this is null when read from a record that
    /// omits it.
    /// </summary>
    public readonly double? BeamWidthAngle;

    /// <summary>
    /// The same kind tag serves all three schema versions; the version itself goes to the base
    /// constructor instead.
    /// </summary>
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSourceSpot;

    /// <summary>
    /// Reads an Ifc2x3 record. The name attribute holds a reference, so it is resolved to text
    /// through the record's own database; a missing name gives a null string, not an empty one.
    /// </summary>
    public LightSourceSpot(Ifc2x3.IfcLightSourceSpot item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.ConcentrationExponent.HasValue ? item.ConcentrationExponent.Value : null, item.SpreadAngle.HasValue ? item.SpreadAngle.Value : null, item.BeamWidthAngle.HasValue ? item.BeamWidthAngle.Value : null) { }
    /// <summary>
    /// Same mapping for an Ifc4 record, tagged Ifc4Add2Tc1.
    /// </summary>
    public LightSourceSpot(Ifc4.IfcLightSourceSpot item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.ConcentrationExponent.HasValue ? item.ConcentrationExponent.Value : null, item.SpreadAngle.HasValue ? item.SpreadAngle.Value : null, item.BeamWidthAngle.HasValue ? item.BeamWidthAngle.Value : null) { }
    /// <summary>
    /// Same mapping for an Ifc4x3Add2 record.
    /// </summary>
    public LightSourceSpot(Ifc4x3Add2.IfcLightSourceSpot item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null, item.ConcentrationExponent.HasValue ? item.ConcentrationExponent.Value : null, item.SpreadAngle.HasValue ? item.SpreadAngle.Value : null, item.BeamWidthAngle.HasValue ? item.BeamWidthAngle.Value : null) { }
    /// <summary>
    /// Shared by all constructors and by Spawn. The first eleven attributes go to
    /// LightSourcePositional in this order, and the last four are kept here; nothing is read from
    /// or written to a database.
    /// </summary>
    private LightSourceSpot(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string name, IfcId lightColour,
        double? ambientIntensity, double? intensity, IfcId position, double? radius,
        double? constantAttenuation, double? distanceAttenuation, double? quadricAttenuation,
        IfcId orientation, double? concentrationExponent, double? spreadAngle, double? beamWidthAngle)
        : base(version, ifcId, name, lightColour, ambientIntensity, intensity, position, radius,
            constantAttenuation, distanceAttenuation, quadricAttenuation)
    {
        Orientation = orientation;
        ConcentrationExponent = concentrationExponent;
        SpreadAngle = spreadAngle;
        BeamWidthAngle = beamWidthAngle;
    }

    /// <summary>
    /// Creates a new spot light record in db and returns its wrapper. Radius, the three
    /// attenuations, spreadAngle and beamWidthAngle are plain doubles and are always written as
    /// values. Name, lightColour, ambientIntensity, intensity, position, orientation and
    /// concentrationExponent may be null (or IfcId.Null) and are then written as Null entries. For
    /// example, intensity = null with radius = 2.0 stores intensity as unset and radius as 2.0.
    /// </summary>
    public static LightSourceSpot Spawn(Database db,
        string name, IfcId lightColour, double? ambientIntensity, double? intensity, IfcId position, double radius,
        double constantAttenuation, double distanceAttenuation, double quadricAttenuation,
        IfcId orientation, double? concentrationExponent, double spreadAngle, double beamWidthAngle)
    {
        // Each case repeats the same mapping against a different schema namespace and typed
        // database, so a change to one branch has to be made in all three.
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
            {
                // The name string record and the spot record are both created through idb, so the
                // stored name reference points into the same version database.
                var idb = db.Database2x3;
                // The arguments are positional, and many of them share the double type. Swapping
                // two would still compile but store the values under the wrong attributes, so the
                // order must stay as it is. A non-null name first creates a ObteviaString record
                // in the same database, and that record's id is stored.
                var item = Ifc2x3.IfcLightSourceSpot.Spawn(idb,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(idb, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation),
                    orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                    concentrationExponent.HasValue ? new Entry<double>(DataEntry.Value, concentrationExponent.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    new Entry<double>(DataEntry.Value, spreadAngle),
                    new Entry<double>(DataEntry.Value, beamWidthAngle));
                    // The wrapper is built from the caller's arguments rather than read back. Only
                    // its id comes from the new record, and the name stays the string that was
                    // passed in.
                    return new LightSourceSpot(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                    item.IfcId,
                    name,
                    lightColour,
                    ambientIntensity,
                    intensity,
                    position,
                    radius,
                    constantAttenuation,
                    distanceAttenuation,
                    quadricAttenuation,
                    orientation,
                    concentrationExponent,
                    spreadAngle,
                    beamWidthAngle);
            }
            // Same steps as the Ifc2x3Tc1 branch, against the Ifc4 types.
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
            {
                var idb = db.Database4;
                // The argument order matches the Ifc2x3 call above, and the same ordering rule
                // applies here.
                var item = Ifc4.IfcLightSourceSpot.Spawn(idb,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(idb, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation),
                    orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                    concentrationExponent.HasValue ? new Entry<double>(DataEntry.Value, concentrationExponent.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    new Entry<double>(DataEntry.Value, spreadAngle),
                    new Entry<double>(DataEntry.Value, beamWidthAngle));
                    // Same wrapper construction as in the Ifc2x3Tc1 branch, tagged Ifc4Add2Tc1.
                    return new LightSourceSpot(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                    item.IfcId,
                    name,
                    lightColour,
                    ambientIntensity,
                    intensity,
                    position,
                    radius,
                    constantAttenuation,
                    distanceAttenuation,
                    quadricAttenuation,
                    orientation,
                    concentrationExponent,
                    spreadAngle,
                    beamWidthAngle);
            }
            // Same steps again, for Ifc4x3Add2.
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
            {
                var idb = db.Database4x3Add2;
                // Keep this argument list in step with the two branches above.
                var item = Ifc4x3Add2.IfcLightSourceSpot.Spawn(idb,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(idb, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation),
                    orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation),
                    concentrationExponent.HasValue ? new Entry<double>(DataEntry.Value, concentrationExponent.Value) : new Entry<double>(DataEntry.Null, 0.0),
                    new Entry<double>(DataEntry.Value, spreadAngle),
                    new Entry<double>(DataEntry.Value, beamWidthAngle));
                    // Tagged Ifc4x3Add2; otherwise identical to the earlier returns.
                    return new LightSourceSpot(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                    item.IfcId,
                    name,
                    lightColour,
                    ambientIntensity,
                    intensity,
                    position,
                    radius,
                    constantAttenuation,
                    distanceAttenuation,
                    quadricAttenuation,
                    orientation,
                    concentrationExponent,
                    spreadAngle,
                    beamWidthAngle);
            }
        }
        // Reached only when db.Version matches no case. No record is written, and the message is
        // the version's name.
        throw new NotImplementedException(db.Version.ToString());
    }
}
