using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using OblaVio.MiscUtilities;
using OblaVio;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using OblaVio.BrepTranslation;
using Obtevia;
using RevitGeometryTranslation.RevitToObtevia;

namespace RevitGeometryTranslation.RevitToObtevia
{
    public static class RevitFaceExtensions
    {
        /// <summary>
        /// Gets a UV point on the specified face.
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static UV GetUVPointOnFace(this Autodesk.Revit.DB.Face face)
        {
            // Returns the UV at parameter 0.5 of the first non-null edge; null when the face has
            // no edges at all.
            foreach (EdgeArray loop in face.EdgeLoops.Cast<EdgeArray>())
            {
                if (loop != null)
                {
                    foreach (Autodesk.Revit.DB.Edge edge in loop.Cast<Autodesk.Revit.DB.Edge>())
                    {
                        if (edge != null)
                        {
                            return edge.EvaluateOnFace(0.5, face); // return the 'center' of that edge
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if the specified loop on the given face is ccw.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static bool LoopIsCCWOnSurface(this Autodesk.Revit.DB.Face face, EdgeArray loop)
        {
            // The loop is sampled in parameter space, so the normal of the plane through
            // the sampled polygon gives us the orientation of the loop.
            var axis2Placement = new List<IwVector3d>(face.SampleLoopOnFaceSimple(loop, 4).Select(v2 => new IwVector3d(v2))).PlaneFromPointLoop(1e-20);
            // A null plane means the samples are collinear or too few, as on a degenerate loop,
            // and the winding cannot be found.
            if (!axis2Placement.HasValue)
                throw new ArgumentException("Cannot determine loop orientation of Revit face " + face.Id);

            // Samples are built from (u, v, 0), so the plane normal is along ±z and its sign gives
            // the winding: positive z means counter-clockwise in parameter space.
            return axis2Placement.Value.ZAxis.z.Positive();
        }

        /// <summary>
        /// Finds all inner loops for each outer loop
        /// </summary>
        /// <param name="face"></param>
        /// <param name="reverseLoops"></param>
        /// <returns></returns>
        public static List<(EdgeArray outerLoop, List<EdgeArray> innerLoops)> GetOuterLoopsWithInnerLoops(this Autodesk.Revit.DB.Face face, bool reverseLoops)
        {
            // Tolerance is one thousandth of the bounding box diagonal in UV, e.g. a diagonal of
            // 10 gives 0.01, so it scales with the face's parameter range.
            double tol = face.GetBoundingBox().Max.DistanceTo(face.GetBoundingBox().Min) / 1000;

            var outerLoops = new List<EdgeArray>();
            var innerLoops = new List<EdgeArray>();

            foreach (EdgeArray loop in face.EdgeLoops.Cast<EdgeArray>())
            {
                // A loop whose winding matches reverseLoops is taken as a hole; the rest are outer
                // boundaries.
                if (face.LoopIsCCWOnSurface(loop) == reverseLoops)
                    innerLoops.Add(loop);
                else
                    outerLoops.Add(loop);
            }

            // it can happen that innerloops are defined incorrectly (not ccw toward surface normal)
            if (!innerLoops.Any())
            {
                if (!outerLoops.Any())
                {
                    // no outer or inner loops
                    return null;
                }
                else
                {
                    // outer loops only
                    return outerLoops.Select(ol => (ol, new List<EdgeArray>())).ToList();
                }
            }

            // only one candidate
            else if (outerLoops.Count == 1)
                                    return new List<(EdgeArray, List<EdgeArray>)>()
                        {
                        (outerLoops[0], innerLoops)
                        };

            // find all the inner loops belonging to each outer loop
            var paramToPoint = new Dictionary<EdgeArray, IwVector2d[]>();
            // Each outer loop starts with an empty hole list; holes are appended as they are
            // placed.
            var loopGroups = outerLoops.Select(ol => (ol, new List<EdgeArray>())).ToList();

            foreach (var il in innerLoops)
            {
                // take the beginning parameter on the first edge of this iloop 
                IwVector2d pointOnILoop = il.Cast<Autodesk.Revit.DB.Edge>().First().EvaluateOnFace(0, face).ToIwVector2d();

                bool placed = false;
                foreach (var (outerLoop, ilist) in loopGroups)
                {
                    IwVector2d[] sample;
                    // Adaptive samples for an outer loop are cached, so each outer loop is sampled
                    // at most once however many holes are tested.
                    if (!paramToPoint.TryGetValue(outerLoop, out sample))
                    {
                        sample = face.SampleLoopOnFaceAdaptive(outerLoop, tol);
                        paramToPoint[outerLoop] = sample;
                    }

                    PointPolygonRelation rel;
                    int? start = null;
                    int? end = null;
                    rel = Misc.CheckPointInPolygon(pointOnILoop, sample, tol, out start, out end);

                    // A point on the boundary counts as inside, so a hole touching its outer loop
                    // is still assigned; the first outer loop that does not exclude it wins.
                    if (rel != PointPolygonRelation.Outside)
                    {
                        ilist.Add(il);
                        placed = true;
                        break;
                    }
                }

                // A hole outside every outer loop makes the grouping unusable, so the whole result
                // is null rather than partial.
                if (!placed)
                    return null;
            }

            return loopGroups;
        }

        /// <summary>
        /// Samples the edges of all edge loops of the specified face.
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static IwVector3d[] SampleFaceEdges(this Autodesk.Revit.DB.Face face)
        {
            // Loops are sampled in UV and then lifted to 3D, giving one flat array across all
            // loops with no separator between them.
            return face.EdgeLoops.Cast<EdgeArray>().SelectMany(l => face.SampleLoopOnFaceSimple(l, 4).Select(s => face.Evaluate(new UV(s.x, s.y)).ToIwVector3d())).ToArray();
        }
        
        /// <summary>
        /// Checks the specified face for validity.
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static TranslationError? CheckFaceValidity(this Autodesk.Revit.DB.Face face)
        {
            // Flags a face with one loop of exactly two edges when both edges are lines or the
            // face has zero area; two lines can only enclose a region of no area.
            if (face.EdgeLoops.Size == 1 &&
                face.EdgeLoops[0].Size == 2 &&
                (!face.EdgeLoops[0].Cast<Autodesk.Revit.DB.Edge>().Any(e => !(e.AsCurve() is Autodesk.Revit.DB.Line)) ||
                face.Area == 0))
                return new TranslationError(QLogLevel.Error, $"Degenerate (2 lines) definition for face {face.Id}");
            return null;
        }

        /// <summary>
        /// Draws the edges of the triangles of the specified mesh through Gfx.
        /// </summary>
        /// <param name="mesh"></param>
        public static void Draw(this Autodesk.Revit.DB.Mesh mesh)
        {
            // Each triangle's three edges are drawn, so an edge shared by two triangles is drawn
            // twice.
            for (int i = 0; i < mesh.NumTriangles; i++)
            {
                MeshTriangle tri = mesh.get_Triangle(i);

                var a = tri.get_Vertex(0).ToIwVector3d();
                var b = tri.get_Vertex(1).ToIwVector3d();
                var c = tri.get_Vertex(2).ToIwVector3d();

                Gfx.DrawLine(a, b);
                Gfx.DrawLine(b, c);
                Gfx.DrawLine(c, a);
            }
        }

        private static IwVector2d[] SampleEdgeOnFaceSimple(this Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.Edge edge, int nSamplesWhenCurved)
        {
            // simple approach is a just linear sampling.
            int nSamples = edge.AsCurve() is Autodesk.Revit.DB.Line ? 1 : nSamplesWhenCurved;
            double step = 1.0 / nSamples;

            var paramCollection = new List<double>();
            int istart, iend, istep;

            if (!edge.IsFlippedOnFace(face))
            {
                // normal edge traversal along edge
                istart = 0;
                iend = nSamples; 
                istep = 1;
            }
            else
            {
                // inverted edge traversal along edge
                istart = nSamples;
                iend = 0;
                istep = -1;
            }
            // The loop stops before iend, so the forward pass yields parameters 0..(n-1)/n and the
            // flipped pass n/n..1/n; each edge omits one end because the next edge in the loop
            // supplies it. For a curved edge with 4 samples: 0, 0.25, 0.5, 0.75 forward, or 1,
            // 0.75, 0.5, 0.25 flipped.
            for (int i = istart; i != iend; i += istep)
                paramCollection.Add(i * step);


            // convert
            return paramCollection.Select(p => edge.EvaluateOnFace(p, face)).Select(uv => uv.ToIwVector2d()).ToArray();

        }

        private static IwVector2d[] SampleEdgeOnFaceAdaptive(this Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.Edge edge, double tol)
        {
            var start = edge.EvaluateOnFace(0, face).ToIwVector2d();
            var end = edge.EvaluateOnFace(1, face).ToIwVector2d();

            var paramToPoint = new SortedDictionary<double, IwVector2d>();
            // Only the face-order start is seeded (parameter 0, or 1 when flipped), so the edge's
            // face-order end point is left out and comes from the next edge in the loop; the
            // flipped branch reverses the list so the traversal still runs in face order.
            bool flipped = edge.IsFlippedOnFace(face);
            paramToPoint[flipped ? 1 : 0] = flipped ? end : start;
            var initialRange = new MyRange2D(0, 1, start, end);
            
            Func<MyRange2D, (MyRange2D child1, MyRange2D child2)?> split = (range) =>
            {
                double mid = 0.5 * (range.MinParam + range.MaxParam);
                var pmid = edge.EvaluateOnFace(mid, face).ToIwVector2d();

                var thisParam = 0.5 * (range.MinPoint + range.MaxPoint);
                // A range is accepted when the true midpoint lies within tol of the chord midpoint
                // in UV space; otherwise its midpoint is kept and both halves are examined again.
                if (pmid.DistanceBetween(thisParam) <= tol)
                {
                    // adequate.
                    return null;
                }

                // store mid point
                paramToPoint[mid] = pmid;

                // split - always.
                var child1 = new MyRange2D(range.MinParam, mid, range.MinPoint, pmid);
                var child2 = new MyRange2D(mid, range.MaxParam, pmid, range.MaxPoint);
                return (child1, child2);
            };
            Action<MyRange2D> analzyzed = range =>
            {
                // "base" analysis
            };

            // The limit of 10000 caps the number of splits, so a curve that never comes within tol
            // still ends the sampling.
            SearchUtilities.AnalyzeByBinarySplit(new List<MyRange2D> { initialRange }, split, analzyzed, 10000);
            if (!edge.IsFlippedOnFace(face))
            {
                // normal edge traversal for this face
                return paramToPoint.Values.ToArray();
            }
            else
            {    
                // inverted edge traversal for this face
                return paramToPoint.Values.Reverse().ToArray();
            }
        }

        private static IwVector2d[] SampleLoopOnFaceSimple(this Autodesk.Revit.DB.Face face, EdgeArray loop, int nSamplesPerCurvedEdge)
        {
            return loop.Cast<Autodesk.Revit.DB.Edge>().SelectMany(e => face.SampleEdgeOnFaceSimple(e, nSamplesPerCurvedEdge)).ToArray();
        }

        private static IwVector2d[] SampleLoopOnFaceAdaptive(this Autodesk.Revit.DB.Face face, EdgeArray loop, double tol)
        {
            return loop.Cast<Autodesk.Revit.DB.Edge>().SelectMany(e => face.SampleEdgeOnFaceAdaptive(e, tol)).ToArray();
        }

        /// <summary>
        /// A parameter interval with its evaluated end points in UV, so a split reuses the known
        /// ends and evaluates only the midpoint.
        /// </summary>
        private class MyRange2D
        {
            public readonly double MinParam;
            public readonly double MaxParam;
            public readonly IwVector2d MinPoint;
            public readonly IwVector2d MaxPoint;

            public MyRange2D(double minParam, double maxParam, IwVector2d minPoint, IwVector2d maxPoint)
            {
                this.MinParam = minParam;
                this.MaxParam = maxParam;
                this.MinPoint = minPoint;
                this.MaxPoint = maxPoint;
            }
        }

        private class MyRange3D
        {
            public readonly double MinParam;
            public readonly double MaxParam;
            public readonly IwVector3d MinPoint;
            public readonly IwVector3d MaxPoint;

            public MyRange3D(double minParam, double maxParam, IwVector3d minPoint, IwVector3d maxPoint)
            {
                this.MinParam = minParam;
                this.MaxParam = maxParam;
                this.MinPoint = minPoint;
                this.MaxPoint = maxPoint;
            }
        }

        /// <summary>
        /// Sweeps an iso-curve across the face's UV bounding box, bisecting until each chord
        /// midpoint lies within tol of the surface point in 3D.
        /// </summary>
        private static IwVector3d[] SampleIsoCurve(this Autodesk.Revit.DB.Face face, IwSrfParamType direction, double isoParam, double tol)
        {
            var bb = face.GetBoundingBox();
            UV start = null;
            UV end = null;

            var minParam = 0.0;
            var maxParam = 0.0;

            // depending on isoparam type, set uv parameters
            switch (direction)
            {
                case IwSrfParamType.UDirection:
                    minParam = bb.Min.U;
                    maxParam = bb.Max.U;
                    start = new UV(minParam, isoParam);
                    end = new UV(maxParam, isoParam);
                    break;
                case IwSrfParamType.VDirection:
                    minParam = bb.Min.V;
                    maxParam = bb.Max.V;
                    start = new UV(isoParam, minParam);
                    end = new UV(isoParam, maxParam);
                    break;
            }

            var startPoint = face.Evaluate(start).ToIwVector3d();
            var endPoint = face.Evaluate(end).ToIwVector3d();

            // sample the curve. recursive bisection.
            var paramToPoint = new SortedDictionary<double, IwVector3d>();
            // Both ends are seeded here because the sorted dictionary orders all samples by
            // parameter for the final array.
            paramToPoint[minParam] = startPoint;
            paramToPoint[maxParam] = endPoint;

            var initialRange = new MyRange3D(minParam, maxParam, startPoint, endPoint);
            
            Func<MyRange3D, (MyRange3D child1, MyRange3D child2)?> split = (range) =>
            {
                // midpoint
                double midParam = 0.5 * (range.MinParam + range.MaxParam);
                // The midpoint is evaluated in the same (u, v) layout as the start and end set above.
                var midUV = direction == IwSrfParamType.VDirection ? new UV(isoParam, midParam) : new UV(midParam, isoParam);
                var midPoint = face.Evaluate(midUV).ToIwVector3d();

                var thisParam = 0.5 * (range.MinPoint + range.MaxPoint);
                if (midPoint.DistanceBetween(thisParam) <= tol)// is this sufficient ?
                {
                    return null;
                }

                paramToPoint[midParam] = midPoint;

                // split - always.
                var child1 = new MyRange3D(range.MinParam, midParam, range.MinPoint, midPoint);
                var child2 = new MyRange3D(midParam, range.MaxParam, midPoint, range.MaxPoint);
                return (child1, child2);

            };
            Action<MyRange3D> analzyzed = range =>
            {
                // "base" analysis
            };

            SearchUtilities.AnalyzeByBinarySplit(new List<MyRange3D> { initialRange }, split, analzyzed, 10000);

            // return it all
            return paramToPoint.Values.ToArray();
        }

            /// <summary>
            /// Returns the minimum distance between the parameterspace corners of the face in 3D.
            /// </summary>
            /// <param name="face"></param>
            /// <returns></returns>
            private static double MinDistBetweenUVCorners3D(this Autodesk.Revit.DB.Face face)
        {
            var bb = face.GetBoundingBox();

            var points = new[]{
                face.Evaluate(bb.Min),
                face.Evaluate(bb.Max),
                face.Evaluate(new UV(bb.Min.U, bb.Max.V)),
                face.Evaluate(new UV(bb.Max.U, bb.Min.V))
            };

            double minDist = double.MaxValue;
            for (int ipoint = 0; ipoint < 4; ipoint++)
            {
                for (int jpoint = ipoint + 1; jpoint < 4; jpoint++)
                {
                    var dist = points[ipoint].DistanceTo(points[jpoint]);
                    if (dist.Less(minDist))
                    {
                        minDist = dist;
                    }
                }
            }

            return minDist;
        }
    }


}
