/*
 * Wraps an ambient light-source entity from one of three supported IFC schema databases in a
 * single object that does not depend on the schema version, and can also create such an entity.
 * Reading goes through the public constructors. Each takes a schema-specific item, turns every
 * optional attribute into a nullable value or IfcId.Null, and resolves the name through the item's
 * database. It then hands everything to the private constructor and on to the LightSource base.
 * Spawn runs the reverse path: it picks the database matching db.Version, encodes each argument as
 * a present or null entry, creates the entity there and wraps the new IfcId with the same values.
 */
using System;


namespace NotIfc.Geometry
{
    /// <summary>
    /// Adds no fields of its own; all attribute state is passed to LightSource, and this subclass
    /// contributes only its RepresentationItemId.
    /// </summary>
    public sealed class LightSourceAmbient : LightSource
    {
        /// <summary>
        /// Constant for every instance, whatever schema version the entity came from.
        /// </summary>
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.LightSourceAmbient;

        /// <summary>
        /// The three constructors differ only in item type and in the version tag they record. An
        /// unset Name gives a null name, an unset LightColour becomes IfcId.Null, and unset
        /// intensities become null, which are the same encodings Spawn accepts.
        /// </summary>
        public LightSourceAmbient(Ifc2x3.IfcLightSourceAmbient item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null) { }
        public LightSourceAmbient(Ifc4.IfcLightSourceAmbient item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null) { }
        public LightSourceAmbient(Ifc4x3Add2.IfcLightSourceAmbient item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.LightColour.HasValue ? item.LightColour.Value : IfcId.Null, item.AmbientIntensity.HasValue ? item.AmbientIntensity.Value : null, item.Intensity.HasValue ? item.Intensity.Value : null) { }
        /// <summary>
        /// Shared target of the reading constructors and of Spawn, so both paths set the base state
        /// in one place.
        /// </summary>
        private LightSourceAmbient
            (
                Obtevia.MicroIfc.IfcVersion version,
                IfcId ifcId,
                string? name,
                IfcId lightColour,
                double? ambientIntensity,
                double? intensity
            )
            : base(version, ifcId, name, lightColour, ambientIntensity, intensity)
        {
        }

        /// <summary>
        /// Creates the entity in the active schema of db and returns a wrapper over it. A null name
        /// or intensity and an IsNull lightColour are written as unset attributes, and intensities
        /// are stored as given with no range check here.
        /// </summary>
        public static LightSourceAmbient Spawn
            (
                Database db,
                string? name,
                IfcId lightColour,
                double? ambientIntensity,
                double? intensity
            )
        {
            // Only db.Version decides which of the databases of db receives the entity; the other
            // databases are not accessed.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var database = db.Database2x3;
                        // Arguments are evaluated first, so a non-null name, even an empty one,
                        // creates a separate string entity in the same database before the light
                        // source, which refers to it by IfcId. A null intensity becomes a
                        // DataEntry.Null entry rather than a value entry, so an explicit 0.0 stays
                        // distinct from an absent value.
                        var lightSourceAmbient = Ifc2x3.IfcLightSourceAmbient.Spawn(database,
                                                                             name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(database, name).IfcId),
                                                                             lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                             ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                             intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity));

                        // The wrapper keeps the caller's arguments directly rather than reading
                        // them back from the database; only the IfcId comes from the new entity.
                        return new LightSourceAmbient(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, lightSourceAmbient.IfcId, name, lightColour, ambientIntensity, intensity);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var database = db.Database4;
                        var lightSourceAmbient = Ifc4.IfcLightSourceAmbient.Spawn(database,
                                                                             name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database, name).IfcId),
                                                                             lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                             ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                             intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity));

                        return new LightSourceAmbient(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, lightSourceAmbient.IfcId, name, lightColour, ambientIntensity, intensity);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var database = db.Database4x3Add2;
                        var lightSourceAmbient = Ifc4x3Add2.IfcLightSourceAmbient.Spawn(database,
                                                                             name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database, name).IfcId),
                                                                             lightColour.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, lightColour),
                                                                             ambientIntensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)ambientIntensity),
                                                                             intensity == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, (double)intensity));

                        return new LightSourceAmbient(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, lightSourceAmbient.IfcId, name, lightColour, ambientIntensity, intensity);
                    }
                default:
                    // Any version without a branch throws with the version's name as the message,
                    // and nothing has been created by then.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

   }
}
