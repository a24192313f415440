/*
 * Wraps profile records that have an outer boundary curve plus a list of inner boundary curves
 * (holes), giving one version-neutral view over the Ifc2x3, Ifc4 and Ifc4x3Add2 schema stores. The
 * three public constructors read an existing schema record and funnel its values into the private
 * constructor. Spawn goes the other way: it picks the schema store from the database version,
 * writes a new record there, and then builds the wrapper. A missing value is carried as null, or
 * as IfcId.Null for curve ids, on the wrapper side, and as a DataEntry.Null entry on the record
 * side.
 */
namespace NotIfc.Geometry
{
    using System.Collections.ObjectModel;
    using NotIfc;
    using NotIfc.IfcCommon;
    using NotIfc.Geometry;

    /// <summary>
    /// Adds the inner curve list to what the closed-profile base already holds; the outer curve is
    /// passed to the base as its curve.
    /// </summary>
    public sealed class ArbitraryProfileDefWithVoids : ArbitraryClosedProfileDef
    {
        /// <summary>
        /// Ids of the inner boundary curves. This is null when the source record has no value, and
        /// Spawn writes null back as a DataEntry.Null entry, so absence survives a write and
        /// re-read.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> InnerCurves;

        public override ProfileDefId ProfileDefId => ProfileDefId.ArbitraryProfileDefWithVoids;

        /// <summary>
        /// Reads an Ifc2x3 record. The name is stored as an id of a separate string record and is
        /// turned into text through the item's own database. A missing outer curve becomes
        /// IfcId.Null.
        /// </summary>
        public ArbitraryProfileDefWithVoids(Ifc2x3.IfcArbitraryProfileDefWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId, item.ProfileType.Convert(), item.ProfileName == null ? null : item.Database.GetString(item.ProfileName.Value), item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null, item.InnerCurves.HasValue ? item.InnerCurves.Value : null)
        { }
        public ArbitraryProfileDefWithVoids(Ifc4.IfcArbitraryProfileDefWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId, item.ProfileType.Convert(), item.ProfileName == null ? null : item.Database.GetString(item.ProfileName.Value), item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null, item.InnerCurves.HasValue ? item.InnerCurves.Value : null)
        { }
        public ArbitraryProfileDefWithVoids(Ifc4x3Add2.IfcArbitraryProfileDefWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId, item.ProfileType.Convert(), item.ProfileName == null ? null : item.Database.GetString(item.ProfileName.Value), item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null, item.InnerCurves.HasValue ? item.InnerCurves.Value : null)
        { }

        /// <summary>
        /// Every construction path ends here, so the version tag, id and base values are set in one
        /// place.
        /// </summary>
        private ArbitraryProfileDefWithVoids(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string profileName,
            IfcId outerCurve, ReadOnlyCollection<IfcId> innerCurves) : base(version, ifcId, profileType, profileName, outerCurve)
        {
            InnerCurves = innerCurves;
        }

        /// <summary>
        /// Creates the schema record first and only then the wrapper, so the wrapper's IfcId is the
        /// id of the record just written.
        /// </summary>
        public static ArbitraryProfileDefWithVoids Spawn(Database db, IfcProfileTypeEnum profileType, string profileName, IfcId outerCurve, ReadOnlyCollection<IfcId> innerCurves)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                {
                    // A non-null name is first stored as its own string record, and the profile
                    // refers to it by that record's id; a null name writes a null entry and
                    // creates no string record.
                    var item = Ifc2x3.IfcArbitraryProfileDefWithVoids.Spawn(db.Database2x3, profileType.ConvertTo2x3(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db.Database2x3, profileName).IfcId),
                        outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve), innerCurves == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)
                        : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerCurves));
                    // Apart from the new IfcId, the wrapper takes the caller's arguments directly
                    // rather than reading them back from the record.
                    return new ArbitraryProfileDefWithVoids(db.Version, item.IfcId, profileType, profileName, outerCurve, innerCurves);
                }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                {
                    var item = Ifc4.IfcArbitraryProfileDefWithVoids.Spawn(db.Database4, profileType.ConvertTo4(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db.Database4, profileName).IfcId),
                        outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve), innerCurves == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)
                        : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerCurves));
                    return new ArbitraryProfileDefWithVoids(db.Version, item.IfcId, profileType, profileName, outerCurve, innerCurves);
                }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                {
                    var item = Ifc4x3Add2.IfcArbitraryProfileDefWithVoids.Spawn(db.Database4x3Add2, profileType.ConvertTo4x3Add2(),
                        profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db.Database4x3Add2, profileName).IfcId),
                        outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve), innerCurves == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)
                        : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerCurves));
                    return new ArbitraryProfileDefWithVoids(db.Version, item.IfcId, profileType, profileName, outerCurve, innerCurves);
                }
                // Any database version other than the three handled ones throws, with the version
                // name as the message.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
