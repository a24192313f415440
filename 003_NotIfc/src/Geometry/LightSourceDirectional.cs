/*
 * Wraps a directional light-source entity from one of three IFC schema databases as an object that
 * does not depend on the schema version, and can create one. The public constructors read a
 * schema-specific item, map unset attributes to null or IfcId.Null, and pass them through the
 * private constructor to LightSource. Spawn goes the other way: it encodes its arguments as
 * present or null entries and writes a new entity into the database chosen by db.Version. The only
 * extra state beyond the base is Orientation, kept as an entity reference rather than a resolved
 * direction.
 */
using System;


namespace NotIfc.Geometry
{
    /// <summary>
    /// Differs from the ambient kind only by the Orientation reference, which this class stores
    /// itself because the LightSource base constructor has no parameter for it.
    /// </summary>
    public sealed class LightSourceDirectional : LightSource
    {
        /// <summary>
        /// Reference to the orientation entity in the source database, or IfcId.Null when the
        /// attribute is unset. Only the IfcId is kept, so a reader must resolve the direction
        /// through the database the wrapper came from.
        /// </summary>
        public readonly IfcId Orientation;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSourceDirectional;

        /// <summary>
        /// Each overload reads Orientation with the same HasValue test as LightColour, so an item
        /// with no orientation yields IfcId.Null. The version tag each overload records is fixed.
        /// </summary>
        public LightSourceDirectional(Ifc2x3.IfcLightSourceDirectional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null) { }
        public LightSourceDirectional(Ifc4.IfcLightSourceDirectional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null) { }
        public LightSourceDirectional(Ifc4x3Add2.IfcLightSourceDirectional item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null, item.Orientation.HasValue ? item.Orientation.Value : IfcId.Null) { }
        /// <summary>
        /// Orientation is the last parameter; the first six are forwarded to the base unchanged.
        /// </summary>
        private LightSourceDirectional
            (
                Obtevia.MicroIfc.IfcVersion version,
                IfcId ifcId,
                string? name,
                IfcId lightColour,
                double? ambientIntensity,
                double? intensity,
                IfcId orientation
            )
            : base(version, ifcId, name, lightColour, ambientIntensity, intensity)
        {
            // Assigned here because the field is readonly and the base call cannot set it.
            Orientation = orientation;
        }


        /// <summary>
        /// Creates the entity in the active schema of db and returns a wrapper for it. A non-null
        /// orientation should already be an IfcId in that same database, since it is written as
        /// given; passing IfcId.Null leaves the attribute unset.
        /// </summary>
        public static LightSourceDirectional Spawn
            (
                Database db,
                string? name,
                IfcId lightColour,
                double? ambientIntensity,
                double? intensity,
                IfcId orientation
            )
        {
            // Example: with db.Version equal to Ifc4Add2Tc1, only db.Database4 is used and the
            // returned wrapper is tagged Ifc4Add2Tc1.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var database = db.Database2x3;
                        // Argument order must match the schema Spawn's parameters: name, colour,
                        // ambient intensity, intensity, orientation. A non-null name spawns its
                        // string entity before the light source itself, and orientation uses the
                        // same IsNull test as lightColour.
                        var lightSourceDirectional = Ifc2x3.IfcLightSourceDirectional.Spawn(database,
                                                                                     name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(database, name).IfcId),
                                                                                     lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                                     ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                                     intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity),
                                                                                     orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation));

                        // The wrapper receives the caller's orientation, the same IfcId written
                        // into the entity, so Orientation on the result equals the stored
                        // reference.
                        return new LightSourceDirectional(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, lightSourceDirectional.IfcId, name, lightColour, ambientIntensity, intensity, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var database = db.Database4;
                        // Same encoding as the Ifc2x3 branch, with the Ifc4 string and
                        // light-source types so the name entity is created in Database4.
                        var lightSourceDirectional = Ifc4.IfcLightSourceDirectional.Spawn(database,
                                                                                     name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database, name).IfcId),
                                                                                     lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                                     ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                                     intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity),
                                                                                     orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation));

                        return new LightSourceDirectional(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, lightSourceDirectional.IfcId, name, lightColour, ambientIntensity, intensity, orientation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var database = db.Database4x3Add2;
                        // Same again for the 4x3 Add2 database; an attribute added to one branch
                        // has to be added to all three.
                        var lightSourceDirectional = Ifc4x3Add2.IfcLightSourceDirectional.Spawn(database,
                                                                                     name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database, name).IfcId),
                                                                                     lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                                     ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                                     intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity),
                                                                                     orientation.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, orientation));

                        return new LightSourceDirectional(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, lightSourceDirectional.IfcId, name, lightColour, ambientIntensity, intensity, orientation);
                    }
                default:
                    // Unsupported versions fail before any entity is created.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
