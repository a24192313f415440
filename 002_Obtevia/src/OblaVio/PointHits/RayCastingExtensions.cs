/*
 * Casts a ray of given radius against solids or face sets, either to find the nearest hit or to
 * count surface crossings. The Brep wrapper dispatches to exact IwBrep ray firing or to per-face
 * poly tests. For poly geometry every face is tested and the hit with the smallest Item2 value is
 * kept. The interruptible variants wrap an iterator in ContinuationCompute that first yields
 * whether anything was hit and, only then, the hit point. CountRayPenetrations sorts face hits
 * along the ray and merges coincident ones before counting.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using static OblaVio.BrepAnalysis.PointClassification;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using System.Collections.Generic;

namespace OblaVio.PointHits
{
    public static partial class RayCastingExtensions
    {
        /// <summary>
        /// Returns null when nothing is hit or the wrapped object is neither an IwBrep nor an
        /// IwPolyBrep.
        /// </summary>
        public static PointHit? IsHitByRay(this Brep brepVar, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay = false)
        {
            PointHit? result = null;

            IwAObject abstSolid = brepVar.Get();

            if (abstSolid is IwBrep breppen)
            {
                result = PointHit.ToPointHit(IsHitByRay(breppen, rayStart, rayDir, rayRadius, onlyIfVisibleToRay));
            }
            else if (abstSolid is IwPolyBrep poly)
            {
                result = PointHit.ToPointHit(IsHitByRay(poly, rayStart, rayDir, rayRadius, onlyIfVisibleToRay));
            }

            return result;
        }

        public static ContinuationCompute<bool, IwVector3d> IsHitByRayInterruptable(this Brep brepVar, IwVector3d rayStart, IwVector3d rayDir, double rayRadius)
        {
            IwAObject abstSolid = brepVar.Get();
            if (abstSolid is IwBrep breppen)
            {
                return breppen.IsHitByRayInterruptable(rayStart, rayDir, rayRadius);
            }
            else if (abstSolid is IwPolyBrep poly)
            {
                // The wrapper takes no visibility flag and passes false for poly geometry.
                return poly.IsHitByRayInterruptable(rayStart, rayDir, rayRadius, false);
            }

            // Other object types get null instead of a computation object.
            return null;
        }

        public static IwPolyPointHit? IsHitByRay(this IwPolyBrep poly, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay = false)
        {
            
            return IsHitByRay(poly.EnumerateFaces(), rayStart, rayDir, rayRadius, onlyIfVisibleToRay);
        }

        public static ContinuationCompute<bool, IwVector3d> IsHitByRayInterruptable(this IwBrep brep, IwVector3d rayStart, IwVector3d rayDir, double rayRadius)
        {
            return new ContinuationCompute<bool, IwVector3d>(Compute);

            System.Collections.IEnumerator Compute()
            {
                IwPointClass refPointClass = new IwPointClass();
                // The region output is discarded. A null hit from the classifier is treated as a
                // miss.
                brep.RayFire(rayStart, rayDir, rayRadius, out IwRegion _, ref refPointClass);
                IwPointHit? result = refPointClass.GetPointAndHit();

                if (result == null)
                {
                    yield return false;
                }
                else
                {
                    yield return true;
                    yield return result.Value.HitPoint;
                }
            }
        }

        public static ContinuationCompute<bool, IwVector3d> IsHitByRayInterruptable(this IwPolyBrep poly, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay)
        {
            return new ContinuationCompute<bool, IwVector3d>(Compute);

            System.Collections.IEnumerator Compute()
            {
                bool atLeastOneVisibleSurface = false;
                List<IwPolyFace> polyFaces = poly.GetPolyFaces();
                double minDist = double.MaxValue;
                IwPolyPointHit? result = null;

                foreach (var polyFace in polyFaces)
                {
                    var faceHit = polyFace.IsHitByRay(rayStart, rayDir, rayRadius, onlyIfVisibleToRay);

                    if (faceHit is not null)
                    {
                        if (!atLeastOneVisibleSurface)
                        {
                            // True is yielded as soon as the first face is hit, before the
                            // remaining faces are tested. The nearest point is known only after
                            // the loop.
                            yield return true;
                            atLeastOneVisibleSurface = true;
                        }

                        // With DoubleCompare.Less, a later face whose value lies within tolerance
                        // of the current minimum does not replace it, so the earlier face wins
                        // ties.
                        if (DoubleCompare.Less(faceHit.Value.Item2, minDist))
                        {
                            minDist = faceHit.Value.Item2;
                            result = faceHit.Value.Item1;
                        }
                    }
                }

                if (!atLeastOneVisibleSurface)
                {
                    yield return false;
                }
                else
                {
                    yield return result.Value.HitPoint;
                }
            }
        }

        public static IwPolyPointHit? IsHitByRay(this IEnumerable<IwPolyFace> polyFaceSet, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay)
        {
            // Starting at double.MaxValue lets the first hit set the minimum. The result stays
            // null when no face is hit.
            double minDist = double.MaxValue;
            IwPolyPointHit? result = null;

            foreach (var polyFace in polyFaceSet)
            {
                var faceHit = polyFace.IsHitByRay(rayStart, rayDir, rayRadius, onlyIfVisibleToRay);

                if (faceHit is not null)
                {
                    if (DoubleCompare.Less(faceHit.Value.Item2, minDist))
                    {
                        minDist = faceHit.Value.Item2;
                        result = faceHit.Value.Item1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Entering and Exiting come from the face normal against the ray direction. Touching marks
        /// a coincident pair that has already been cancelled.
        /// </summary>
        private enum HitType
        {
            Entering,
            Exiting,
            Touching
        }

        public static int CountRayPenetrations(this IEnumerable<IwPolyFace> faceSet, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, double tol)
        {
            List<(double, HitType)> collectedHits = new List<(double, HitType)>();

            foreach (var polyFace in faceSet)
            {
                var faceHit = RayCastingExtensions.IsHitByRay(polyFace, rayStart, rayDir, rayRadius, onlyIfVisibleToRay: false);

                if (faceHit.HasValue)
                {
                    // A positive dot product between the face normal and rayDir marks an exit. A
                    // zero or negative one is recorded as an entry.
                    collectedHits.Add((faceHit.Value.Item2, DoubleCompare.Positive(polyFace.GetNormal().Dot(rayDir)) ? HitType.Exiting : HitType.Entering));
                }
            }

            // Sorting by ray parameter places hits at the same parameter next to each other, so
            // duplicates can be merged in one pass.
            collectedHits.Sort((h1, h2) => h1.Item1.CompareTo(h2.Item1));

            // Remove duplicates, count penetrations                

            double previousParameter = 0;
            // Without this flag, a first hit at parameter 0 would match the initial
            // previousParameter and be skipped.
            bool anyHitSeen = false;
            HitType previousHitType = HitType.Entering;

            int result = 0;

            foreach (var (parameter, hitType) in collectedHits)
            {
                // A hit at a new parameter counts as one crossing and becomes the reference for
                // the hits that follow. Same-type hits at an equal parameter, such as two faces
                // sharing an edge, count once.
                if (!anyHitSeen || !DoubleCompare.Equal(parameter, previousParameter, tol))
                {
                    anyHitSeen = true;
                    result++;
                    previousParameter = parameter;
                    previousHitType = hitType;
                }
                else if (previousHitType != HitType.Touching && previousHitType != hitType)
                {
                    // An entry and an exit at one parameter cancel each other. For hits at 2.0
                    // Entering, 2.0 Exiting and 5.0 Entering, the count goes 1, 0, 1 and the
                    // result is 1. Once marked Touching, further hits at 2.0 change nothing.
                    result--;
                    previousHitType = HitType.Touching;
                }
            }

            return result;
        }
    }
}
