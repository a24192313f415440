/*
 * Wraps a curve segment, an Ifc4x3Add2-only entity, as a geometry item tagged with its schema
 * version. It carries a transition code, placement, start and length measures, and parent curve.
 * The transition code and measures are held in version-neutral forms. The public constructor
 * converts them out of an existing entity, and Spawn converts them into Ifc4x3Add2 form while
 * writing a new entity. Placement and parent curve are plain ids, and IfcId.Null marks an absent
 * reference.
 */
using NotIfc.IfcCommon;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Text;

namespace NotIfc.Geometry
{
    public sealed class CurveSegment : Segment
    {       
        public readonly IfcId Placement;
        public readonly CurveMeasureSelect SegmentStart;
        public readonly CurveMeasureSelect SegmentLength;
        public readonly IfcId ParentCurve;

        public CurveSegment(Ifc4x3Add2.IfcCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Transition.Convert(), item.Placement.HasValue ? item.Placement.Value : IfcId.Null, CurveMeasureSelect.From(item.Database, item.SegmentStart), CurveMeasureSelect.From(item.Database, item.SegmentLength), item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null) { }
        private CurveSegment(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcCommon.IfcTransitionCode transition, IfcId placement, CurveMeasureSelect segmentStart, CurveMeasureSelect segmentLength, IfcId parentCurve) : base(version, ifcId, transition)
        {
            Placement = placement;
            SegmentStart = segmentStart;
            SegmentLength = segmentLength;
            ParentCurve = parentCurve;
        }

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CurveSegment;

        /// <summary>
        /// Throws before anything is written when the database version has no curve segment.
        /// </summary>
        public static CurveSegment Spawn(Database db, IfcCommon.IfcTransitionCode transition, IfcId placement, CurveMeasureSelect segmentStart, CurveMeasureSelect segmentLength, IfcId parentCurve)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1." + nameof(IfcCurveSegment) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw new Exception("Ifc4Add2Tc1." + nameof(IfcCurveSegment) + " does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {                       
                        var csg4x3 = db.Database4x3Add2;
                        // Start and length are converted against the same Ifc4x3Add2 database the
                        // segment is written into. A null placement or parent curve id becomes a
                        // Null entry.
                        var csg = IfcCurveSegment.Spawn(
                            csg4x3,
                            transition.ConvertTo4x3Add2(),
                            placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
                            segmentStart.Convert(csg4x3),
                            segmentLength.Convert(csg4x3),
                            parentCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentCurve));
                        // The wrapper keeps the caller's version-neutral transition and measures,
                        // not the converted values that were just written.
                        return new CurveSegment(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, csg.IfcId, transition, placement, segmentStart, segmentLength, parentCurve);
                    }
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
