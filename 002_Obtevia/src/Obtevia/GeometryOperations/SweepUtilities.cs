/*
 * Helpers for sweeping. One converts a planar face to a brep, moves it into its plane's local
 * frame and reads its coedge loops as curves, the first loop as the outer boundary and the rest as
 * holes. The other chains edge curves into paths by joining endpoints within tolerance, recording
 * each curve's direction. It then merges consecutive parallel lines and wraps multi-curve chains
 * in a composite curve.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using OblaVio;
using OblaVio.Transformations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.BrepTranslation;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Profiles;
using System;
using OblaVio.MathUtilities;

namespace Obtevia.GeometryOperations
{
    public static class SweepUtilities
    {
        public static Profile2D CreateProfileFromFace(Face face)
        {
            // Create Profile
            var profileFace = CreateProfileFaceFromFace(face);
            var coedgeLoops = profileFace.EnumerateUpwardCoEdgesDividedIntoLoops();

            // A face without loops gives a null profile rather than an empty one.
            if (coedgeLoops.IsNullOrEmpty())
                return null;

            // First loop is outer loop
            var outer = ConvertCoedgesToCurves(coedgeLoops.First());

            // Others are inner
            var inner = new List<List<IwCurve>>(coedgeLoops.Count() - 1);
            for (var i = 1; i < coedgeLoops.Count(); i++)
            {
                var coedges = coedgeLoops.ElementAt(i);
                inner.Add(ConvertCoedgesToCurves(coedges));
            }

            // Create the profile
            return new Profile2D(outer, inner);
        }

        public static async Task<List<IwCurve>> CreateSweepPaths(IEnumerable<Edge> edges, double tolerance)
        {
            var sweepCurves = edges.Select(edge => edge.GetEdgeCurve()).ToList();
            var sweepPaths = new List<IwCurve>();

            // Greedy chaining: the first remaining curve seeds a chain. Passes over the remaining
            // curves attach any curve touching either chain end, and chaining stops after a pass
            // adds nothing.
            while (sweepCurves.Count != 0)
            {
                var connectedCurves = new List<IwCurve> { sweepCurves.First() };
                var senses = new List<bool> { true };
                sweepCurves.RemoveAt(0);

                var start = connectedCurves.First().StartPoint;
                var end = connectedCurves.Last().EndPoint;

                while (sweepCurves.Count != 0)
                {
                    var curveAdded = false;

                    for (var i = 0; i < sweepCurves.Count; i++)
                    {
                        if (TryAddCurveToSweepPath(sweepCurves[i], tolerance, connectedCurves, senses, ref start, ref end))
                        {
                            sweepCurves.RemoveAt(i);
                            // Steps back so the curve shifted into slot i is not skipped.
                            i--;
                            curveAdded = true;
                        }
                    }

                    if (!curveAdded)
                        break;
                }

                CombineLineCurves(connectedCurves, senses, tolerance);

                // A lone curve, including a run of lines merged into one, is used as is without a
                // composite wrapper.
                if (connectedCurves.Count == 1)
                {
                    sweepPaths.Add(connectedCurves[0]);
                }
                else
                {
                    // The path is closed when its two free ends meet within tolerance.
                    var closed = VectorCompare.Equal(start, end, tolerance);
                    var compoundPath = new IwCompositeCurve(2, connectedCurves, closed, senses);

                    sweepPaths.Add(compoundPath);
                }
            }

            return sweepPaths;
        }

        /// <summary> Combine curves that are linear segments. </summary>
        private static void CombineLineCurves(List<IwCurve> connectedCurves, List<bool> senses, double tolerance)
        {
            // The inputs are copied to pooled lists first, because connectedCurves and senses are
            // cleared and rebuilt below.
            using var curveCheckout = ObjectPool.CheckoutList(connectedCurves.Count, out var curves, connectedCurves);
            using var sensesCheckout = ObjectPool.CheckoutList(connectedCurves.Count, out var curveSenses, senses);

            connectedCurves.Clear();
            senses.Clear();

            for (var i = 0; i < curves.Count; i++)
            {
                var curve = curves[i];
                var sense = curveSenses[i];

                if (curve is not IwLine line)
                {
                    connectedCurves.Add(curve);
                    senses.Add(sense);

                    continue;
                }

                // Lines with a false sense are reversed in place, so every line in a merged run
                // points forward.
                if (!sense)
                {
                    line.ReverseParameterization();
                }

                var j = i + 1;
                for (; j < curves.Count; j++)
                {
                    // A run ends at the first non-line curve or at a line not parallel or
                    // antiparallel to the merged line so far.
                    if (curves[j] is not IwLine l ||
                        !VectorCompare.IsBiparallel(l.LineVector, line.LineVector, tolerance))
                    {
                        break;
                    }

                    if (!curveSenses[j])
                    {
                        l.ReverseParameterization();
                    }

                    // Consecutive chain members meet end to start, so the merged segment spans
                    // from the run's first start to the latest end. Example: (0,0,0)→(1,0,0)
                    // followed by a reversed (2,0,0)→(1,0,0) becomes (0,0,0)→(2,0,0).
                    line = (IwLine)IwCurve.CreateLineSegment(2, true, line.StartPoint, l.EndPoint);
                }

                connectedCurves.Add(line);
                senses.Add(true);
                // The loop's i++ then resumes at the first curve that was not merged.
                i = j - 1;
            }
        }

        /// <summary>
        /// The first matching case wins: start meets the chain end (append forward), end meets the
        /// chain start (prepend forward), start meets the chain start (prepend reversed), end meets
        /// the chain end (append reversed). The curve itself is not reversed; only its sense
        /// records direction. Example: a chain P→Q and curve R→P take the second case, and the
        /// chain start becomes R.
        /// </summary>
        private static bool TryAddCurveToSweepPath(IwCurve curve, double tolerance, List<IwCurve> connectedCurves,
            List<bool> senses, ref IwVector3d start, ref IwVector3d end)
        {
            if (VectorCompare.Equal(curve.StartPoint, end, tolerance))
            {
                connectedCurves.Add(curve);
                senses.Add(true);

                end = curve.EndPoint;
            }
            else if (VectorCompare.Equal(curve.EndPoint, start, tolerance))
            {
                connectedCurves.Insert(0, curve);
                senses.Insert(0, true);

                start = curve.StartPoint;
            }
            else if (VectorCompare.Equal(curve.StartPoint, start, tolerance))
            {
                connectedCurves.Insert(0, curve);
                senses.Insert(0, false);

                start = curve.EndPoint;
            }
            else if (VectorCompare.Equal(curve.EndPoint, end, tolerance))
            {
                connectedCurves.Add(curve);
                senses.Add(false);

                end = curve.StartPoint;
            }
            else
            {
                return false;
            }

            return true;
        }

        private static Face CreateProfileFaceFromFace(Face face)
        {
            //CreateProfile
            var plane = (IwPlane)face.GetSurface(true);
            // The cast above requires a planar surface, or it throws InvalidCastException.
            var profileFace = ObjectsToBrepConvert.ConvertToBrep(face);

            //Move the face into the local coordinate system of its plane.
            var position = plane.Position;
            // The plane's frame at unit scale; its inverse re-expresses the face relative to the
            // plane's origin and X and Y axes.
            var profilePosition = new TransformSRT(position.Origin, position.XAxis, position.YAxis, 1d);
            profileFace.Transform(profilePosition.Invert());

            return profileFace.GetFace(0);
        }

        // Create the curves from the coedges
        private static List<IwCurve> ConvertCoedgesToCurves(IEnumerable<CoEdge> coedges)
        {
            // Edges without a curve are skipped, and oppositely oriented coedges have their curve
            // reversed so the list follows the loop's direction.
            var curves = new List<IwCurve>(coedges.Count());

            foreach (var coedge in coedges)
            {
                var curve = coedge.Edge.GetEdgeCurve();

                if (curve == null) 
                    continue;

                if (coedge.Orientation == IwOrientationType.OppositeOrientation)
                    curve.ReverseParameterization();

                curves.Add(curve);
            }

            return curves;
        }
    }
}
