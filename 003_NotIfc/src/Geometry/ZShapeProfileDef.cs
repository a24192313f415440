/*
 * Gives a view of a Z-shape profile that does not depend on the version, read from any of the
 * three schema stores or built by the companion Spawn. Each public constructor unwraps the
 * record's optional entries: numbers become nullable doubles, the name becomes text and an absent
 * position becomes IfcId.Null. All of them then go to the private constructor, which hands the
 * profile data and position to ParameterizedProfileDef and keeps the six dimensions.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	public sealed partial class ZShapeProfileDef : ParameterizedProfileDef
	{
        /// <summary>
        /// All dimensions are nullable because a read record may omit any of them, although Spawn
        /// always supplies these four.
        /// </summary>
        public readonly double? Depth;
        public readonly double? FlangeWidth;
        public readonly double? WebThickness;
        public readonly double? FlangeThickness;
        /// <summary>
        /// The radius is null when the record or the caller leaves it out.
        /// </summary>
        public readonly double? FilletRadius;
        public readonly double? EdgeRadius;

        /// <summary>
        /// Callers can use this tag to tell this profile apart from other parameterized profiles.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.ZShapeProfileDef;

        /// <summary>
        /// For example, a 2x3 record with no fillet radius and an edge radius of 2.0 gives
        /// FilletRadius null and EdgeRadius 2.0.
        /// </summary>
        public ZShapeProfileDef(Ifc2x3.IfcZShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null) { }
        /// <summary>
        /// This reads a 4 record with the same unwrapping as the 2x3 constructor.
        /// </summary>
        public ZShapeProfileDef(Ifc4.IfcZShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null) { }
        /// <summary>
        /// This reads a 4x3 record with the same unwrapping as the 2x3 constructor.
        /// </summary>
        public ZShapeProfileDef(Ifc4x3Add2.IfcZShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Depth.HasValue ? item.Depth.Value : null, item.FlangeWidth.HasValue ? item.FlangeWidth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.EdgeRadius.HasValue ? item.EdgeRadius.Value : null) { }
        /// <summary>
        /// The three reading constructors and Spawn all end here, and the version tag records which
        /// schema the id belongs to.
        /// </summary>
        private ZShapeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcCommon.IfcProfileTypeEnum profileType, string? profileName, IfcId position, double? depth, double? flangeWidth, double? webThickness, double? flangeThickness, double? filletRadius, double? edgeRadius)
        : base(version, ifcId, profileType, profileName, position)
        {
            Depth = depth;
            FlangeWidth = flangeWidth;
            WebThickness = webThickness;
            FlangeThickness = flangeThickness;
            FilletRadius = filletRadius;
            EdgeRadius = edgeRadius;
        }

	}
}
