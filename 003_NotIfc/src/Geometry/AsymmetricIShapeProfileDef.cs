/*
 * Wraps I-shaped profiles whose top and bottom flanges can differ, across the Ifc2x3, Ifc4 and
 * Ifc4x3Add2 schema stores. Reading constructors copy a schema record's dimensions into nullable
 * fields. Spawn writes a new record into the store selected by the database version and returns a
 * wrapper built from the same arguments. All paths meet in the private constructor, which hands
 * the name, profile type and position to the parameterized-profile base. The Ifc2x3 schema has
 * fewer dimensions than the later two, so some fields stay null for Ifc2x3 data.
 */
namespace NotIfc.Geometry
{
    using NotIfc;
    using NotIfc.IfcCommon;
    using NotIfc.Geometry;
    using Obtevia.MicroIfc;

    /// <summary>
    /// The twelve fields below are all nullable, because a source record may leave any of them
    /// unset.
    /// </summary>
    public sealed class AsymmetricIShapeProfileDef : ParameterizedProfileDef
    {
        /// <summary>
        /// For records read from Ifc2x3, this holds the record's OverallWidth; for Ifc4 and
        /// Ifc4x3Add2 records, it holds BottomFlangeWidth.
        /// </summary>
        public readonly double? BottomFlangeWidth;
        public readonly double? OverallDepth;
        public readonly double? WebThickness;
        public readonly double? BottomFlangeThickness;
        public readonly double? BottomFlangeFilletRadius;
        public readonly double? TopFlangeWidth;
        public readonly double? TopFlangeThickness;
        public readonly double? TopFlangeFilletRadius;
        /// <summary>
        /// The four edge-radius and slope fields are always null when read from an Ifc2x3 record,
        /// because that constructor passes null for them.
        /// </summary>
        public readonly double? BottomFlangeEdgeRadius;
        public readonly double? BottomFlangeSlope;
        public readonly double? TopFlangeEdgeRadius;
        public readonly double? TopFlangeSlope;

        public override ProfileDefId ProfileDefId => ProfileDefId.AsymmetricIShapeProfileDef;

        /// <summary>
        /// Maps the Ifc2x3 names onto the neutral fields: OverallWidth goes to BottomFlangeWidth,
        /// FlangeThickness to BottomFlangeThickness, and FilletRadius to BottomFlangeFilletRadius.
        /// Edge radii and slopes are passed as null. Each unset value becomes null and a missing
        /// position becomes IfcId.Null.
        /// </summary>
        public AsymmetricIShapeProfileDef(Ifc2x3.IfcAsymmetricIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.OverallWidth.HasValue ? item.OverallWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.FlangeThickness.HasValue ? item.FlangeThickness.Value : null, item.FilletRadius.HasValue ? item.FilletRadius.Value : null, item.TopFlangeWidth.HasValue ? item.TopFlangeWidth.Value : null, item.TopFlangeThickness.HasValue ? item.TopFlangeThickness.Value : null, item.TopFlangeFilletRadius.HasValue ? item.TopFlangeFilletRadius.Value : null, null, null, null, null) { }
        /// <summary>
        /// Ifc4 and Ifc4x3Add2 records carry all twelve dimensions under the same names as the
        /// fields, so each one is copied across, with null for any that are unset.
        /// </summary>
        public AsymmetricIShapeProfileDef(Ifc4.IfcAsymmetricIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.BottomFlangeWidth.HasValue ? item.BottomFlangeWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.BottomFlangeThickness.HasValue ? item.BottomFlangeThickness.Value : null, item.BottomFlangeFilletRadius.HasValue ? item.BottomFlangeFilletRadius.Value : null, item.TopFlangeWidth.HasValue ? item.TopFlangeWidth.Value : null, item.TopFlangeThickness.HasValue ? item.TopFlangeThickness.Value : null, item.TopFlangeFilletRadius.HasValue ? item.TopFlangeFilletRadius.Value : null, item.BottomFlangeEdgeRadius.HasValue ? item.BottomFlangeEdgeRadius.Value : null, item.BottomFlangeSlope.HasValue ? item.BottomFlangeSlope.Value : null, item.TopFlangeEdgeRadius.HasValue ? item.TopFlangeEdgeRadius.Value : null, item.TopFlangeSlope.HasValue ? item.TopFlangeSlope.Value : null) { }
        public AsymmetricIShapeProfileDef(Ifc4x3Add2.IfcAsymmetricIShapeProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.BottomFlangeWidth.HasValue ? item.BottomFlangeWidth.Value : null, item.OverallDepth.HasValue ? item.OverallDepth.Value : null, item.WebThickness.HasValue ? item.WebThickness.Value : null, item.BottomFlangeThickness.HasValue ? item.BottomFlangeThickness.Value : null, item.BottomFlangeFilletRadius.HasValue ? item.BottomFlangeFilletRadius.Value : null, item.TopFlangeWidth.HasValue ? item.TopFlangeWidth.Value : null, item.TopFlangeThickness.HasValue ? item.TopFlangeThickness.Value : null, item.TopFlangeFilletRadius.HasValue ? item.TopFlangeFilletRadius.Value : null, item.BottomFlangeEdgeRadius.HasValue ? item.BottomFlangeEdgeRadius.Value : null, item.BottomFlangeSlope.HasValue ? item.BottomFlangeSlope.Value : null, item.TopFlangeEdgeRadius.HasValue ? item.TopFlangeEdgeRadius.Value : null, item.TopFlangeSlope.HasValue ? item.TopFlangeSlope.Value : null) { }
        /// <summary>
        /// The argument order here is the order in which the fields are assigned. The reading
        /// constructors and Spawn all depend on this order, so a reordering must be made in all of
        /// them.
        /// </summary>
        private AsymmetricIShapeProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string profileName,
            IfcId position, double? bottomFlangeWidth, double? overallDepth, double? webThickness, double? bottomFlangeThickness,
            double? bottomFlangeFilletRadius, double? topFlangeWidth, double? topFlangeThickness, double? topFlangeFilletRadius,
            double? bottomFlangeEdgeRadius, double? bottomFlangeSlope, double? topFlangeEdgeRadius, double? topFlangeSlope) : base(version, ifcId, profileType, profileName, position)
        {
            BottomFlangeWidth = bottomFlangeWidth;
            OverallDepth = overallDepth;
            WebThickness = webThickness;
            BottomFlangeThickness = bottomFlangeThickness;
            BottomFlangeFilletRadius = bottomFlangeFilletRadius;
            TopFlangeWidth = topFlangeWidth;
            TopFlangeThickness = topFlangeThickness;
            TopFlangeFilletRadius = topFlangeFilletRadius;
            BottomFlangeEdgeRadius = bottomFlangeEdgeRadius;
            BottomFlangeSlope = bottomFlangeSlope;
            TopFlangeEdgeRadius = topFlangeEdgeRadius;
            TopFlangeSlope = topFlangeSlope;
        }

        /// <summary>
        /// Bottom flange width, overall depth, web thickness, bottom flange thickness and top
        /// flange width are plain doubles and are always written as DataEntry.Value. The other
        /// parameters are optional. For example, bottomFlangeFilletRadius = null is written as
        /// Entry(DataEntry.Null, 0), while 12.5 is written as Entry(DataEntry.Value, 12.5). The 0
        /// in a null entry is a filler value only.
        /// </summary>
        public static AsymmetricIShapeProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string profileName,
            IfcId position, double bottomFlangeWidth, double overallDepth, double webThickness, double bottomFlangeThickness,
            double? bottomFlangeFilletRadius, double topFlangeWidth, double? topFlangeThickness, double? topFlangeFilletRadius,
            double? bottomFlangeEdgeRadius, double? bottomFlangeSlope, double? topFlangeEdgeRadius, double? topFlangeSlope)
        {
            // The version decides which schema store and which enum converter are used. Each case
            // passes db.Version on to the wrapper, and in every case it equals that case's label.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // The Ifc2x3 record receives the same eight shape values that the Ifc2x3
                        // reading constructor takes back out, in the order of the Ifc2x3 Spawn
                        // parameters. Its last argument is always a null entry.
                        var item = Ifc2x3.IfcAsymmetricIShapeProfileDef.Spawn(db.Database2x3, profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db.Database2x3, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, bottomFlangeWidth),
                            new Entry<double>(DataEntry.Value, overallDepth), new Entry<double>(DataEntry.Value, webThickness), new Entry<double>(DataEntry.Value, bottomFlangeThickness),
                            bottomFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeFilletRadius.Value), new Entry<double>(DataEntry.Value, topFlangeWidth),
                            topFlangeThickness == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, topFlangeThickness.Value), topFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0)
                            : new Entry<double>(DataEntry.Value, topFlangeFilletRadius.Value), new Entry<double>(DataEntry.Null, 0));

                        // Only the IfcId comes from the new record; every dimension on the wrapper
                        // is the caller's argument, with the required doubles widened to nullable.
                        return new AsymmetricIShapeProfileDef(db.Version, item.IfcId, profileType, profileName,
                            position, bottomFlangeWidth, overallDepth, webThickness, bottomFlangeThickness, bottomFlangeFilletRadius,
                            topFlangeWidth, topFlangeThickness, topFlangeFilletRadius, bottomFlangeEdgeRadius, bottomFlangeSlope,
                            topFlangeEdgeRadius, topFlangeSlope);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        // Unlike the Ifc2x3 branch, this writes all twelve dimensions, and each
                        // optional one becomes a null entry when the caller passed null.
                        var item = Ifc4.IfcAsymmetricIShapeProfileDef.Spawn(db.Database4, profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db.Database4, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, bottomFlangeWidth),
                            new Entry<double>(DataEntry.Value, overallDepth), new Entry<double>(DataEntry.Value, webThickness), new Entry<double>(DataEntry.Value, bottomFlangeThickness),
                            bottomFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeFilletRadius.Value), new Entry<double>(DataEntry.Value, topFlangeWidth),
                            topFlangeThickness == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, topFlangeThickness.Value), topFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0)
                            : new Entry<double>(DataEntry.Value, topFlangeFilletRadius.Value), bottomFlangeEdgeRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeEdgeRadius.Value),
                            bottomFlangeSlope == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeSlope.Value), topFlangeEdgeRadius == null ? new Entry<double>(DataEntry.Null, 0) 
                            : new Entry<double>(DataEntry.Value, topFlangeEdgeRadius.Value), topFlangeSlope == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, topFlangeSlope.Value));

                        return new AsymmetricIShapeProfileDef(db.Version, item.IfcId, profileType, profileName,
                            position, bottomFlangeWidth, overallDepth, webThickness, bottomFlangeThickness, bottomFlangeFilletRadius,
                            topFlangeWidth, topFlangeThickness, topFlangeFilletRadius, bottomFlangeEdgeRadius, bottomFlangeSlope,
                            topFlangeEdgeRadius, topFlangeSlope);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        // Same argument layout as the Ifc4 branch, but written to the Ifc4x3Add2
                        // store with that schema's string type and enum converter.
                        var item = Ifc4x3Add2.IfcAsymmetricIShapeProfileDef.Spawn(db.Database4x3Add2, profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db.Database4x3Add2, profileName).IfcId),
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, bottomFlangeWidth),
                            new Entry<double>(DataEntry.Value, overallDepth), new Entry<double>(DataEntry.Value, webThickness), new Entry<double>(DataEntry.Value, bottomFlangeThickness),
                            bottomFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeFilletRadius.Value), new Entry<double>(DataEntry.Value, topFlangeWidth),
                            topFlangeThickness == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, topFlangeThickness.Value), topFlangeFilletRadius == null ? new Entry<double>(DataEntry.Null, 0)
                            : new Entry<double>(DataEntry.Value, topFlangeFilletRadius.Value), bottomFlangeEdgeRadius == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeEdgeRadius.Value),
                            bottomFlangeSlope == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, bottomFlangeSlope.Value), topFlangeEdgeRadius == null ? new Entry<double>(DataEntry.Null, 0)
                            : new Entry<double>(DataEntry.Value, topFlangeEdgeRadius.Value), topFlangeSlope == null ? new Entry<double>(DataEntry.Null, 0) : new Entry<double>(DataEntry.Value, topFlangeSlope.Value));

                        // Returns the caller's values exactly as given, just as the other two
                        // branches do.
                        return new AsymmetricIShapeProfileDef(db.Version, item.IfcId, profileType, profileName,
                            position, bottomFlangeWidth, overallDepth, webThickness, bottomFlangeThickness, bottomFlangeFilletRadius,
                            topFlangeWidth, topFlangeThickness, topFlangeFilletRadius, bottomFlangeEdgeRadius, bottomFlangeSlope,
                            topFlangeEdgeRadius, topFlangeSlope);
                    }
                // Any version not listed above throws, with the version name as the message.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
