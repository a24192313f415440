/*
 * Wraps a positional light-source entity, which has a position, a radius and three attenuation
 * factors, in one schema-neutral object for the 2x3, 4 and 4x3 schema versions. Three public
 * constructors read an existing entity of each schema into nullable fields, using IfcId.Null for
 * an absent reference. Spawn does the reverse: it writes a new entity into the database's current
 * schema and wraps it. The light attributes common to all light kinds are stored by the
 * LightSource base.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry;

/// <summary>
/// Not sealed, and its storing constructor is protected, so a derived light type can reuse these
/// fields by passing its own values through that constructor.
/// </summary>
public class LightSourcePositional : LightSource
{
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSourcePositional;

    /// <summary>
    /// Holds an entity id, which is IfcId.Null when the source entity has no position.
    /// </summary>
    public readonly IfcId Position;
    /// <summary>
    /// Radius and the three attenuation factors are null only when read from an entity that leaves
    /// them unset, because Spawn always supplies all four.
    /// </summary>
    public readonly double? Radius;
    public readonly double? ConstantAttenuation;
    public readonly double? DistanceAttenuation;
    public readonly double? QuadricAttenuation;

    /// <summary>
    /// Each schema constructor maps every optional attribute to its value when HasValue is true,
    /// and otherwise to null or IfcId.Null. The name is resolved to text through the entity's own
    /// database. The version tag records which schema the entity came from.
    /// </summary>
    public LightSourcePositional(Ifc2x3.IfcLightSourcePositional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null) { }
    public LightSourcePositional(Ifc4.IfcLightSourcePositional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null) { }
    public LightSourcePositional(Ifc4x3Add2.IfcLightSourcePositional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null, item.ConstantAttenuation.HasValue ? item.ConstantAttenuation.Value : null, item.DistanceAttenuation.HasValue ? item.DistanceAttenuation.Value : null, item.QuadricAttenuation.HasValue ? item.QuadricAttenuation.Value : null) { }
    /// <summary>
    /// Stores the values as given without validation, after the base constructor has taken the
    /// shared light attributes.
    /// </summary>
    protected LightSourcePositional(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string? name, IfcId lightColour, double? ambientIntensity, double? intensity, IfcId position, double? radius, double? constantAttenuation, double? distanceAttenuation, double? quadricAttenuation) 
        : base(version, ifcId, name, lightColour, ambientIntensity, intensity)
    {
        Position = position;
        Radius = radius;
        ConstantAttenuation = constantAttenuation;
        DistanceAttenuation = distanceAttenuation;
        QuadricAttenuation = quadricAttenuation;
    }

    /// <summary>
    /// Radius and the attenuation factors are non-nullable here, so they are always written as
    /// present values. The name, the colour and position references, and the two intensities may
    /// still be absent. An absent number is written as Entry(DataEntry.Null, 0d), and a missing
    /// reference as Entry(DataEntry.Null, IfcId.Null).
    /// </summary>
    public static LightSourcePositional Spawn(Database db, string? name, IfcId lightColour, double? ambientIntensity, double? intensity, IfcId position, double radius, double constantAttenuation, double distanceAttenuation, double quadricAttenuation)
    {
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                // A non-null name makes a string entity before the light entity, because arguments
                // run left to right. The nine Entry arguments follow the entity's attribute order.
                Ifc2x3.IfcLightSourcePositional lightSourcePositional2x3 = Ifc2x3.IfcLightSourcePositional.Spawn(db2x3,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation)
                    );
                // Builds the result from the new entity's id plus the caller's own values, with
                // nothing read back from the database.
                return new LightSourcePositional(db.Version, lightSourcePositional2x3.IfcId, name, lightColour, ambientIntensity, intensity, position, radius, constantAttenuation, distanceAttenuation, quadricAttenuation);

            // Same steps as the 2x3 case, against the IFC4 database and its string entity.
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                Ifc4.IfcDatabase db4 = db.Database4;
                Ifc4.IfcLightSourcePositional lightSourcePositional4 = Ifc4.IfcLightSourcePositional.Spawn(db4,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation)
                    );
                return new LightSourcePositional(db.Version, lightSourcePositional4.IfcId, name, lightColour, ambientIntensity, intensity, position, radius, constantAttenuation, distanceAttenuation, quadricAttenuation);

            // Same steps for IFC4x3.
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                Ifc4x3Add2.IfcDatabase db4x3 = db.Database4x3Add2;
                Ifc4x3Add2.IfcLightSourcePositional lightSourcePositional4x3 = Ifc4x3Add2.IfcLightSourcePositional.Spawn(db4x3,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    new Entry<double>(DataEntry.Value, radius),
                    new Entry<double>(DataEntry.Value, constantAttenuation),
                    new Entry<double>(DataEntry.Value, distanceAttenuation),
                    new Entry<double>(DataEntry.Value, quadricAttenuation)
                    );
                return new LightSourcePositional(db.Version, lightSourcePositional4x3.IfcId, name, lightColour, ambientIntensity, intensity, position, radius, constantAttenuation, distanceAttenuation, quadricAttenuation);

            default:
                // An unsupported version throws before any entity is created, with the version
                // name as the message.
                throw new System.NotImplementedException(db.Version.ToString());
        }
    }
}
