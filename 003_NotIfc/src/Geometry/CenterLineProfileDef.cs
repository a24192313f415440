/*
 * Wraps profiles defined by a single open curve swept with a thickness, across the Ifc2x3, Ifc4
 * and Ifc4x3Add2 schema stores. The reading constructors pass the curve id to the open-profile
 * base and keep only the thickness here. Spawn writes a new record to the schema store chosen by
 * the database version, then returns a wrapper built from its arguments and the new record's id.
 */
namespace NotIfc.Geometry
{
    using NotIfc;
    using NotIfc.IfcCommon;
    using NotIfc.Geometry;
    using Obtevia.MicroIfc;

    public sealed class CenterLineProfileDef : ArbitraryOpenProfileDef
    {
        /// <summary>
        /// Null only when a read record has no thickness; Spawn always supplies one.
        /// </summary>
        public readonly double? Thickness;

        public override ProfileDefId ProfileDefId => ProfileDefId.CenterLineProfileDef;

        /// <summary>
        /// The curve id becomes IfcId.Null when the record lacks it, and the name id is resolved
        /// into text through the record's database.
        /// </summary>
        public CenterLineProfileDef(Ifc2x3.IfcCenterLineProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null, item.Thickness.HasValue ? item.Thickness.Value : null) { }
        public CenterLineProfileDef(Ifc4.IfcCenterLineProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null, item.Thickness.HasValue ? item.Thickness.Value : null) { }
        public CenterLineProfileDef(Ifc4x3Add2.IfcCenterLineProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null, item.Thickness.HasValue ? item.Thickness.Value : null) { }
        /// <summary>
        /// The curve is handed to the open-profile base, so only the thickness is stored on this
        /// type.
        /// </summary>
        private CenterLineProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string profileName,
            IfcId curve, double? thickness) : base(version, ifcId, profileType, profileName, curve)
        {
            Thickness = thickness;
        }

        /// <summary>
        /// Thickness is a plain double, so it is always written as DataEntry.Value. Passing
        /// IfcId.Null as the curve writes a null entry instead of a reference.
        /// </summary>
        public static CenterLineProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string profileName, IfcId curve, double thickness)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // A non-null name creates its string record before the profile record and
                        // is referenced by that record's id.
                        var item = Ifc2x3.IfcCenterLineProfileDef.Spawn(db.Database2x3, profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db.Database2x3, profileName).IfcId),
                            curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve), new Entry<double>(DataEntry.Value, thickness));
                        // Builds the wrapper from the caller's arguments; only the IfcId comes
                        // from the record just written.
                        return new CenterLineProfileDef(db.Version, item.IfcId, profileType, profileName, curve, thickness);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = Ifc4.IfcCenterLineProfileDef.Spawn(db.Database4, profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db.Database4, profileName).IfcId),
                            curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve), new Entry<double>(DataEntry.Value, thickness));
                        return new CenterLineProfileDef(db.Version, item.IfcId, profileType, profileName, curve, thickness);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = Ifc4x3Add2.IfcCenterLineProfileDef.Spawn(db.Database4x3Add2, profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db.Database4x3Add2, profileName).IfcId),
                            curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve), new Entry<double>(DataEntry.Value, thickness));
                        return new CenterLineProfileDef(db.Version, item.IfcId, profileType, profileName, curve, thickness);
                    }
                // Any unlisted version throws, with the version name as the message.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
