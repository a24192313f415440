/*
 * Finds a principal axis for each labeled brep and, when several breps are present, brings their
 * axes into line along one shared direction. CalcAxesInfos first runs axis detection on every
 * brep, then groups the results by brep id, keeping one (transform, axis) pair per placed
 * instance. With one result the axis is returned as is. With several, the axes are grouped into
 * classes of parallel directions, and the class with the greatest total axis length becomes the
 * guide. Every brep outside that class is detected again along the guide curve. Detection results
 * made without a guide curve are stored in the caller's axis cache, keyed by brep id and cut flag,
 * and reused on later calls.
 */
using OblaVio.BrepVariants;
using OblaVio.BoundingBoxes;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.Transformations;
using System.Linq;
using System.Collections.Generic;

namespace Obtevia.GeometryOperations
{
    public static class AxesInfosCalc
    {
        /// <summary>
        /// Extension entry point; the caller owns axisCache, and that cache may gain entries during
        /// the call.
        /// </summary>
        public static AxesInfos CalcAxesInfos(this IList<LabeledBrep> labeledBreps, bool cutAxis, double tol, Dictionary<(uint, bool), AxisInfo> axisCache, in IwCurve guideCurve = null)
        {
            return AlignAxesInfos(
                InitAxesInfos(labeledBreps, cutAxis, tol, axisCache, in guideCurve),
                labeledBreps,
                tol,
                cutAxis,
                axisCache);
        }

        private static AxesInfos AlignAxesInfos(Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, IList<LabeledBrep> labeledBreps, double tol, bool cutAxes, Dictionary<(uint, bool), AxisInfo> axisCache)
        {
            var numberOfElements = brepIdToListAxisInfo.CountElements();
            // Zero results give null, one takes the single-brep path, and more than one goes
            // through direction alignment.
            if (numberOfElements == 1)
            {
                return PrepareSingleCase(brepIdToListAxisInfo, tol);
            }
            else if (numberOfElements > 1)
            {
                return AlignAxesForCompositeProduct(brepIdToListAxisInfo, labeledBreps, tol, cutAxes, axisCache);
            }
            return null;
        }

        private static Dictionary<uint, List<(TransformSRT, AxisInfo)>> InitAxesInfos(IList<LabeledBrep> labeledBreps, bool cutAxis, double tol, Dictionary<(uint, bool), AxisInfo> axisCache, in IwCurve guideCurve = null)
        {
            // Capacity is the number of distinct brep ids, because several instances of one brep
            // share one list.
            var brepIdToListAxisInfo = new Dictionary<uint, List<(TransformSRT, AxisInfo)>>(labeledBreps.Select(labeledBrep => labeledBrep.Id).ToHashSet().Count);

            foreach (var labeledBrep in labeledBreps)
            {
                var axisInfo = CalcAxisInfo(labeledBrep, tol, cutAxis, axisCache, in guideCurve);
                // A brep with no detected axis gets no entry at all.
                if (axisInfo != null)
                {
                    brepIdToListAxisInfo.AddAxisInfo(labeledBrep.Id, axisInfo, labeledBrep.Transformation);
                }
            }

            return brepIdToListAxisInfo;
        }

        private static AxisInfo CalcAxisInfo(LabeledBrep labeledBrep, double tol, bool cutAxis, Dictionary<(uint, bool), AxisInfo> axisCache, in IwCurve guideCurve = null, bool revertPosGuideCurve = false)
        {
            var transform = labeledBrep.Transformation;
            // The cache is read only when there is no guide curve, and only entries with a
            // non-null Axis count as hits. Cached axes are kept in the brep's own frame, so the
            // instance transform is applied to a copy here.
            if (guideCurve == null && axisCache.TryGetValue((labeledBrep.Id, cutAxis), out var axisInfo) && axisInfo != null && axisInfo.Axis != null)
            {
                return SetCorrectlyPositionForAxisInfo(axisInfo, TransformSRT.Identity(), transform);
            }

            // With revertPosGuideCurve the guide curve is moved by the inverse transform, from
            // placed coordinates into the brep's own frame, so that detection runs in the same
            // frame as the untransformed brep geometry.
            var transformedGuideCurve = revertPosGuideCurve ? transform.Invert().GetTransformedCurve(guideCurve) : transform.GetTransformedCurve(guideCurve);
            var axisOrientedBoundingBox = transformedGuideCurve is null ?
                AxisDetection.CalculateAxisInfo(labeledBrep.Brep, cutAxis, tol) :
                AxisDetection.CalculateAxisInfo(labeledBrep.Brep, transformedGuideCurve, cutAxis, tol);

            if (axisOrientedBoundingBox != null && guideCurve == null)
            {
                // A copy is stored before the transform below, so the cache keeps the
                // untransformed axis and other instances of the same brep can reuse it.
                axisCache[(labeledBrep.Id, cutAxis)] = axisOrientedBoundingBox.Copy();
            }
            // Moves the result into placed coordinates, matching the transform that the cache-hit
            // path applies.
            axisOrientedBoundingBox?.Transform(transform);

            return axisOrientedBoundingBox;
        }

        private static AxisInfo SetCorrectlyPositionForAxisInfo(AxisInfo otherInfo, TransformSRT otherTransf, TransformSRT transform)
        {
            // Works on a copy, so a cached entry is never changed by positioning. Undoing
            // otherTransf and then applying transform moves the axis from one placement to
            // another; with the identity as otherTransf it only applies transform.
            var copyOtherInfo = otherInfo.Copy();
            copyOtherInfo.Transform(otherTransf.Invert());
            copyOtherInfo.Transform(transform);
            return copyOtherInfo;
        }

        private static (TransformSRT, AxisInfo) TryGetСalculatedAxisInfo(List<(TransformSRT, AxisInfo)> calculatedAxisInfos, TransformSRT transf)
        {
            if (!calculatedAxisInfos.Any())
            {
                return (TransformSRT.Identity(), null);
            }

            return calculatedAxisInfos.First();
        }

        /// <summary>
        /// Groups the axes by direction; if every axis falls into one class, the input is returned
        /// unchanged.
        /// </summary>
        private static AxesInfos AlignAxesForCompositeProduct(Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, IList<LabeledBrep> labeledBreps, double tol, bool cutAxis, Dictionary<(uint, bool), AxisInfo> axisCache)
        {
            var directionsСlasses = DetermineDirectionClasses(brepIdToListAxisInfo, tol);
            if (directionsСlasses.Count == 1) //все axisInfo совпали
            {
                return new AxesInfos(tol, brepIdToListAxisInfo);
            }
            var guideDirection = GetGuideDirectionClasses(directionsСlasses);
            var fixAxesInfos = TryFixAxesInfos(in brepIdToListAxisInfo, tol, cutAxis, guideDirection, axisCache, labeledBreps);
            return new AxesInfos(tol, fixAxesInfos);
        }

        /// <summary>
        /// One group of mutually parallel axes. The first axis added is the reference curve, and
        /// TotalLength adds up the length of every non-null axis in the group.
        /// </summary>
        private class DirectionClasses
        {
            public IwCurve GuideCurve { get; private set; }
            /// <summary>
            /// Members are keyed by brep id and transform together, so each placed instance of a
            /// shared brep is tracked on its own.
            /// </summary>
            public HashSet<(uint, TransformSRT)> LabeledBrepsIDs { get; private set; }
            public double TotalLength { get; private set; }

            private void SupplementTotalLenght(IwCurve curve)
            {
                if (curve == null)
                {
                    return;
                }
                // Measures the length over the curve's whole natural interval with a tolerance of
                // 1e-05.
                curve.Length(curve.NaturalInterval, 1e-05, out var length);
                TotalLength += length;
            }

            public DirectionClasses(IwCurve guideCurve, uint labeledBrepID, TransformSRT transform)
            {
                LabeledBrepsIDs = new HashSet<(uint, TransformSRT)> { (labeledBrepID, transform) };
                SupplementTotalLenght(guideCurve);
                GuideCurve = guideCurve;
            }

            public bool IsParallel(IwCurve otherCurve, double tol)
            {
                // Two missing curves count as parallel, so breps without an axis curve share one
                // class.
                if (GuideCurve == null && otherCurve == null)
                {
                    return true;
                }

                // When AxisDetection.IsParallel gives no answer, the curve is treated as not
                // parallel and ends up in a class of its own.
                return AxisDetection.IsParallel(GuideCurve, otherCurve, tol).GetValueOrDefault();
            }

            public void AddCurveToClass(IwCurve otherCurve, uint labeledBrepID, TransformSRT transform)
            {
                SupplementTotalLenght(otherCurve);
                LabeledBrepsIDs.Add((labeledBrepID, transform));
            }
        }

        /// <summary>
        /// Visits every instance of every brep in dictionary order, and each axis joins the first
        /// class that matches.
        /// </summary>
        private static List<DirectionClasses> DetermineDirectionClasses(Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, double tol)
        {
            var directionsСlasses = new List<DirectionClasses>();
            foreach ((var labeledBrepId, var transfsAndaxisInfos) in brepIdToListAxisInfo)
            {
                foreach ((var transform, var axisInfo) in transfsAndaxisInfos)
                {
                    directionsСlasses.AddToDirectionClasses(axisInfo.Axis, labeledBrepId, transform, tol);
                }
            }

            return directionsСlasses;
        }

        private static DirectionClasses GetGuideDirectionClasses(List<DirectionClasses> directionsСlasses)
        {
            // Starting below zero means a class with zero total length can still be chosen. A
            // strict greater-than keeps the first of equal classes: for totals 10, 25, 25 the
            // second class wins.
            var totalLength = -1d;
            DirectionClasses guideDirection = null;

            foreach (var directionСlass in directionsСlasses)
            {
                if (directionСlass.TotalLength > totalLength)
                {
                    totalLength = directionСlass.TotalLength;
                    guideDirection = directionСlass;
                }
            }
            return guideDirection;
        }

        private static Dictionary<uint, List<(TransformSRT, AxisInfo)>> TryFixAxesInfos(in Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, double tol, bool cutAxis, DirectionClasses guideDirection, Dictionary<(uint, bool), AxisInfo> axisCache, IList<LabeledBrep> labeledBreps)
        {
            var brepIdToListAxisInfoResult = new Dictionary<uint, List<(TransformSRT, AxisInfo)>>(brepIdToListAxisInfo.Count);
            var guideCurve = guideDirection.GuideCurve;

            // Goes through the input list rather than the dictionary, so the result follows the
            // order of labeledBreps.
            foreach (var labeledBrep in labeledBreps)
            {
                var labeledBrepId = labeledBrep.Id;
                var transform = labeledBrep.Transformation;
                // Instances already in the guide class keep their original axis.
                if (guideDirection.LabeledBrepsIDs.Contains((labeledBrepId, transform)))
                {
                    var axisInfo = brepIdToListAxisInfo.GetAxisInfo(labeledBrepId, transform);
                    brepIdToListAxisInfoResult.AddAxisInfo(labeledBrepId, axisInfo, transform);
                    continue;
                }

                // A brep with no extents is dropped from the result.
                var extents = BoundingBoxUtilities.CalculateExtents(labeledBrep.Brep, labeledBrep.Transformation);
                if (!extents.HasValue)
                {
                    continue;
                }

                var extent = extents.Value;
                // Calls EnlargeToCover on the guide curve with this brep's extent corners before
                // detection, so the curve spans the brep's placed geometry.
                guideCurve.EnlargeToCover(extent.Min, extent.Max);
                // Guide-based detection is never cached, and revertPosGuideCurve brings the guide
                // into the brep's frame.
                var otherAxisInfo = CalcAxisInfo(labeledBrep, tol, cutAxis, axisCache, guideCurve: guideCurve, revertPosGuideCurve: true);
                // If detection along the guide fails, the axis from the first pass is used. If
                // there was none, the brep is left out.
                if (otherAxisInfo == null || otherAxisInfo.Axis == null)
                {
                    otherAxisInfo = brepIdToListAxisInfo.GetAxisInfo(labeledBrepId, transform);
                }

                if (otherAxisInfo != null)
                {
                    brepIdToListAxisInfoResult.AddAxisInfo(labeledBrepId, otherAxisInfo, transform);
                }
            }

            return brepIdToListAxisInfoResult;
        }

        private static AxesInfos PrepareSingleCase(Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, double tol)
        {
            // Takes the first pair of the first entry. If the list is empty, FirstOrDefault yields
            // a default tuple whose AxisInfo is null, and that case returns null below.
            var axisInfo = brepIdToListAxisInfo.First().Value.FirstOrDefault().Item2;
            if (axisInfo == null || axisInfo.Axis == null)
            {
                return null;
            }
            return new AxesInfos(tol, brepIdToListAxisInfo);
        }

        private static AxisInfo GetAxisInfo(this Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, uint labeledBrepId, TransformSRT transform)
        {
            if (brepIdToListAxisInfo.TryGetValue(labeledBrepId, out var axisInfos))
            {
                // Matches the instance by comparing transforms with a tolerance of 1e-10 and takes
                // the first match.
                return axisInfos.Where(infos => infos.Item1.Equal(transform, 1e-10)).Select(infos => infos.Item2).First();
            }
            return null;
        }

        private static void AddAxisInfo(this Dictionary<uint, List<(TransformSRT, AxisInfo)>> brepIdToListAxisInfo, uint labeledBrepId, AxisInfo axisInfo, TransformSRT transform)
        {
            // Appends to the existing list for this id, or creates the list on first use, so
            // instances of one brep stay together in the order they were added.
            if (brepIdToListAxisInfo.TryGetValue(labeledBrepId, out var axisInfos))
            {
                axisInfos.Add((transform, axisInfo));
            }
            else
            {
                brepIdToListAxisInfo.TryAdd(labeledBrepId, new List<(TransformSRT, AxisInfo)>() { (transform, axisInfo) });
            }
        }
        /// <summary>
        /// Greedy grouping: each axis is compared only with a class's first curve, so the result
        /// depends on the order in which axes arrive. An axis that matches no class starts a new
        /// one.
        /// </summary>
        private static void AddToDirectionClasses(this List<DirectionClasses> directionsСlasses, IwCurve axisCurve, uint labeledBrepID, TransformSRT transform, double tol)
        {
            foreach (var directionСlass in directionsСlasses)
            {
                if (directionСlass.IsParallel(axisCurve, tol))
                {
                    directionСlass.AddCurveToClass(axisCurve, labeledBrepID, transform);
                    return;
                }
            }
            directionsСlasses.Add(new DirectionClasses(axisCurve, labeledBrepID, transform));
        }
    }
}
