/*
 * Wraps a crane rail A-shape profile entity and can create one, but both reading and creating are
 * limited to 2x3 databases. The reading constructor maps every absent dimension to null and
 * forwards eleven dimensions, in field order, to the private constructor after the base fields.
 * Spawn writes the dimensions into a new 2x3 entity and returns a wrapper holding the same values.
 * The IFC4 and 4x3Add2 versions throw in Spawn because their schemas have no such entity type.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A Crane Rail AShape Profile declares the outer boundary of a closed area with the shape of a crane rail. 
    /// Its coordinate system is located in the bottom of the web. This crane rail is used for vehicle type (A) according to DIN 536.
    /// </summary>
    public sealed class CraneRailAShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// Each dimension is null when the read entity leaves it unset. When the wrapper comes from
        /// Spawn, only Radius can be null, since it is the only optional dimension there.
        /// </summary>
        public readonly Double? OverallHeight, BaseWidth2, Radius, HeadWidth, HeadDepth2, HeadDepth3, WebThickness, BaseWidth4, BaseDepth1, BaseDepth2, BaseDepth3;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.CraneRailAShapeProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CraneRailAShapeProfileDef(Ifc2x3.IfcCraneRailAShapeProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.OverallHeight.HasValue ? item.OverallHeight.Value : null,
                  item.BaseWidth2.HasValue ? item.BaseWidth2.Value : null,
                  item.Radius.HasValue ? item.Radius.Value : null,
                  item.HeadWidth.HasValue ? item.HeadWidth.Value : null,
                  item.HeadDepth2.HasValue ? item.HeadDepth2.Value : null,
                  item.HeadDepth3.HasValue ? item.HeadDepth3.Value : null,
                  item.WebThickness.HasValue ? item.WebThickness.Value : null,
                  item.BaseWidth4.HasValue ? item.BaseWidth4.Value : null,
                  item.BaseDepth1.HasValue ? item.BaseDepth1.Value : null,
                  item.BaseDepth2.HasValue ? item.BaseDepth2.Value : null,
                  item.BaseDepth3.HasValue ? item.BaseDepth3.Value : null)
        {

        }

        /// <summary>
        /// The dimension parameters line up one-to-one with the fields. Because every one is
        /// Double?, swapping two arguments still compiles, so the reading constructor, Spawn and
        /// this list must keep the same order.
        /// </summary>
        private CraneRailAShapeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double? overallHeight, Double? baseWidth2, Double? radius, Double? headWidth, Double? headDepth2, Double? headDepth3, Double? webThickness, Double? baseWidth4, Double? baseDepth1, Double? baseDepth2, Double? baseDepth3)
            : base(version, ifcId, profileType, profileName, position)
        {
            // Position and the base fields were already handed to ParameterizedProfileDef; only
            // the dimensions are stored from here on.
            this.OverallHeight = overallHeight;
            this.BaseWidth2 = baseWidth2;
            this.Radius = radius;
            this.HeadWidth = headWidth;
            this.HeadDepth2 = headDepth2;
            this.HeadDepth3 = headDepth3;
            this.WebThickness = webThickness;
            this.BaseWidth4 = baseWidth4;
            this.BaseDepth1 = baseDepth1;
            this.BaseDepth2 = baseDepth2;
            this.BaseDepth3 = baseDepth3;
        }

        /// <summary>
        /// Create a new crane rail A-shape profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="position">The profile's position.</param>
        /// <param name="radius">The profile's radius.</param>
        /// <returns>A new crane rail A-shape profile.</returns>
        public static CraneRailAShapeProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double overallHeight, Double baseWidth2, Double? radius, Double headWidth, Double headDepth2, Double headDepth3, Double webThickness, Double baseWidth4, Double baseDepth1, Double baseDepth2, Double baseDepth3)
        {
            // Only the 2x3 branch creates an entity. The other two known versions throw before
            // anything is written.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // Dimensions are written in a fixed order after name and position. A null
                        // radius becomes a Null entry and every other dimension a value entry. The
                        // last field is always written as null, since Spawn has no parameter for
                        // it. For example, radius null and overallHeight 150 give a Null radius
                        // entry and a value entry of 150.
                        var item = Ifc2x3.IfcCraneRailAShapeProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, overallHeight),
                            new Entry<Double>(DataEntry.Value, baseWidth2),
                            radius.HasValue ? new Entry<Double>(DataEntry.Value, radius.Value) : new Entry<Double>(DataEntry.Null, 0d),
                            new Entry<Double>(DataEntry.Value, headWidth),
                            new Entry<Double>(DataEntry.Value, headDepth2),
                            new Entry<Double>(DataEntry.Value, headDepth3),
                            new Entry<Double>(DataEntry.Value, webThickness),
                            new Entry<Double>(DataEntry.Value, baseWidth4),
                            new Entry<Double>(DataEntry.Value, baseDepth1),
                            new Entry<Double>(DataEntry.Value, baseDepth2),
                            new Entry<Double>(DataEntry.Value, baseDepth3),
                            new Entry<Double>(DataEntry.Null, 0d));

                        // The wrapper repeats the caller's arguments, so Radius stays null here
                        // when no radius was passed, matching the Null entry just written.
                        return new CraneRailAShapeProfileDef(version, item.IfcId, profileType, profileName, position, overallHeight, baseWidth2, radius, headWidth, headDepth2, headDepth3, webThickness, baseWidth4, baseDepth1, baseDepth2, baseDepth3);

                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // Thrown as a plain Exception, which differs from the NotImplementedException
                    // used for versions this switch does not list.
                    throw new Exception("Ifc4Add2Tc1.IfcCraneRailAShapeProfileDef does not exist.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    // Same plain Exception for the 4x3Add2 schema, raised before the database is
                    // touched.
                    throw new Exception("Ifc4x3Add2.IfcCraneRailAShapeProfileDef does not exist.");

                // Unlisted versions throw NotImplementedException with the version name as the
                // message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
