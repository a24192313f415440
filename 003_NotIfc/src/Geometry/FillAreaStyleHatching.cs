/*
 * Wraps a hatching fill-style entity for three schema versions as one immutable object holding
 * four IfcId references and an optional angle. The constructors copy from an existing schema
 * entity, turning each absent reference into IfcId.Null and an absent angle into null. Spawn works
 * the other way: it builds the matching schema entity in the database chosen by db.Version, then
 * wraps the new id together with the arguments it was given. All fields are readonly and set once
 * in the private constructor.
 */
using System;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public sealed class FillAreaStyleHatching : GeometricRepresentationItem
    {
        #region Fields

        /// <summary>
        /// Each reference field holds IfcId.Null when the source attribute had no value. These are
        /// ids of other entities, not resolved objects.
        /// </summary>
        public readonly IfcId HatchLineAppearance;
        public readonly IfcId StartOfNextHatchLine;
        public readonly IfcId PointOfReferenceHatchLine;
        public readonly IfcId PatternStart;
        /// <summary>
        /// Null only when the wrapper is built from an entity whose angle was absent, because Spawn
        /// always supplies a value.
        /// </summary>
        public readonly double? HatchLineAngle;

        #endregion

        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FillAreaStyleHatching;

        /// <summary>
        /// The three public constructors map attributes one to one. Only the source type and the
        /// version tag differ between them.
        /// </summary>
        public FillAreaStyleHatching(Ifc2x3.IfcFillAreaStyleHatching item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.HatchLineAppearance.HasValue ? item.HatchLineAppearance.Value : IfcId.Null, item.StartOfNextHatchLine.HasValue ? item.StartOfNextHatchLine.Value : IfcId.Null, item.PointOfReferenceHatchLine.HasValue ? item.PointOfReferenceHatchLine.Value : IfcId.Null, item.PatternStart.HasValue ? item.PatternStart.Value : IfcId.Null, item.HatchLineAngle.HasValue ? item.HatchLineAngle.Value : null) { }
        public FillAreaStyleHatching(Ifc4.IfcFillAreaStyleHatching item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.HatchLineAppearance.HasValue ? item.HatchLineAppearance.Value : IfcId.Null, item.StartOfNextHatchLine.HasValue ? item.StartOfNextHatchLine.Value : IfcId.Null, item.PointOfReferenceHatchLine.HasValue ? item.PointOfReferenceHatchLine.Value : IfcId.Null, item.PatternStart.HasValue ? item.PatternStart.Value : IfcId.Null, item.HatchLineAngle.HasValue ? item.HatchLineAngle.Value : null) { }
        public FillAreaStyleHatching(Ifc4x3Add2.IfcFillAreaStyleHatching item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.HatchLineAppearance.HasValue ? item.HatchLineAppearance.Value : IfcId.Null, item.StartOfNextHatchLine.HasValue ? item.StartOfNextHatchLine.Value : IfcId.Null, item.PointOfReferenceHatchLine.HasValue ? item.PointOfReferenceHatchLine.Value : IfcId.Null, item.PatternStart.HasValue ? item.PatternStart.Value : IfcId.Null, item.HatchLineAngle.HasValue ? item.HatchLineAngle.Value : null) { }
        /// <summary>
        /// Private, so inside the class only the three public constructors and Spawn can create
        /// instances, and the class is sealed.
        /// </summary>
        private FillAreaStyleHatching(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId hatchLineAppearance, IfcId startOfNextHatchLine, IfcId pointOfReferenceHatchLine, IfcId patternStart, double? hatchLineAngle)
            : base(version, ifcId)
        {
            HatchLineAppearance = hatchLineAppearance;
            StartOfNextHatchLine = startOfNextHatchLine;
            PointOfReferenceHatchLine = pointOfReferenceHatchLine;
            PatternStart = patternStart;
            HatchLineAngle = hatchLineAngle;
        }

        #endregion

        #region Spawn

        /// <summary>
        /// hatchLineAngle is a non-nullable double, so the spawned entity always gets a Value entry
        /// for the angle. Each IfcId argument becomes a Null entry when IsNull. For example,
        /// passing IfcId.Null as patternStart writes a Null entry, and the returned wrapper's
        /// PatternStart is also IfcId.Null, because the wrapper stores the arguments rather than
        /// reading the entity back.
        /// </summary>
        public static FillAreaStyleHatching Spawn(Database db, IfcId hatchLineAppearance, IfcId startOfNextHatchLine, IfcId pointOfReferenceHatchLine, IfcId patternStart, double hatchLineAngle)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // The schema entity is created first, and only its IfcId is taken from it for
                    // the wrapper.
                    var ifc2x3 = IfcFillAreaStyleHatching.Spawn(db.Database2x3, hatchLineAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, hatchLineAppearance), startOfNextHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, startOfNextHatchLine), pointOfReferenceHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pointOfReferenceHatchLine), patternStart.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, patternStart), new Entry<double>(DataEntry.Value, hatchLineAngle));
                    return new FillAreaStyleHatching(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, hatchLineAppearance, startOfNextHatchLine, pointOfReferenceHatchLine, patternStart, hatchLineAngle);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4 = Ifc4.IfcFillAreaStyleHatching.Spawn(db.Database4, hatchLineAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, hatchLineAppearance), startOfNextHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, startOfNextHatchLine), pointOfReferenceHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pointOfReferenceHatchLine), patternStart.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, patternStart), new Entry<double>(DataEntry.Value, hatchLineAngle));
                    return new FillAreaStyleHatching(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, hatchLineAppearance, startOfNextHatchLine, pointOfReferenceHatchLine, patternStart, hatchLineAngle);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2 = Ifc4x3Add2.IfcFillAreaStyleHatching.Spawn(db.Database4x3Add2, hatchLineAppearance.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, hatchLineAppearance), startOfNextHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, startOfNextHatchLine), pointOfReferenceHatchLine.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, pointOfReferenceHatchLine), patternStart.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, patternStart), new Entry<double>(DataEntry.Value, hatchLineAngle));
                    return new FillAreaStyleHatching(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, hatchLineAppearance, startOfNextHatchLine, pointOfReferenceHatchLine, patternStart, hatchLineAngle);
                // Unknown versions throw NotImplementedException naming the version.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
