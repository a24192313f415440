/*
 * Wraps a circular-ring profile entity held in an IFC database of one of three schema versions,
 * and can create new ones. The three public constructors read an existing entity and turn each
 * absent optional attribute into null or IfcId.Null. They then hand off to the private
 * constructor, which passes the shared circle fields up to CircleProfileDef and keeps only the
 * wall thickness itself. Spawn works in the other direction: it writes a new entity into the
 * sub-database that matches the database's version, then wraps it using the values the caller
 * passed rather than values read back.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A circle hollow declares the outer boundary of a closed area with the shape of a circular ring. 
    /// Its Coordinate system is located in the axis of circle.
    /// </summary>
    public sealed class CircleHollowProfileDef : CircleProfileDef
    {
        /// <summary>
        /// Null when the read entity has no wall thickness. Instances made by Spawn always hold a
        /// value, because Spawn takes a non-nullable thickness.
        /// </summary>
        public readonly Double? WallThickness;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.CircleHollowProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleHollowProfileDef(Ifc2x3.IfcCircleHollowProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null,
                  item.WallThickness.HasValue ? item.WallThickness.Value : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleHollowProfileDef(Ifc4.IfcCircleHollowProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null,
                  item.WallThickness.HasValue ? item.WallThickness.Value : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4x3Add2 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CircleHollowProfileDef(Ifc4x3Add2.IfcCircleHollowProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.Radius.HasValue ? item.Radius.Value : null,
                  item.WallThickness.HasValue ? item.WallThickness.Value : null)
        {

        }

        /// <summary>
        /// Every construction path ends here. Version, id, type, name, position and radius travel
        /// up through CircleProfileDef, and only the wall thickness is stored at this level.
        /// </summary>
        private CircleHollowProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double? radius, Double? wallThickness)
            : base(version, ifcId, profileType, profileName, position, radius)
        {
            this.WallThickness = wallThickness;
        }

        /// <summary>
        /// Create a circle hollow profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="position">The profile's position.</param>
        /// <param name="radius">The profile's radius.</param>
        /// <param name="wallThickness">The profile's wall thickness.</param>
        /// <returns>A new circle hollow profile.</returns>
        public static CircleHollowProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double radius, Double wallThickness)
        {
            // Picks the schema-specific sub-database. Each branch builds the same entity through
            // its own generated type and profile-type conversion, so a change to one branch
            // normally has to be repeated in the other two.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // The version is fixed per branch rather than copied from db.Version, so
                        // the returned wrapper reports the schema of the branch actually taken.
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // Arguments are evaluated left to right, so a non-null profile name is
                        // stored first as its own string entity and then referenced by that
                        // entity's id; one named profile therefore adds two entities. A null name
                        // or a position with IsNull set is written as a Null entry. Radius and
                        // wall thickness are always written as values.
                        var item = Ifc2x3.IfcCircleHollowProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius),
                            new Entry<Double>(DataEntry.Value, wallThickness));

                        // Only the IfcId comes from the new entity; every other field echoes the
                        // arguments. For example, radius 50 and thickness 5 give Radius 50 and
                        // WallThickness 5 on the result without reading the database.
                        return new CircleHollowProfileDef(version, item.IfcId, profileType, profileName, position, radius, wallThickness);
                        
                    }

                // Same steps as the 2x3 branch, against the IFC4 sub-database and the ConvertTo4
                // profile-type mapping.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1;
                        var db4 = db.Database4;

                        var item = Ifc4.IfcCircleHollowProfileDef.Spawn(db4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius),
                            new Entry<Double>(DataEntry.Value, wallThickness));

                        return new CircleHollowProfileDef(version, item.IfcId, profileType, profileName, position, radius, wallThickness);

                    }

                // Same steps again, against the 4x3Add2 sub-database and its own profile-type
                // mapping.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2;
                        var db4x3add2 = db.Database4x3Add2;

                        var item = Ifc4x3Add2.IfcCircleHollowProfileDef.Spawn(db4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, radius),
                            new Entry<Double>(DataEntry.Value, wallThickness));

                        return new CircleHollowProfileDef(version, item.IfcId, profileType, profileName, position, radius, wallThickness);
                    }

                // Any other version throws with the version name as the message, before anything
                // is written to the database.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
