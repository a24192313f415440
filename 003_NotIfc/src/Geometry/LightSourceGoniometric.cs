/*
 * Wraps a goniometric light-source entity from an IFC model in one schema-neutral, read-only
 * object, whichever of the three schema versions (2x3, 4, 4x3) the model uses. Reading goes
 * through the three public constructors: each unpacks its schema's entity into plain nullable
 * values and hands them to one private constructor. Writing goes through Spawn, which creates the
 * entity in the database's schema and returns a wrapper for it. In both directions an unset
 * reference is IfcId.Null and an unset number is a null double. The light attributes shared with
 * other light kinds are passed on to the LightSource base.
 */
using Obtevia.MicroIfc;

using NotIfc.IfcCommon;

namespace NotIfc.Geometry;

/// <summary>
/// Sealed, and its storing constructor is private, so instances come only from an existing schema
/// entity or from Spawn.
/// </summary>
public sealed class LightSourceGoniometric : LightSource
{
    /// <summary>
    /// Fixed tag that the base type exposes, so callers can tell this representation item apart
    /// from the other light kinds without a type test.
    /// </summary>
    public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSourceGoniometric;

    /// <summary>
    /// Position, ColourAppearance and LightDistributionDataSource reference other entities by id,
    /// and each holds IfcId.Null when the source attribute is unset.
    /// </summary>
    public readonly IfcId Position;
    public readonly IfcId ColourAppearance;
    /// <summary>
    /// ColourTemperature and LuminousFlux are null only on the read path, when the source entity
    /// leaves them unset, because Spawn always writes both as present values.
    /// </summary>
    public readonly double? ColourTemperature;
    public readonly double? LuminousFlux;
    /// <summary>
    /// Already mapped from the schema-specific enum by Convert(), so this one type serves all three
    /// schema versions.
    /// </summary>
    public readonly IfcLightEmissionSourceEnum LightEmissionSource;
    public readonly IfcId LightDistributionDataSource;

    /// <summary>
    /// The three constructors differ only in the entity type they accept and the version tag they
    /// record. For every optional attribute, HasValue picks the stored value and otherwise falls
    /// back to null or IfcId.Null. The name is looked up through the entity's own database and kept
    /// as text, not as the id of the string entity.
    /// </summary>
    public LightSourceGoniometric(Ifc2x3.IfcLightSourceGoniometric item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ColourAppearance.HasValue ? item.ColourAppearance.Value : IfcId.Null, item.ColourTemperature.HasValue ? item.ColourTemperature.Value : null, item.LuminousFlux.HasValue ? item.LuminousFlux.Value : null, item.LightEmissionSource.Convert(), item.LightDistributionDataSource.HasValue ? item.LightDistributionDataSource.Value : IfcId.Null) { }
    public LightSourceGoniometric(Ifc4.IfcLightSourceGoniometric item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ColourAppearance.HasValue ? item.ColourAppearance.Value : IfcId.Null, item.ColourTemperature.HasValue ? item.ColourTemperature.Value : null, item.LuminousFlux.HasValue ? item.LuminousFlux.Value : null, item.LightEmissionSource.Convert(), item.LightDistributionDataSource.HasValue ? item.LightDistributionDataSource.Value : IfcId.Null) { }
    public LightSourceGoniometric(Ifc4x3Add2.IfcLightSourceGoniometric item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.ColourAppearance.HasValue ? item.ColourAppearance.Value : IfcId.Null, item.ColourTemperature.HasValue ? item.ColourTemperature.Value : null, item.LuminousFlux.HasValue ? item.LuminousFlux.Value : null, item.LightEmissionSource.Convert(), item.LightDistributionDataSource.HasValue ? item.LightDistributionDataSource.Value : IfcId.Null) { }
    /// <summary>
    /// Copies its arguments into the readonly fields without checking them. The shared light
    /// attributes go to the base constructor first.
    /// </summary>
    LightSourceGoniometric(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string? name, IfcId lightColour, double? ambientIntensity, double? intensity, IfcId position, IfcId colourAppearance, double? colourTemperature, double? luminousFlux, IfcLightEmissionSourceEnum lightEmissionSource, IfcId lightDistributionDataSource) 
        : base(version, ifcId, name, lightColour, ambientIntensity, intensity)
    {
        Position = position;
        ColourAppearance = colourAppearance;
        ColourTemperature = colourTemperature;
        LuminousFlux = luminousFlux;
        LightEmissionSource = lightEmissionSource;
        LightDistributionDataSource = lightDistributionDataSource;
    }

    /// <summary>
    /// Writes a new goniometric light entity into the database for its current schema version and
    /// returns a wrapper built from the same arguments. Reference ids and nullable numbers are
    /// turned into Entry values marked Null or Value. For example, a null ambientIntensity becomes
    /// Entry(DataEntry.Null, 0d), where the 0 only fills the slot, and 0.5 becomes
    /// Entry(DataEntry.Value, 0.5).
    /// </summary>
    public static LightSourceGoniometric Spawn(Database db, string? name, IfcId lightColour, double? ambientIntensity, double? intensity, IfcId position, IfcId colourAppearance, double colourTemperature, double luminousFlux, IfcLightEmissionSourceEnum lightEmissionSource, IfcId lightDistributionDataSource)
    {
        // Each case reaches into the typed database for that version, so the entity and the enum
        // conversion must come from the same schema.
        switch (db.Version)
        {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                Ifc2x3.IfcDatabase db2x3 = db.Database2x3;
                // Arguments run left to right, so a non-null name first creates a separate string
                // entity, and its id is passed on. A null name creates nothing. The Entry
                // arguments are positional and follow the entity's attribute order.
                Ifc2x3.IfcLightSourceGoniometric lightSourceGoniometric2x3 = Ifc2x3.IfcLightSourceGoniometric.Spawn(db2x3, 
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    colourAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, colourAppearance),
                    new Entry<double>(DataEntry.Value, colourTemperature),
                    new Entry<double>(DataEntry.Value, luminousFlux),
                    lightEmissionSource.ConvertTo2x3(),
                    lightDistributionDataSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightDistributionDataSource)
                    );
                // The wrapper takes the new entity's id but copies every other value from the
                // caller's arguments instead of reading them back from the database.
                return new LightSourceGoniometric(db.Version, lightSourceGoniometric2x3.IfcId, name, lightColour, ambientIntensity, intensity, position, colourAppearance, colourTemperature, luminousFlux, lightEmissionSource, lightDistributionDataSource);

            // Same steps as the 2x3 case, using the IFC4 database, string entity and enum
            // conversion.
            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                Ifc4.IfcDatabase db4 = db.Database4;
                Ifc4.IfcLightSourceGoniometric lightSourceGoniometric4 = Ifc4.IfcLightSourceGoniometric.Spawn(db4,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    colourAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, colourAppearance),
                    new Entry<double>(DataEntry.Value, colourTemperature),
                    new Entry<double>(DataEntry.Value, luminousFlux),
                    lightEmissionSource.ConvertTo4(),
                    lightDistributionDataSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightDistributionDataSource)
                    );
                return new LightSourceGoniometric(db.Version, lightSourceGoniometric4.IfcId, name, lightColour, ambientIntensity, intensity, position, colourAppearance, colourTemperature, luminousFlux, lightEmissionSource, lightDistributionDataSource);

            // Same steps again for IFC4x3, with ConvertTo4x3Add2 mapping the emission source.
            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                Ifc4x3Add2.IfcDatabase db4x3 = db.Database4x3Add2;
                Ifc4x3Add2.IfcLightSourceGoniometric lightSourceGoniometric4x3 = Ifc4x3Add2.IfcLightSourceGoniometric.Spawn(db4x3,
                    name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3, name).IfcId),
                    lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                    ambientIntensity.HasValue ? new Entry<double>(DataEntry.Value, ambientIntensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    intensity.HasValue ? new Entry<double>(DataEntry.Value, intensity.Value) : new Entry<double>(DataEntry.Null, 0d),
                    position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                    colourAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, colourAppearance),
                    new Entry<double>(DataEntry.Value, colourTemperature),
                    new Entry<double>(DataEntry.Value, luminousFlux),
                    lightEmissionSource.ConvertTo4x3Add2(),
                    lightDistributionDataSource.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightDistributionDataSource)
                    );
                return new LightSourceGoniometric(db.Version, lightSourceGoniometric4x3.IfcId, name, lightColour, ambientIntensity, intensity, position, colourAppearance, colourTemperature, luminousFlux, lightEmissionSource, lightDistributionDataSource);

            default:
                // Any other version stops here before anything is written, and the version name is
                // the exception message.
                throw new System.NotImplementedException(db.Version.ToString());
        }
    }
}
