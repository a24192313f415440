/*
 * Derives one common axis curve from the axis curves recorded for a set of labeled breps, where
 * each entry is keyed by brep id and transformation. With exactly one entry, that axis is returned
 * as is. With several, the axes are wrapped in glued curves and merged twice: first parallel axes
 * that touch end to end are joined, then parallel axes whose extents overlap along their
 * direction. If one group remains, its guide is recentred among its axes. If several remain, the
 * longest is kept only when every other group is short next to it; otherwise no axis results.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.GeometryOperations
{
    public static partial class AxesInfoUtilities
    {
        /// <summary>
        /// Dispatches on the total number of entries over all brep ids, not on the number of ids,
        /// so one id with two axes takes the combining path. No entries at all yields null.
        /// </summary>
        public static IwCurve CalcCommonAxis(this AxesInfos axesInfos, IList<LabeledBrep> labeledBreps)
        {
            int countElements = CountElements(axesInfos);
            if (countElements == 1)
            {
                return PrepareSingleCase(axesInfos);
            }
            if (countElements > 1)
            {
                return СombineAxesСurves(axesInfos, labeledBreps);
            }
            return null;
        }
        
        public static int CountElements(this AxesInfos axesInfos)
        {
            return CountElements(axesInfos.GetAxesInfos);
        }

        /// <summary>
        /// Sums list sizes, so entries with a null AxisInfo are still counted here;
        /// CombineAxesCurves drops them later.
        /// </summary>
        public static int CountElements(this IReadOnlyDictionary<uint, List<(TransformSRT Transformation, AxisInfo AxisInfo)>> brepIdToListAxisInfo)
        {
            int countElements = 0;
            foreach (var axisInfos in brepIdToListAxisInfo.Values)
            {
                countElements += axisInfos.Count;
            }
            return countElements;
        }

        private static IwCurve СombineAxesСurves(AxesInfos axesInfos, IList<LabeledBrep> labeledBreps)
        {
            double tol = axesInfos.Tolerance;
            IList<(uint, TransformSRT, AxisInfo)> axesInfosList = axesInfos.GetAxesInfosList();

            List<GluedCurve> combineAxesCurves = new List<GluedCurve>();
            foreach (var infos in axesInfosList)
            {
                // Entries without an AxisInfo are skipped. Each kept axis starts as its own group,
                // labelled with its brep id and transformation.
                if (infos.Item3 is not null)
                {
                    GluedCurve gluedCurve = new GluedCurve(infos.Item3.Axis, infos.Item1, infos.Item2);
                    combineAxesCurves.Add(gluedCurve);
                }
            }

            // Order matters: the serial pass first chains touching parallel pieces into longer
            // guides, so the parallel pass compares whole chains. For example, pieces along x from
            // 0 to 5 and from 5 to 10 become one guide from 0 to 10, which can then join a
            // parallel axis spanning 2 to 8.
            List<GluedCurve> gluedAxesStepOne = СombineСurvesByMode(combineAxesCurves, СombineMode.Serial, tol);
            List<GluedCurve> gluedAxesStepTwo = СombineСurvesByMode(gluedAxesStepOne, СombineMode.Parallel, tol);

            if (gluedAxesStepTwo.Count == 1)
            {
                return SetResultPositionAxis(gluedAxesStepTwo.First(), axesInfos, tol);
            }

            // Reached with several groups, or with none when no entry had an AxisInfo; an empty
            // list gives null through LastOrDefault.
            GluedCurve gcurve = FilterForNeglectedObjects(gluedAxesStepTwo, labeledBreps, tol);
            if (gcurve is null || gcurve.GuideCurve is null)
            {
                return null;
            }
            return SetResultPositionAxis(gcurve, axesInfos, tol);
        }

        /// <summary>
        /// The common axis: the glued guide curve moved across its direction to the centre of
        /// the axes glued into it (for parallel layers, the middle of the layers' axes). Along its
        /// direction it keeps the guide's extent.
        /// </summary>
        private static IwCurve SetResultPositionAxis(GluedCurve gluedCurve, AxesInfos axesInfos, double tol)
        {
            IwCurve guide = gluedCurve.GuideCurve;
            if (guide is null)
            {
                return null;
            }
            IwVector3d start = guide.StartPoint;
            IwVector3d direction = guide.EndPoint - start;
            // A guide shorter than tol has no usable direction, so it is returned unmoved.
            if (direction.Length() < tol)
            {
                return guide;
            }
            direction = direction.Normalize();

            IwVector3d sum = IwVector3d.Zero;
            int count = 0;
            foreach (var (labeledBrepId, transformation, axisInfo) in axesInfos.GetAxesInfosList())
            {
                // Only axes whose (id, transformation) pair was glued into this group contribute.
                if (axisInfo?.Axis is null || !gluedCurve.GluedCurveLabeledBrepId.Contains((labeledBrepId, transformation)))
                {
                    continue;
                }
                // Only the part of each midpoint offset that is perpendicular to the guide is
                // kept, so the result does not slide along the guide. Example: a guide from
                // (0,0,0) to (10,0,0) with glued midpoints (5,0,0) and (5,4,0) gives parts (0,0,0)
                // and (0,4,0), so the offset is (0,2,0).
                IwVector3d relative = axisInfo.Axis.MidPoint - start;
                sum = sum + (relative - direction * relative.Dot(direction));
                count++;
            }
            if (count == 0)
            {
                return guide;
            }
            IwVector3d offset = sum / count;
            // An average offset below tol leaves the guide where it is.
            if (offset.Length() < tol)
            {
                return guide;
            }
            return new TransformSRT(offset, IwVector3d.UnitX, IwVector3d.UnitY).GetTransformedCurve(guide);
        }

        private static GluedCurve FilterForNeglectedObjects(List<GluedCurve> combineAxesCurves, IList<LabeledBrep> labeledBreps, double tol)
        {
            // Ascending order puts the longest guide last; groups without a guide count as length
            // 0 and sort first.
            SortedByLength(combineAxesCurves);
            GluedCurve guideGluedCurve = combineAxesCurves.LastOrDefault();

            // Example with a guide of length 100: another group of length 25 is neglected because
            // 25 is below 30, while a group of length 30 makes the result null.
            double neglectFactor = 0.3;

            foreach (GluedCurve otherGluedCurve in combineAxesCurves.Take(combineAxesCurves.Count - 1))
            {
                // A group without a guide curve has no length of its own, so its breps are
                // measured along the guide instead.
                if (otherGluedCurve.GuideCurve is null)
                {
                    if (IsAxisNeglected(guideGluedCurve, otherGluedCurve, labeledBreps, tol, neglectFactor))
                    {
                        continue;
                    }
                    return null;
                }
                if (guideGluedCurve.LengthGuideCurve * neglectFactor <= otherGluedCurve.LengthGuideCurve)
                {
                    return null;
                }
            }
            return guideGluedCurve;
        }

        private static bool IsAxisNeglected(GluedCurve guideGluedCurve, GluedCurve otherGluedCurve, IList<LabeledBrep> labeledBreps, double tol, double neglectFactor)
        {
            // Every brep in the group must be short. A LabeledBrep matching both id and
            // transformation must exist, because First throws otherwise.
            foreach (var (labeledBrepId, transf) in otherGluedCurve.GluedCurveLabeledBrepId)
            {
                double axisLength = ApproximateСalcAxisLength(
                    labeledBreps.Where(labeledBrep => labeledBrep.Id == labeledBrepId && labeledBrep.Transformation.Equals(transf)).First(),
                    guideGluedCurve.GuideCurve, tol);
                // A zero measure, which includes a brep without a bounding box, counts as not
                // neglected and so blocks the common axis.
                if (DoubleCompare.Zero(axisLength, 1e-10))
                {
                    return false;
                }
                if (guideGluedCurve.LengthGuideCurve * neglectFactor <= axisLength)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Approximates how much of the guide a brep spans. The bounding box's min and max corners
        /// are projected to guide parameters, and the guide's length between them is measured. Only
        /// these two corners are used, so the value depends on how the box lies relative to the
        /// guide.
        /// </summary>
        private static double ApproximateСalcAxisLength(LabeledBrep labeledBrep, IwCurve guideCurve, double tol)
        {
            IwExtent3d? boundingBox = labeledBrep.Brep.CalculateBoundingBox();
            if (!boundingBox.HasValue)
            {
                return 0;
            }
            IwExtent3d extent = boundingBox.Value;
            double start = guideCurve.ClosestPoint(extent.Min, 1e-05);
            double end = guideCurve.ClosestPoint(extent.Max, 1e-05);
            // Keeps the interval increasing when the max corner projects before the min corner;
            // for example, parameters 7 and 2 become 2 to 7.
            if (start > end)
            {
                (start, end) = (end, start);
            }
            guideCurve.Length(new IwExtent1d(start, end, false), tol, out double length);
            return length;
        }

        /// <summary>
        /// Walks the list in order. Each curve not yet absorbed becomes a seed that absorbs later
        /// matches. The shared isAxisGlued array puts every input into exactly one output group, so
        /// the result depends on input order and is never longer than the input.
        /// </summary>
        private static List<GluedCurve> СombineСurvesByMode(List<GluedCurve> gluedCurves, СombineMode gluedMode, double tol)
        {
            bool[] isAxisGlued = new bool[gluedCurves.Count];
            List<GluedCurve> gluedAxes = new List<GluedCurve>();
            var indexedAxisForGlue = gluedCurves.Select((axis, index) => (axis, index)).ToList();
            
            foreach (var (axis, indexAixs) in indexedAxisForGlue)
            {
                if (isAxisGlued[indexAixs])
                {
                    continue;
                }
                isAxisGlued[indexAixs] = true;
                gluedAxes.Add(GlueСurvesWith(axis, indexedAxisForGlue, isAxisGlued, gluedMode, tol));
            }

            return gluedAxes;
        }

        /// <summary>
        /// Makes a single pass in which each candidate is tested against the seed's guide as
        /// enlarged so far. A match is glued in and flagged. The seed object itself is modified and
        /// returned, so the same objects carry into the next merge.
        /// </summary>
        private static GluedCurve GlueСurvesWith(GluedCurve gluedCurve, List<(GluedCurve, int)> indexedAxisForGlue, bool[] isAxisGlued, СombineMode gluedMode, double tol)
        {
            foreach (var (otherGluedCurve, indexAixs) in indexedAxisForGlue)
            {
                if (isAxisGlued[indexAixs])
                {
                    continue;
                }
                if (IsMutualPositionCorrectlyByMode(gluedCurve.GuideCurve, otherGluedCurve.GuideCurve, gluedMode, tol))
                {
                    gluedCurve.GlueCurveWith(otherGluedCurve.GuideCurve, otherGluedCurve.GluedCurveLabeledBrepId);
                    isAxisGlued[indexAixs] = true;
                }
            }
            return gluedCurve;
        }

        private static void SortedByLength(List<GluedCurve> axesCurves)
        {
            // Sorts ascending by the cached length. List.Sort is not stable, so groups of equal
            // length may come out in either order.
            axesCurves.Sort((GluedCurve gluedCurveA, GluedCurve gluedCurveB) =>
            {
                if (gluedCurveA.LengthGuideCurve > gluedCurveB.LengthGuideCurve)
                {
                    return 1;
                }
                if(gluedCurveA.LengthGuideCurve < gluedCurveB.LengthGuideCurve)
                {
                    return -1;
                }
                return 0;
            });
        }

        private static IwCurve PrepareSingleCase(AxesInfos axesInfos)
        {
            IList<(uint, TransformSRT, AxisInfo)> axesInfosList = axesInfos.GetAxesInfosList();
            // Only called when exactly one axis entry exists; an entry with no AxisInfo gives no
            // common axis.
            return axesInfosList.FirstOrDefault().Item3?.Axis;
        }

        /// <summary>
        /// Unknown modes never glue.
        /// </summary>
        private static bool IsMutualPositionCorrectlyByMode(IwCurve axisCurve, IwCurve otherAxisCurve, СombineMode gluedMode, double tol)
        {
            switch (gluedMode)
            {
                case СombineMode.Serial:
                    return IsAxesParallelAndSerial(axisCurve, otherAxisCurve, tol);
                case СombineMode.Parallel:
                    return IsAxesParallelAndIntervalIntersection(axisCurve, otherAxisCurve, tol);
                default:
                    return false;
            }
        }

        private static bool IsAxesParallelAndSerial(IwCurve axisCurve, IwCurve otherAxisCurve, double tol)
        {
            bool? isParallel = AxisDetection.IsParallel(axisCurve, otherAxisCurve, tol);
            // A null parallel result counts as not parallel.
            if (!isParallel.GetValueOrDefault())
            {
                return false;
            }
            // All four endpoint pairings are checked, so the axes meet end to end whichever way
            // each runs; for example, both ending at (10,0,0) counts.
            foreach (IwVector3d point in Std.Enumerate(new IwVector3d[] { axisCurve.StartPoint, axisCurve.EndPoint }))
            {
                foreach (IwVector3d otherPoint in Std.Enumerate(new IwVector3d[] { otherAxisCurve.StartPoint, otherAxisCurve.EndPoint }))
                {
                    if (point.DistanceBetween(in otherPoint) < tol)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsAxesParallelAndIntervalIntersection(IwCurve axisCurve, IwCurve otherAxisCurve, double tol)
        {
            bool? isParallel = AxisDetection.IsParallel(axisCurve, otherAxisCurve, tol);
            if (!isParallel.GetValueOrDefault())
            {
                return false;
            }
            if (!IsAxesIntervalIntersection(axisCurve, otherAxisCurve, tol))
            {
                return false;
            }
            return true;
        }

        private static bool IsAxesIntervalIntersection(in IwCurve axisCurve, in IwCurve otherAxisCurve, double tol)
        {
            // The other curve's endpoints are projected to parameters on the axis; a non-zero span
            // means part of the other curve lies alongside the axis.
            IwExtent1d intervalAxis = new IwExtent1d(axisCurve.ClosestPoint(otherAxisCurve.StartPoint, 1e-05),
                axisCurve.ClosestPoint(otherAxisCurve.EndPoint, 1e-05), true);
            if (!IwMath.IsZero(intervalAxis.Length))
            {
                return true;
            }
            // A zero span occurs when both ends project to the same parameter, for example when
            // the other curve lies wholly past one end of the axis. A copy is enlarged to cover
            // the axis, and the axis point at that parameter is measured against the original and
            // the enlarged curve. Equal squared distances mean the enlargement brought the curve
            // no closer, so the axes count as overlapping.
            IwCurve enlargedOtherAxisCurve = otherAxisCurve.Copy();
            AxisDetection.EnlargeToCover(enlargedOtherAxisCurve, axisCurve);
            axisCurve.EvaluatePoint(intervalAxis.Min, out IwVector3d axisPoint);
            otherAxisCurve.EvaluatePoint(otherAxisCurve.ClosestPoint(axisPoint, 1e-05), out IwVector3d otherPoint);
            enlargedOtherAxisCurve.EvaluatePoint(enlargedOtherAxisCurve.ClosestPoint(axisPoint, 1e-05), out IwVector3d enlargedPoint);
            if (IwMath.IsZero(axisPoint.DistanceBetweenSquared(in otherPoint) - axisPoint.DistanceBetweenSquared(in enlargedPoint)))
            {
                return true;
            }
            return false;
        }

        private enum СombineMode
        {
            Serial = 0,
            Parallel = 1
        }
        private class GluedCurve
        {
            /// <summary>
            /// Cache for LengthGuideCurve; it is cleared whenever the guide is enlarged.
            /// </summary>
            private double? _lengthGuideCurve = null;
            public IwCurve GuideCurve { get; private set; }
            /// <summary>
            /// Identifies every axis glued into this group by brep id and transformation;
            /// SetResultPositionAxis and IsAxisNeglected look entries up here.
            /// </summary>
            public HashSet<(uint, TransformSRT)> GluedCurveLabeledBrepId { get; private set; }
            public double LengthGuideCurve
            {
                get
                {
                    // A missing guide reports length 0 instead of being measured.
                    if (GuideCurve is null) { _lengthGuideCurve = 0; }
                    if (!_lengthGuideCurve.HasValue)
                    {
                        GuideCurve.Length(GuideCurve.NaturalInterval, 1e-05, out double length);
                        _lengthGuideCurve = length;
                    }
                    return _lengthGuideCurve.Value;
                }
            }
            public GluedCurve(IwCurve curve, uint labeletBrepId, TransformSRT transform)
            {
                GluedCurveLabeledBrepId = new HashSet<(uint, TransformSRT)>() { (labeletBrepId, transform) };
                GuideCurve = curve;
            }
            public bool GlueCurveWith(IwCurve otherCurve, HashSet<(uint, TransformSRT)> otherLabeletBrepId)
            {
                // Union builds a new set, so the other group's set is left as it was.
                GluedCurveLabeledBrepId = GluedCurveLabeledBrepId.Union(otherLabeletBrepId).ToHashSet();
                if (!(otherCurve is null))
                {
                    AxisDetection.EnlargeToCover(GuideCurve, otherCurve);
                }
                // The guide may have grown, so the cached length is dropped and recomputed on the
                // next read.
                _lengthGuideCurve = null;
                return true;
            }
        }
    }
}
