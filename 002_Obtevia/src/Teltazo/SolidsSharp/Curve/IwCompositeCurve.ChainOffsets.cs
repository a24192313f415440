using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCompositeCurve
    {
        /// <summary>
        /// Offsets chains of curves in the plane with the given normal. Each chain's direction
        /// code picks the side: 1 the left-hand side (against tangent x normal), 2 the right-hand
        /// side, 3 both. Every segment's spline is offset by the distance (CreateSimpleOffset,
        /// exact for lines and arcs); at each joint (and the closing joint of a closed chain) an
        /// outer corner is closed by a fillet arc about the joint or by extending both offsets
        /// along their end tangents until they meet (eCornerType), and an inner corner is cut
        /// where the two offsets cross. With bTrimResults all offsets are cut at their mutual
        /// intersections and the pieces closer to the original curves than the distance are
        /// dropped (IntersectAndTrimOffsets); otherwise each chain side is returned joined into
        /// one curve.
        /// </summary>
        public static void CreateOffsetsOfManyCurves(List<IwCompositeCurve> crCurveChains, List<int> crOffsetDirections,
            double d3DApproximationTol, IwVector3d crOffsetPlaneNormal, IwOffsetCornerType eOffsetCornerType, bool bTrimResults,
            double dOffsetDistance, List<IwBSplineCurve> rOffsets)
        {
            rOffsets.Clear();
            IwVector3d normal = crOffsetPlaneNormal.Unit();
            double distance = Math.Abs(dOffsetDistance);
            var originals = new List<IwBSplineCurve>();
            var allOffsets = new List<IwBSplineCurve>();

            for (int c = 0; c < crCurveChains.Count; c++)
            {
                IwCompositeCurve chain = crCurveChains[c];
                var segments = new List<IwBSplineCurve>(chain.m_lNumSegments);
                for (int i = 0; i < chain.m_lNumSegments; i++)
                {
                    IwBSplineCurve spline = chain.m_paSegments[i].m_pParentCurve.GetNURBS(true);
                    if (spline != null)
                        segments.Add(spline);
                }
                originals.AddRange(segments);
                if (segments.Count == 0)
                    continue;

                int code = c < crOffsetDirections.Count ? crOffsetDirections[c] : 3;
                var signs = new List<double>(2);
                if (code == 1 || code == 3)
                    signs.Add(-1.0);
                if (code == 2 || code == 3)
                    signs.Add(1.0);

                foreach (double sign in signs)
                {
                    double d = sign * distance;
                    var pieces = new List<IwBSplineCurve>(segments.Count);
                    foreach (IwBSplineCurve segment in segments)
                    {
                        segment.CreateSimpleOffset(d3DApproximationTol, normal, d, out IwCurve offset);
                        IwBSplineCurve offsetSpline = offset as IwBSplineCurve ?? offset?.GetNURBS(true);
                        if (offsetSpline != null)
                            pieces.Add(offsetSpline);
                    }
                    if (pieces.Count == 0)
                        continue;

                    var chainResult = new List<IwBSplineCurve>(2 * pieces.Count);
                    int numJoints = chain.m_bClosed ? pieces.Count : pieces.Count - 1;
                    var corners = new List<IwBSplineCurve>[pieces.Count];
                    for (int j = 0; j < numJoints; j++)
                    {
                        int next = (j + 1) % pieces.Count;
                        IwBSplineCurve original = segments[Math.Min(j, segments.Count - 1)];
                        original.EvaluatePoint(original.NaturalInterval.Max, out IwVector3d joint);
                        corners[j] = my_close_corner(pieces[j], pieces[next], segments[j], segments[next % segments.Count], joint,
                            d, normal, eOffsetCornerType, d3DApproximationTol);
                    }
                    for (int j = 0; j < pieces.Count; j++)
                    {
                        chainResult.Add(pieces[j]);
                        if (corners[j] != null)
                            chainResult.AddRange(corners[j]);
                    }

                    if (bTrimResults)
                    {
                        allOffsets.AddRange(chainResult);
                    }
                    else
                    {
                        IwBSplineCurve joined = IwBSplineCurve.CreateByJoining(chainResult);
                        if (joined != null)
                            rOffsets.Add(joined);
                    }
                }
            }

            if (bTrimResults && allOffsets.Count > 0)
                IntersectAndTrimOffsets(allOffsets, distance, d3DApproximationTol, originals, rOffsets);
        }

        /// <summary>
        /// The pieces closing the gap between the offset 'before' (ending at a joint) and the
        /// offset 'after' (starting there). An outer corner (the offset side is outside the
        /// turn) gets a fillet arc about the joint or two tangent extensions; an inner corner
        /// has both offsets trimmed at their crossing, or a straight connector when they do not
        /// cross. Null when the offsets already meet.
        /// </summary>
        private static List<IwBSplineCurve> my_close_corner(IwBSplineCurve before, IwBSplineCurve after, IwBSplineCurve originalBefore,
            IwBSplineCurve originalAfter, IwVector3d joint, double d, IwVector3d normal, IwOffsetCornerType eCornerType, double tol)
        {
            IwExtent1d beforeInterval = before.NaturalInterval;
            IwExtent1d afterInterval = after.NaturalInterval;
            before.Evaluate1st(beforeInterval.Max, true, out IwVector3d end, out IwVector3d endTangent);
            after.Evaluate1st(afterInterval.Min, false, out IwVector3d start, out IwVector3d startTangent);
            if (end.DistanceBetween(start) <= tol)
                return null;

            originalBefore.Evaluate1st(originalBefore.NaturalInterval.Max, true, out _, out IwVector3d t1);
            originalAfter.Evaluate1st(originalAfter.NaturalInterval.Min, false, out _, out IwVector3d t2);
            double turn = t1.CrossProduct(t2).Dot(normal);
            // Offsets to the right (d > 0) lie outside a left turn (turn > 0), and the other way.
            bool outer = d * turn > 0.0;
            var result = new List<IwBSplineCurve>(2);

            if (!outer)
            {
                var solutions = new List<IwSolution>();
                before.GlobalCurveIntersect(beforeInterval, after, afterInterval, tol, solutions);
                double bestParam = double.NaN, bestOther = double.NaN;
                foreach (IwSolution solution in solutions)
                {
                    double s0 = solution.m_vStart[0], s1 = solution.m_vStart[1];
                    // The crossing nearest the joint: late on 'before', early on 'after'.
                    if (double.IsNaN(bestParam) || s0 - s1 > bestParam - bestOther)
                    {
                        bestParam = s0;
                        bestOther = s1;
                    }
                }
                if (!double.IsNaN(bestParam) && bestParam > beforeInterval.Min + tol && bestOther < afterInterval.Max - tol)
                {
                    var keepBefore = new IwExtent1d(beforeInterval.Min, bestParam);
                    before.Trim(ref keepBefore);
                    var keepAfter = new IwExtent1d(bestOther, afterInterval.Max);
                    after.Trim(ref keepAfter);
                    return null;
                }
                result.Add(IwBSplineCurve.CreateLineSegment(IwConstants.IW_SP_3D, end, start));
                return result;
            }

            if (eCornerType == IwOffsetCornerType.FilletCorner)
            {
                IwVector3d fromJoint = end - joint;
                IwVector3d toJoint = start - joint;
                double radius = fromJoint.Length();
                IwVector3d axis = fromJoint.CrossProduct(toJoint);
                if (!(radius > tol) || !(axis.Length() > 0.0))
                    axis = normal * Math.Sign(turn == 0.0 ? 1.0 : turn);
                axis = axis.Unit();
                IwVector3d xAxis = fromJoint.Unit();
                IwVector3d yAxis = axis.CrossProduct(xAxis);
                double sweep = fromJoint.AngleBetweenInDegrees(toJoint);
                if (radius > tol && sweep > 1e-9)
                {
                    var frame = new IwAxis2Placement(joint, xAxis, yAxis);
                    result.Add(IwBSplineCurve.CreateCircleSegment(IwConstants.IW_SP_3D, frame, radius, 0.0, sweep, IwNurbCircleParam.Quadric));
                    return result;
                }
                result.Add(IwBSplineCurve.CreateLineSegment(IwConstants.IW_SP_3D, end, start));
                return result;
            }

            // Linear extension: end + a T1 meets start - b T2 with a, b > 0.
            IwVector3d u1 = endTangent.Length() > 0.0 ? endTangent.Unit() : t1.Unit();
            IwVector3d u2 = startTangent.Length() > 0.0 ? startTangent.Unit() : t2.Unit();
            IwVector3d w = end - start;
            double aa = u1.Dot(u1), bb = u2.Dot(u2), ab = -u1.Dot(u2), ad = u1.Dot(w), bd = -u2.Dot(w);
            double det = aa * bb - ab * ab;
            if (Math.Abs(det) > 1e-12)
            {
                double a = (ab * bd - bb * ad) / det;
                double b = (aa * bd - ab * ad) / det;
                if (a > 0.0 && b > 0.0)
                {
                    IwVector3d meet = ((end + u1 * a) + (start - u2 * b)) * 0.5;
                    result.Add(IwBSplineCurve.CreateLineSegment(IwConstants.IW_SP_3D, end, meet));
                    result.Add(IwBSplineCurve.CreateLineSegment(IwConstants.IW_SP_3D, meet, start));
                    return result;
                }
            }
            result.Add(IwBSplineCurve.CreateLineSegment(IwConstants.IW_SP_3D, end, start));
            return result;
        }
    }
}
