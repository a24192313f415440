/*
 * Wraps a composite-curve segment from any of three schema versions in one version-tagged object
 * that holds its transition code, sense flag and parent curve id. The public constructors read an
 * existing version-specific entity and turn absent optional attributes into null or IfcId.Null.
 * Spawn writes a new entity into the database matching db.Version and then wraps it. The IDE0060
 * analyzer warning is switched off for the whole file.
 */
#pragma warning disable IDE0060
using NotIfc.Ifc2x3;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry {
    public class CompositeCurveSegment : Segment {

        /// <summary>
        /// Null when the source entity had no sense value; Spawn never produces null here because
        /// it takes a plain bool.
        /// </summary>
        public readonly bool? SameSense;

        /// <summary>
        /// IfcId.Null stands for an absent parent curve reference.
        /// </summary>
        public readonly IfcId ParentCurve;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CompositeCurveSegment;

        /// <summary>
        /// Each version constructor converts the version-specific transition enum to the shared
        /// IfcCommon one with Convert and passes the other attributes through unchanged, apart from
        /// the absent-value mapping.
        /// </summary>
        public CompositeCurveSegment(Ifc2x3.IfcCompositeCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Transition.Convert(), item.SameSense.HasValue ? item.SameSense.Value : null, item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null) { }
        public CompositeCurveSegment(Ifc4.IfcCompositeCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Transition.Convert(), item.SameSense.HasValue ? item.SameSense.Value : null, item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null) { }
        public CompositeCurveSegment(Ifc4x3Add2.IfcCompositeCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Transition.Convert(), item.SameSense.HasValue ? item.SameSense.Value : null, item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null) { }
        protected CompositeCurveSegment(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId,
                IfcCommon.IfcTransitionCode transition,
                bool? sameSense, IfcId parentCurve)
            : base(version, ifcId, transition) {
            SameSense = sameSense;
            ParentCurve = parentCurve;
        }

        public static CompositeCurveSegment Spawn(Database db,
                IfcCommon.IfcTransitionCode transition,
                bool sameSense, IfcId parentCurve) {
            // Each branch spawns in the sub-database for that version. The wrapper keeps the
            // caller's shared transition code, not the converted one.
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        // The sense flag is always sent as a present value, while a null parent
                        // curve id is sent as a DataEntry.Null entry instead of DataEntry.Value.
                        var item = IfcCompositeCurveSegment.Spawn(db.Database2x3,
                            transition.ConvertTo2x3(),
                            new(DataEntry.Value, sameSense),
                            parentCurve.IsNull ? new(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, parentCurve));
                        return new(db.Version, item.IfcId, transition, sameSense, parentCurve);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcCompositeCurveSegment.Spawn(db.Database4,
                            transition.ConvertTo4(),
                            new(DataEntry.Value, sameSense),
                            parentCurve.IsNull ? new(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, parentCurve));
                        return new(db.Version, item.IfcId, transition, sameSense, parentCurve);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
                        var item = NotIfc.Ifc4x3Add2.IfcCompositeCurveSegment.Spawn(db.Database4x3Add2,
                            transition.ConvertTo4x3Add2(),
                            new(DataEntry.Value, sameSense),
                            parentCurve.IsNull ? new(DataEntry.Null, IfcId.Null) : new(DataEntry.Value, parentCurve));
                        return new(db.Version, item.IfcId, transition, sameSense, parentCurve);
                    }
                default:
                    // Any version outside the three handled ones throws, with the version name as
                    // the message.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
