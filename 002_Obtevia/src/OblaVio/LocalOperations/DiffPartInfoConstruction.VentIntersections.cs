using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.LocalOperations
{
    public static partial class DiffPartInfoConstruction
    {
        /// <summary>
        /// Records, for every vent, where it meets the parts of its two faces as known
        /// intersections. A vent is swept from its edge along a face normal, so it meets each
        /// face's part along one of its two boundary curves running with the edge: the one lying
        /// at the distance the face moves for the vent from the face's original surface (0 for a
        /// face that is not moved). When neither lies there all along (a vent recognised as an
        /// analytic surface, e.g. a plane, has other boundaries), nothing is recorded and the
        /// intersection graph intersects the surfaces itself.
        /// </summary>
        private static void AddVentIntersections(IwBrep brep, IDiffPartBuilder builder,
            Dictionary<IwEdge, (DiffPartInfo ventPartInfo, IwFace face1, IwFace face2)> ventPartInfos,
            SurfaceRelationsCache cache)
        {
            foreach (var (edge, (ventPart, face1, face2)) in ventPartInfos)
            {
                var vent = ventPart.Surface;
                if (vent is null)
                    continue;
                var alongEdge = BoundaryCurvesAlongEdge(vent, edge, brep.Tolerance);
                if (alongEdge.Count < 2)
                    continue;

                foreach (var (face, other) in new[] { (face1, face2), (face2, face1) })
                {
                    if (face is null)
                        continue;
                    var (faceType, _) = builder.GetFaceTypeInfo(face);
                    double expected = faceType == FaceType.Moved ? Math.Abs(builder.GetEdgeMoveDistanceForVent(edge, face, other)) : 0.0;

                    IwCurve chosen = null;
                    double bestMismatch = double.MaxValue;
                    foreach (var curve in alongEdge)
                    {
                        double mismatch = 0.0;
                        foreach (var t in new[] { 0.0, 0.5, 1.0 })
                        {
                            var point = curve.EvaluatePoint(curve.NaturalInterval.Evaluate(t));
                            mismatch = face.Surface.DropPoint(point, out IwVector2d _, out double distance)
                                ? Math.Max(mismatch, Math.Abs(distance - expected)) : double.MaxValue;
                        }
                        if (mismatch < bestMismatch)
                        {
                            bestMismatch = mismatch;
                            chosen = curve;
                        }
                    }
                    if (chosen is not null && bestMismatch <= brep.Tolerance + 0.01 * expected)
                        cache.AddKnownIntersection(ventPart.FaceId, face.LocalOpIdFromAttribute(), chosen);
                }
            }
        }

        // The two boundary iso-curves of the surface that run most nearly along the edge.
        private static List<IwCurve> BoundaryCurvesAlongEdge(IwSurface surface, IwEdge edge, double tol)
        {
            edge.Curve.Evaluate1st(edge.Interval.Evaluate(0.5), true, out IwVector3d _, out IwVector3d edgeTangent);
            var domain = surface.NaturalUVDomain;
            var candidates = new List<(IwCurve Curve, double Alignment)>();
            foreach (var (direction, value) in new[]
                     {
                         (IwSrfParamType.UDirection, domain.Min.x), (IwSrfParamType.UDirection, domain.Max.x),
                         (IwSrfParamType.VDirection, domain.Min.y), (IwSrfParamType.VDirection, domain.Max.y),
                     })
            {
                surface.CreateIsoParametricCurve(direction, value, tol, out IwCurve iso);
                if (iso is null)
                    continue;
                var start = iso.StartPoint;
                var end = iso.EndPoint;
                var chord = end - start;
                if (chord.Length() < 1e-12 || edgeTangent.Length() < 1e-12)
                    continue;
                double alignment = Math.Abs(chord.Dot(edgeTangent)) / (chord.Length() * edgeTangent.Length());
                candidates.Add((iso, alignment));
            }
            candidates.Sort((a, b) => b.Alignment.CompareTo(a.Alignment));
            var result = new List<IwCurve>();
            for (int i = 0; i < candidates.Count && i < 2; i++)
                result.Add(candidates[i].Curve);
            return result;
        }
    }
}
