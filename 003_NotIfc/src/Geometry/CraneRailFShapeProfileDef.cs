using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A Crane Rail FShape Profile declares the outer boundary of a closed area with the shape of a crane rail. 
    /// Its coordinate system is located in the center of the bottom of the web. This crane rail is usually used for vehicle type (F) according to DIN 536.
    /// </summary>
    public sealed class CraneRailFShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// These are filled only from 2x3 entities, and any of them may be null when the stored
        /// entity lacks it.
        /// </summary>
        public readonly Double? OverallHeight, HeadWidth, Radius, HeadDepth2, HeadDepth3, WebThickness, BaseDepth1, BaseDepth2;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.CraneRailFShapeProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public CraneRailFShapeProfileDef(Ifc2x3.IfcCraneRailFShapeProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.Position.HasValue ? item.Position.Value : IfcId.Null,
                  item.OverallHeight.HasValue ? item.OverallHeight.Value : null,
                  item.HeadWidth.HasValue ? item.HeadWidth.Value : null,
                  item.Radius.HasValue ? item.Radius.Value : null,
                  item.HeadDepth2.HasValue ? item.HeadDepth2.Value : null,
                  item.HeadDepth3.HasValue ? item.HeadDepth3.Value : null,
                  item.WebThickness.HasValue ? item.WebThickness.Value : null,
                  item.BaseDepth1.HasValue ? item.BaseDepth1.Value : null,
                  item.BaseDepth2.HasValue ? item.BaseDepth2.Value : null)
        {

        }

        /// <summary>
        /// Only the 2x3 public constructor chains here, since no other schema defines this entity.
        /// </summary>
        private CraneRailFShapeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double? overallHeight, Double? headWidth, Double? radius, Double? headDepth2, Double? headDepth3, Double? webThickness, Double? baseDepth1, Double? baseDepth2)
            : base(version, ifcId, profileType, profileName, position)
        {
            this.OverallHeight = overallHeight;
            this.HeadWidth = headWidth;
            this.Radius = radius;
            this.HeadDepth2 = headDepth2;
            this.HeadDepth3 = headDepth3;
            this.WebThickness = webThickness;
            this.BaseDepth1 = baseDepth1;
            this.BaseDepth2 = baseDepth2;
        }

        /// <summary>
        /// Create a new crane rail F-shape profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="position">The profile's position.</param>
        /// <param name="radius">The profile's radius.</param>
        /// <returns>A new crane rail F-shape profile.</returns>
        public static CraneRailFShapeProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, IfcId position, Double overallHeight, Double headWidth, Double? radius, Double headDepth2, Double headDepth3, Double webThickness, Double baseDepth1, Double baseDepth2)
        {
            // Only 2x3 is supported; Ifc4 and Ifc4x3_Add2 throw before anything is written.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // The attribute order must match the 2x3 entity exactly. A missing radius
                        // is written as a null entry with a 0 placeholder.
                        var item = Ifc2x3.IfcCraneRailFShapeProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<Double>(DataEntry.Value, overallHeight),
                            new Entry<Double>(DataEntry.Value, headWidth),
                            radius.HasValue ? new Entry<Double>(DataEntry.Value, radius.Value) : new Entry<Double>(DataEntry.Null, 0d),
                            new Entry<Double>(DataEntry.Value, headDepth2),
                            new Entry<Double>(DataEntry.Value, headDepth3),
                            new Entry<Double>(DataEntry.Value, webThickness),
                            new Entry<Double>(DataEntry.Value, baseDepth1),
                            new Entry<Double>(DataEntry.Value, baseDepth2),
                            new Entry<Double>(DataEntry.Null, 0d));

                        return new CraneRailFShapeProfileDef(version, item.IfcId, profileType, profileName, position, overallHeight, headWidth, radius, headDepth2, headDepth3, webThickness, baseDepth1, baseDepth2);

                    }

                // Thrown on purpose for a known schema that lacks this entity, which is a
                // different case from an unknown version.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcCraneRailFShapeProfileDef does not exist.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcCraneRailFShapeProfileDef does not exist.");

                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
