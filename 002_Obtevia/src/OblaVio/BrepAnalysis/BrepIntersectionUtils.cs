/*
 * Intersects a line with a labeled body and returns the hit points in world space. The line is
 * first moved into the body's local frame with the inverse of the label's transformation. Each hit
 * found there is mapped back with the forward transformation. Exact bodies use the topology solver
 * for all intersections, while polygonal bodies intersect the line with each face's plane and keep
 * points inside that face's polygon. Other body kinds give an empty list.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Obtevia;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System.Linq;

namespace OblaVio.BrepAnalysis {
    public static class BrepIntersectionUtils
    {
        public static List<IwVector3d> BrepLineIntersect(this LabeledBrep labeledBrep, IwLine line) {
            List<IwVector3d> outputPoints = new List<IwVector3d>();
            var transfLine = (IwLine)line.GetTransformed(labeledBrep.Transformation.Invert());
            switch (labeledBrep.Brep.Get()) {
                case IwBrep brep: {
                        using var results = ObjectPool.CheckoutList<IwSolution>(4, out var sols);
                        IwTopologySolver.BrepCurveSolve(brep, transfLine, transfLine.NaturalInterval, IwSolverOperationType.Intersect, IwSolutionRequestedType.All, brep.Tolerance, double.MaxValue, null, sols);
                        foreach (var sol in sols) {
                            // Solutions that do not evaluate to a point are dropped.
                            var optPoints = sol.EvaluatePoint();
                            if (optPoints.HasValue) {
                                outputPoints.Add(labeledBrep.Transformation.TransformPoint(optPoints.Value));
                            }
                        }
                        break;
                    }
                case IwPolyBrep brep: {
                        foreach (var face in brep.EnumerateFaces()) {
                            // The pooled plane is valid only inside this using block, so all of
                            // this face's points are produced and copied before it is released.
                            using (var pooledPlane = PolyTopologyAnalysis.GetPooledPlaneFromPolyFace(face, false, out var plane)) {

                                var points = plane.IntersectWithLine(transfLine.StartPoint, transfLine.LineVector, face.Tolerance);
                                outputPoints.AddRange(points
                                    .Where(p => {
                                        // Only the inside flag is used; the edge and vertex
                                        // outputs are ignored.
                                        face.PointInPolygon(p, out bool inPolygon, out var edge, out var vertex);
                                        return inPolygon;
                                    })
                                    .Select(point => labeledBrep.Transformation.TransformPoint(point)));
                            }
                        }

                        break;
                    }
            }
            return outputPoints;
        }
    }
}
