/*
 * Gives the trimmed curve entity one version-tagged wrapper across all three listed schema
 * versions. The constructors convert the entity's trimming-preference enum into the shared
 * IfcCommon form with Convert and unwrap the optional attributes into nullable fields. Spawn goes
 * the other way. It converts the shared enum back with the version-specific ConvertTo method,
 * writes a new entity into the database that matches db.Version, and wraps the returned id. This
 * file uses a block-scoped namespace, unlike the others.
 */
using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public sealed class TrimmedCurve : BoundedCurve
    {
        /// <summary>
        /// IfcId.Null when the source entity left BasisCurve unset.
        /// </summary>
        public readonly IfcId BasisCurve;
        /// <summary>
        /// The two trim collections are null when unset. Each is passed through as-is, without
        /// checking its contents or length.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId>? Trim1;
        public readonly ReadOnlyCollection<IfcId>? Trim2;
        /// <summary>
        /// Null only when read from an entity whose SenseAgreement was unset. Spawn always supplies
        /// a bool.
        /// </summary>
        public readonly bool? SenseAgreement;
        /// <summary>
        /// Held in the shared IfcCommon form, so one field serves all three versions. Each Spawn
        /// branch converts it back to the target schema's own enum.
        /// </summary>
        public readonly IfcCommon.IfcTrimmingPreference MasterRepresentation;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.TrimmedCurve;

        /// <summary>
        /// MasterRepresentation has no HasValue test here and is always passed through Convert. The
        /// other attributes fall back to IfcId.Null or null when unset.
        /// </summary>
        public TrimmedCurve(Ifc2x3.IfcTrimmedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Trim1.HasValue ? item.Trim1.Value : null, item.Trim2.HasValue ? item.Trim2.Value : null, item.SenseAgreement.HasValue ? item.SenseAgreement.Value : null, item.MasterRepresentation.Convert()) { }
        public TrimmedCurve(Ifc4.IfcTrimmedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Trim1.HasValue ? item.Trim1.Value : null, item.Trim2.HasValue ? item.Trim2.Value : null, item.SenseAgreement.HasValue ? item.SenseAgreement.Value : null, item.MasterRepresentation.Convert()) { }
        public TrimmedCurve(Ifc4x3Add2.IfcTrimmedCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null, item.Trim1.HasValue ? item.Trim1.Value : null, item.Trim2.HasValue ? item.Trim2.Value : null, item.SenseAgreement.HasValue ? item.SenseAgreement.Value : null, item.MasterRepresentation.Convert()) { }
        private TrimmedCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId basisCurve, ReadOnlyCollection<IfcId>? trim1, ReadOnlyCollection<IfcId>? trim2,
            bool? senseAgreement, IfcCommon.IfcTrimmingPreference masterRepresentation) : base(version, ifcId)
        {
            BasisCurve = basisCurve;
            Trim1 = trim1;
            Trim2 = trim2;
            SenseAgreement = senseAgreement;
            MasterRepresentation = masterRepresentation;
        }

        /// <summary>
        /// basisCurve, trim1 and trim2 each become a DataEntry.Null entry when null and a value
        /// entry otherwise. senseAgreement is always written as a value. For example, trim1 = null
        /// with trim2 set gives an entity with only its second trim filled.
        /// </summary>
        public static TrimmedCurve Spawn(Database db, IfcId basisCurve, ReadOnlyCollection<IfcId>? trim1, ReadOnlyCollection<IfcId>? trim2,
            bool senseAgreement, IfcCommon.IfcTrimmingPreference masterRepresentation)
        {
            switch (db.Version)
            {
                // This branch writes to db.Database2x3 and converts the preference with
                // ConvertTo2x3. The two branches below follow the same steps with their own
                // database and converter.
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = Ifc2x3.IfcTrimmedCurve.Spawn(db.Database2x3, 
                            basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                            trim1 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim1),
                            trim2 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim2),
                            new Entry<bool>(DataEntry.Value, senseAgreement), masterRepresentation.ConvertTo2x3());
                        return new TrimmedCurve(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, basisCurve, trim1, trim2, senseAgreement, masterRepresentation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = Ifc4.IfcTrimmedCurve.Spawn(db.Database4, 
                            basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                            trim1 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim1),
                            trim2 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim2),
                            new Entry<bool>(DataEntry.Value, senseAgreement), masterRepresentation.ConvertTo4());
                        return new TrimmedCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, basisCurve, trim1, trim2, senseAgreement, masterRepresentation);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = Ifc4x3Add2.IfcTrimmedCurve.Spawn(db.Database4x3Add2, 
                            basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve),
                            trim1 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim1),
                            trim2 is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, trim2),
                            new Entry<bool>(DataEntry.Value, senseAgreement), masterRepresentation.ConvertTo4x3Add2());
                        return new TrimmedCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, basisCurve, trim1, trim2, senseAgreement, masterRepresentation);
                    }
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
