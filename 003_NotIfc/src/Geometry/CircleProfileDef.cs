/*
 * Wraps a circle profile entity stored in an IFC database of one of three schema versions, and can
 * create new ones. Each public constructor reads an entity and maps its profile type with Convert.
 * It resolves the optional name through item.Database.GetString and substitutes null or IfcId.Null
 * for absent attributes before calling the protected constructor. That protected constructor is
 * also where CircleHollowProfileDef enters, adding a wall thickness on top of these fields. Spawn
 * writes a fresh entity into the sub-database for the database's version and returns a wrapper
 * built from its own arguments.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A circle declares a circular area. 
    /// Its Coordinate system is located in the axis of circle.
    /// </summary>
    public class CircleProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Null when the stored entity has no radius. Spawn always supplies one, because its radius
        /// parameter is not nullable.
        /// </summary>
        public readonly Double? Radius;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.CircleProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleProfileDef(Ifc2x3.IfcCircleProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleProfileDef(Ifc4.IfcCircleProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4x3Add2 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleProfileDef(Ifc4x3Add2.IfcCircleProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null)
        {

        }

        /// <summary>
        /// Protected so the hollow subclass can reuse it. The position goes to
        /// ParameterizedProfileDef together with the base fields, and only the radius is kept at
        /// this level.
        /// </summary>
        protected CircleProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double? radius)
            : base(version, ifcId, profileType, profileName, position)
        {
            this.Radius = radius;
        }
        /// <summary>
        /// Create a circle profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="position">The profile's position.</param>
        /// <param name="radius">The profile's radius.</param>
        /// <returns>A new circle profile.</returns>
        public static CircleProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double radius)
        {
            // Dispatches on the database's schema version. The branches differ only in
            // sub-database, generated entity type and profile-type conversion.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // Fixed per branch, so the wrapper's version always matches the
                        // sub-database the entity was written to.
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // A non-null name is spawned as a string entity before the profile entity
                        // that refers to it, since arguments are evaluated first. Null names and
                        // positions with IsNull set become Null entries, and the radius is always
                        // written as a value.
                        var item = Ifc2x3.IfcCircleProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius));

                        // Only the IfcId is taken from the stored entity; name, position and
                        // radius are the caller's arguments. For example, passing a null name
                        // leaves ProfileName null here as well.
                        return new CircleProfileDef(version, item.IfcId, profileType, profileName, position, radius);
                        
                    }

                // Same steps as the 2x3 branch, using the IFC4 sub-database and ConvertTo4.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1;
                        var db4 = db.Database4;

                        var item = Ifc4.IfcCircleProfileDef.Spawn(db4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius));

                        return new CircleProfileDef(version, item.IfcId, profileType, profileName, position, radius);

                    }

                // Same steps again, using the 4x3Add2 sub-database and ConvertTo4x3Add2.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2;
                        var db4x3add2 = db.Database4x3Add2;

                        var item = Ifc4x3Add2.IfcCircleProfileDef.Spawn(db4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius));

                        return new CircleProfileDef(version, item.IfcId, profileType, profileName, position, radius);
                    }

                // Any unlisted version throws with its name as the message, and nothing is
                // written.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
