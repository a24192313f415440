/*
 * Converts a Revit Solid into an Obtevia IwBrep by describing it as a shell of faces, loops and
 * edge uses, which ExternalToBrepTranslation.Translate then assembles. TranslateIwBrep creates one
 * EdgeInfoCache and passes it down through GetShell, GetFaces, GetLoop and GetEdge, so an edge
 * found in the cache is not translated again. Loop direction comes from comparing the translated
 * surface's orientation with the direction of Revit's own surface, and loops are walked backwards
 * when the two disagree. A face that fails is left out and reported as a TranslationError, while
 * CheckLoopsValidity measures gaps between consecutive edges to widen the tolerance used for inner
 * loops.
 */
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.BrepTranslation;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Edge = Autodesk.Revit.DB.Edge;
using Face = Autodesk.Revit.DB.Face;
using Solid = Autodesk.Revit.DB.Solid;

namespace RevitGeometryTranslation.RevitToObtevia
{
    public static class BrepTranslation
    {
        /// <summary>
        /// Translates a Revit Solid into a Obtevia IwBrep
        /// </summary>
        /// <param name="solid"></param>
        public static (IwBrep brep, TranslationError? error) TranslateIwBrep(this Solid solid)
        {
            // The cache lives only for this call, so EdgeInfo objects are shared between faces of
            // the same solid and never across solids.
            EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference> cache = new EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference>();

            var (shellInfo, error) = GetShell(solid.Faces, cache);
            // A null shell means no face could be translated; the merged error explains why.
            if (shellInfo is null) return (null, error);

            return (ExternalToBrepTranslation.Translate(shellInfo.Value), error);
        }

        private static (ShellInfo? shellInfo, TranslationError? error) GetShell(Autodesk.Revit.DB.FaceArray revitFaces, EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference> cache)
        {
            List<FaceInfo> faceInfos = new List<FaceInfo>();
            TranslationError? error = null;
            foreach (Face revitFace in revitFaces.Cast<Face>())
            {
                var (faceInfo, err) = GetFaces(revitFace, cache);
                // Errors are merged rather than returned early, so one bad face does not stop the
                // rest; its faces are simply missing from the shell.
                error = TranslationError.Merge(error, err);
                if (faceInfo != null) faceInfos.AddRange(faceInfo);
            }

            if (!faceInfos.Any()) return (null, error);

            // The shell is always marked closed, whatever faces were dropped above.
            return (new ShellInfo(faceInfos, isClosed: true), error);
        }

        private static (List<FaceInfo> faceInfos, TranslationError? error) GetFaces(Autodesk.Revit.DB.Face revitFace, EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference> cache)
        {
            TranslationError? error = revitFace.CheckFaceValidity();
            if (error != null) return (null, error);
            var (surface, surfaceOrientation) = SurfaceTranslation.GetIwSurface(revitFace);
            if (surface is null) return (null, new TranslationError(QLogLevel.Error, $"Could not derive a surface for Revit face {revitFace.Id.ToString()}"));

            IwOrientationType revitSurfaceOrientation = revitFace.GetRevitSurfaceOrientation();
            // reverseLoops is true when the translated surface and Revit's surface point opposite
            // ways, so the loops must be walked backwards.
            bool reverseLoops = surfaceOrientation != revitSurfaceOrientation;

            var outerInnerLoops = revitFace.GetOuterLoopsWithInnerLoops(revitSurfaceOrientation == IwOrientationType.OppositeOrientation);
            if (outerInnerLoops is null)
            {
                // If ordering fails with the first flag, the opposite flag is tried and
                // reverseLoops is toggled to match; only when both fail is the face rejected.
                outerInnerLoops = revitFace.GetOuterLoopsWithInnerLoops(revitSurfaceOrientation != IwOrientationType.OppositeOrientation);
                if (outerInnerLoops is null) return (null, new TranslationError(QLogLevel.Error, $"Cannot order loops of Revit face {revitFace.Id.ToString()}"));
                reverseLoops = !reverseLoops;
            }

            List<FaceInfo> faceInfos = new List<FaceInfo>();
            // Loops that fail to translate are filtered out here, and the count check below turns
            // any such loss into an error for the whole face.
            var outerLoops = outerInnerLoops.Select(kv => kv.outerLoop.GetLoop(revitFace, reverseLoops, cache)).Where(l => l.HasValue).Select(l => l.Value).ToList();

            List<EdgeUseInfo> edgeUses = outerLoops.SelectMany(l => l.EdgeUses).ToList();
            // The tolerance scales with the model's size, for example a returned value of 1000
            // gives a tolerance of 0.01.
            double tol = TranslationUtils.GetmaxDistToOriginStartPoint(edgeUses)*1e-5;
            if(!outerLoops.CheckLoopsValidity(tol, out double newTol))
            {
                // When the outer loops have gaps, the largest axis gap found becomes the tolerance
                // passed to the inner loops.
                tol = newTol;
            }

            if (outerLoops.Count != outerInnerLoops.Count) return (null, new TranslationError(QLogLevel.Error, $"Could not translate outer loop for Revit face {revitFace.Id.ToString()}"));
            for (int i = 0; i < outerLoops.Count; i++)
            {
                List<Autodesk.Revit.DB.EdgeArray> innerLoops = outerInnerLoops[i].innerLoops;
                var translInnerLoops = innerLoops.Select(il => il.GetLoop(revitFace, reverseLoops, cache, tol)).Where(l => l.HasValue).Select(l => l.Value).ToList();
                if(!outerLoops.CheckLoopsValidity(tol, out newTol))
                {
                    tol = newTol;
                }

                if (translInnerLoops.Count != innerLoops.Count) return (null, new TranslationError(QLogLevel.Error, $"Could not translate inner loop for Revit face {revitFace.Id.ToString()}"));
                // The face is marked OppositeOrientation exactly when its loops were reversed.
                faceInfos.Add(new FaceInfo(reverseLoops? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation, surface, outerLoops[i], translInnerLoops));
            }

            return (faceInfos, null);
        }

        private static IwOrientationType GetRevitSurfaceOrientation(this Autodesk.Revit.DB.Face revitFace)
        {
            var centerUVPoint = revitFace.GetUVPointOnFace();
            var normal = revitFace.ComputeNormal(centerUVPoint);
            var deriv = revitFace.ComputeDerivatives(centerUVPoint);
            double dot = normal.DotProduct(deriv.BasisZ);

            // A dot product that is not positive beyond 1e-10 means ComputeNormal and the BasisZ
            // of ComputeDerivatives disagree, so the Revit face runs opposite to its surface.
            if (!DoubleCompare.Positive(dot, 1e-10)) return IwOrientationType.OppositeOrientation;
            return IwOrientationType.SameOrientation;
        }

        private static LoopInfo? GetLoop(this Autodesk.Revit.DB.EdgeArray revitLoop, Autodesk.Revit.DB.Face revitFace, bool reverseLoop, EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference> cache, double tol = 1e-10)
        {
            int count = revitLoop.Size;
            List<EdgeUseInfo> edgeUseInfos = new List<EdgeUseInfo>();
            int start, end, increment;
            if (!reverseLoop)
            {
                start = 0;
                increment = 1;
                end = count;
            }
            else
            {
                // Walking backwards, a loop of 3 edges visits indices 2, 1, 0 and stops when i
                // reaches -1.
                start = count - 1;
                increment = -1;
                end = -1;
            }
            for (int i = start; i != end; i += increment)
            {
                var edgeUse = revitLoop[i].GetEdge(revitFace, reverseLoop, cache, tol);
                // One untranslatable edge invalidates the whole loop.
                if (!edgeUse.HasValue) return null;
                edgeUseInfos.Add(edgeUse.Value);
            }

            return new LoopInfo(edgeUseInfos, isPolygon: false);
        }

        private static EdgeUseInfo? GetEdge(this Autodesk.Revit.DB.Edge revitEdge, Autodesk.Revit.DB.Face revitFace, bool reversedLoop, EdgeInfoCache<Autodesk.Revit.DB.Edge, Autodesk.Revit.DB.Reference> cache, double tol = 1e-10)
        {
            var edgeInfo = cache.GetEdgeInfo(revitEdge);
            if (edgeInfo is null)
            {
                var revitCurve = revitEdge.AsCurve();
                var curve = CurveTranslation.Translate(revitCurve);
                if (curve is null) return null;
                // Rejects a translation whose approximate length is more than twice Revit's, for
                // example 2.5 against 1.0.
                if (curve.ApproximateLength(5)/revitCurve.Length > 2.0) return null;
                var interval = curve.NaturalInterval;
                // Cached edges are always stored in their natural direction; the direction of each
                // use is set per face below.
                edgeInfo = new EdgeInfo(IwOrientationType.SameOrientation, curve, curve.StartPoint, curve.EndPoint, interval.Min, interval.Max);
                cache.AddEdgeInfo(revitEdge, edgeInfo);
            }

            // A use runs SameOrientation when the edge is neither flipped nor in a reversed loop,
            // or is both; otherwise it runs OppositeOrientation.
            IwOrientationType orientation = revitEdge.IsFlippedOnFace(revitFace) == reversedLoop ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
            return new EdgeUseInfo(orientation, edgeInfo);
        }

        public static bool CheckLoopsValidity(this List<LoopInfo> loops, double tol, out double tolNew)
        {
            tolNew = tol;
            bool completeSuccess = true;
            foreach (LoopInfo loop in loops)
            {
                // Starting from the last edge's end closes the loop, so the gap between the last
                // and first edges is also checked. Every loop needs at least one edge use, since
                // Last() throws on an empty list.
                var lastEdge = loop.EdgeUses.Last();
                IwVector3d? lastEndPoint = lastEdge.OrientationInLoop == IwOrientationType.SameOrientation ? lastEdge.Edge.EndPoint : lastEdge.Edge.StartPoint;
                foreach (var edgeUse in loop.EdgeUses)
                {
                    var endPoint = edgeUse.OrientationInLoop == IwOrientationType.SameOrientation ? edgeUse.Edge.EndPoint.Value : edgeUse.Edge.StartPoint;
                    var startPoint = edgeUse.OrientationInLoop == IwOrientationType.SameOrientation ? edgeUse.Edge.StartPoint : edgeUse.Edge.EndPoint.Value;

                    if (!VectorCompare.Equal(lastEndPoint.Value, startPoint, tol))
                    {
                        IwVector3d previous = lastEndPoint.Value;
                        // tolNew is the largest per-axis gap, for example an end at (0,0,0) and a
                        // start at (0.001,-0.003,0) give 0.003. A later gap overwrites an earlier
                        // one, even if the later gap is smaller.
                        tolNew = Math.Max(Math.Max(Math.Abs(startPoint.x - previous.x), Math.Abs(startPoint.y - previous.y)), Math.Abs(startPoint.z - previous.z));
                        completeSuccess = false;
                    }
                    lastEndPoint = endPoint;
                }
            }

            return completeSuccess;
        }
    }
}
