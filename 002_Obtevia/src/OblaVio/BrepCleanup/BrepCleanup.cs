using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepCompare;
using OblaVio.BrepVariants;
using OblaVio.Enumerators;
using OblaVio.MathUtilities;
using OblaVio.Utils;

namespace OblaVio.BrepCleanup
{

    public static class CleanUpExtensions
    {
        public static void CleanUpAfterImport(this IwBrep brep, double? enforcedTol = null, bool doInfiniteRegionFinding = false)
        {
            brep.ShrinkGeometry();
            if (enforcedTol.HasValue)
            {
                brep.SetTolerance(enforcedTol.Value);
            }
            else
            {
                brep.UpdateTolerance(false);
            }
            brep.PostTranslationCleanup(true, out var _, doInfiniteRegionFinding);
        }

        public static void CleanUpAfterImport(this IwPolyBrep polyBrep)
        {
            if (polyBrep.EnumerateEdges()
                        .Any(e =>
                        {
                            if (!e.IsLamina())
                            {
                                var v = e.CWVector;
                                var r = e.Radial.CWVector;
                                return v.Dot(r).Positive();
                            }
                            return true;
                        }))
            {
                // DO NOT EDIT if even one edge connects faces with the same CW and CCW vectors
                return;
            }
            polyBrep.RemoveVerticesBetweenColinearEdges();
        }

        public static void CleanUpAfterImport(this Brep brep)
        {
            if (brep.Get() is IwBrep iwBrep)
            {
                iwBrep.CleanUpAfterImport();
            }
            else if (brep.Get() is IwPolyBrep polyBrep)
            {
                polyBrep.CleanUpAfterImport();
            }
        }

        public static void UpdateTolerance(this IwBrep brep, bool doSubEntities = true)
        {
            var origTol = brep.Tolerance;
            brep.SetTolerance();
            var adjustedTol = brep.GetAdjustedToleranceForSmallFeatures();
            if (adjustedTol.HasValue)
            {
                brep.SetTolerance(adjustedTol.Value);
            }
            if (doSubEntities)
            {
                brep.ValidateAndUpdateTolerances(false, true, null, out var diagnostic, out var maxRelGap, out var maxRefGap);
            }
        }

        public static void UpdateTolerance(this IwPolyBrep polyBrep, bool advanced = false)
        {
            var diag = polyBrep.CalculateBoundingBox()?.DiagonalVector.Length() ?? 1;
            polyBrep.SetTolerance(diag * 1e-5, false);
            var adjustedTol = polyBrep.GetAdjustedToleranceForSmallFeatures(advanced);
            if (adjustedTol.HasValue)
            {
                polyBrep.SetTolerance(adjustedTol.Value);
            }
        }

        public static void RemoveFinFaces(this IwPolyBrep polyBrep)
        {
            foreach (var f in polyBrep.EnumerateFaces().Where(f => f.IsFinFace()).ToList())
            {
                polyBrep.DeletePolyFace(f, false);
            }
        }

        public static void ConvertToAnalytics(this Brep brep, double tolerance)
        {
            if (brep.Get() is IwBrep iwBrep)
            {
                using (new IwBrepEditScoper(iwBrep))
                {
                    iwBrep.ConvertCurvesToAnalytics(tolerance);
                    iwBrep.ConvertSurfacesToAnalytics(tolerance);
                    IwTrimmingTools.RedropUVTrimCurves(iwBrep);
                }
            }
        }


        private static double? GetAdjustedToleranceForSmallFeatures(this IwBrep brep)
        {
            var origTol = brep.Tolerance;
            var adjustedTol = origTol;
            foreach (var f in brep.EnumerateFaces())
            {
                f.AdjustTolerance(ref adjustedTol);
            }
            return adjustedTol.Equal(origTol) ? null : adjustedTol;
        }

        private static double? GetAdjustedToleranceForSmallFeatures(this IwPolyBrep polyBrep, bool advanced = false)
        {
            var origTol = polyBrep.Tolerance;
            var adjustedTol = origTol;
            foreach (var f in polyBrep.GetPolyFaces())
            {
                if (advanced)
                {
                    f.AdjustToleranceAdvanced(ref adjustedTol);
                }
                else
                {
                    f.AdjustTolerance(ref adjustedTol);
                }
            }
            return adjustedTol.Equal(origTol) ? null : adjustedTol;
        }

        private static void AdjustTolerance(this IwFace face, ref double tol)
        {
            var pts = face.EnumerateVertices().Select(v => v.Point).ToList();
            var minDist = pts.MinDistBetweenPoints();
            tol = Math.Min(tol, minDist / 4);
        }

        private static void AdjustTolerance(this IwPolyFace polyFace, ref double tol)
        {
            var pts = new List<IwVector3d>();
            polyFace.GetPoints(pts);
            var minDist = pts.MinDistBetweenPoints();
            tol = Math.Min(tol, minDist / 4);
        }

        private static void AdjustToleranceAdvanced(this IwPolyFace polyFace, ref double tol)
        {
            var cache = polyFace.PolyBrep.GetCache();
            foreach (var v in polyFace.EnumerateVertices())
            {
                var box = new IwExtent3d(v.Point, 4 * tol);
                foreach (IwPolyEdge e in cache.EdgeTree.EnumerateObjectsInBox(box))
                {
                    if (e.StartVertex != v && e.EndVertex != v)
                    {
                        IwGeometryUtilities.SegmentPointDistance(
                            e.StartPoint, e.EndPoint, v.Point, out var squaredDist, out var _);
                        if (squaredDist > 1e-9) tol = Math.Min(tol, squaredDist / 4);
                    }
                }
            }
        }

        private static bool IsFinFace(this IwPolyFace face)
        {
            var cnt = 0;
            foreach (var e in face.EnumerateEdges())
            {
                if (e.IsLamina())
                {
                    cnt++;
                    continue;
                }
                if (e.IsManifold())
                {
                    // completely within polybrep -> not a fin
                    return false;
                }
            }

            return cnt > 0;
        }
    }

    public struct MergeTarget
    {
        private readonly IAttributedVariantHolder _variant;

        public bool Is<T>()
        {
            return _variant.Is<T>();
        }
        
        public T Get<T>() where T : IwTopology
        {
            return ((AttributedVariantHolder<T>)_variant).Item;
        }
        
        public IwTopology Get()
        {
            return (IwTopology)_variant.Get();
        }

        public MergeTarget(IwVertex vertex)
        {
            _variant = new AttributedVariantHolder<IwVertex>(vertex);
        }
        
        public MergeTarget(IwEdge edge)
        {
            _variant = new AttributedVariantHolder<IwEdge>(edge);
        }
        
        public MergeTarget(IwFace face)
        {
            _variant = new AttributedVariantHolder<IwFace>(face);
        }
    }

    public struct FeatureRemovalInfo
    {
        public Dictionary<IwVertex, MergeTarget> VertexMapping;
        public HashSet<IwEdge> SqueezeEdges;
        public Dictionary<IwEdge, IwEdge> GlueEdges;
        public Dictionary<IwEdge, MergeTarget> EdgeMapping;
        public HashSet<IwFace> SqueezeFaces;
        public Dictionary<IwFace, IwFace> FaceMapping;

        public static FeatureRemovalInfo Create()
        {
            return new FeatureRemovalInfo
            {
                VertexMapping = new(),
                SqueezeEdges = new(),
                GlueEdges = new(),
                EdgeMapping = new(),
                SqueezeFaces = new(),
                FaceMapping = new()
            };
        }
    }
}
