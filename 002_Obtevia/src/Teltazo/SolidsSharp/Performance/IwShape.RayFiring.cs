using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
public partial class IwShape
{
    /// <summary>
    /// Fires a ray from crRayStartPoint along crRayVector at the faces of the shape.
    /// rRayIntersection gets the first hit (its vertex, edge or face, with the curve or UV
    /// parameter); rpRegionOfPoint is the region the start point lies in, read from the first
    /// face the ray crosses transversally: the faceuse whose normal points back along the ray
    /// bounds the region on the start side. Null when the ray hits nothing. Throws when the first
    /// hit only grazes the faces, so the caller can try another direction.
    /// </summary>
    public void RayFire(IwVector3d crRayStartPoint, IwVector3d crRayVector, double dTolerance,
        out IwRegion rpRegionOfPoint, ref IwPointClass rRayIntersection)
    {
        rpRegionOfPoint = RayFireFaces(m_vFaces, crRayStartPoint, crRayVector, dTolerance, null, ref rRayIntersection);
    }

    /// <summary>One face hit of a ray: the distance along the unit ray, the face, its UV point,
    /// the classification of that point on the face and the cosine between surface normal and ray.</summary>
    internal struct RayHit
    {
        public double m_dDistance;
        public IwFace m_pFace;
        public IwVector2d m_vUV;
        public IwPointClass m_sClass;
        public double m_dCosine;
    }

    /// <summary>
    /// All hits of the ray (start, unit direction) with the faces, sorted by distance; faces
    /// whose boxes the ray misses are skipped, and points the face classifies outside its trim
    /// are dropped.
    /// </summary>
    internal static List<RayHit> CollectRayHits(IEnumerable<IwFace> faces, in IwVector3d crStart, in IwVector3d crUnitRay,
        double dTolerance)
    {
        var aHits = new List<RayHit>();
        using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(8, out var aSolutions);
        foreach (var pFace in faces)
        {
            if (pFace == null || pFace.Surface == null)
                continue;
            double dTol = Math.Max(dTolerance, pFace.Tolerance);
            var sBox = pFace.CalculateBoundingBox(true);
            if (sBox.HasValue && sBox.Value.GetAbsoluteExpanded(dTol).IntersectRay(crStart, crUnitRay) == null)
                continue;
            aSolutions.Clear();
            pFace.GlobalLineIntersect(crStart, crUnitRay, null, true, dTol, aSolutions, true);
            foreach (var sSolution in aSolutions)
            {
                double t = sSolution.m_vStart[0];
                if (t < -dTol)
                    continue;
                var vUV = new IwVector2d(sSolution.m_vStart[1], sSolution.m_vStart[2]);
                IwPointClass sClass = default;
                pFace.PointClassify(vUV, false, true, ref sClass);
                if (sClass.PointClass == IwPointClassType.Outside || sClass.PointClass == IwPointClassType.Unknown)
                    continue;
                double dCosine = 0.0;
                if (sSolution.m_eSolutionType != IwSolutionType.RangeOfValues)
                {
                    pFace.Surface.EvaluateNormal(vUV, true, true, out IwVector3d vNormal);
                    if (vNormal.LengthSquared() > 1e-40)
                        dCosine = vNormal.Dot(crUnitRay) / vNormal.Length();
                }
                aHits.Add(new RayHit { m_dDistance = Math.Max(t, 0.0), m_pFace = pFace, m_vUV = vUV, m_sClass = sClass, m_dCosine = dCosine });
            }
        }
        aHits.Sort((a, b) => a.m_dDistance.CompareTo(b.m_dDistance));
        return aHits;
    }

    /// <summary>
    /// The faceuse of a hit face whose normal points back to the start of the ray: the upward
    /// (same) faceuse when the surface normal opposes the ray, else its mate.
    /// </summary>
    internal static IwFaceuse FaceuseFacingRayStart(IwFace pFace, double dCosine)
    {
        IwFaceuse pSame = pFace.UpwardFaceuse;
        if (pSame.Orientation != IwOrientationType.SameOrientation)
            pSame = pSame.OtherFaceuse;
        return dCosine < 0.0 ? pSame : pSame.OtherFaceuse;
    }

    /// <summary>
    /// The ray fire on a set of faces (see <see cref="RayFire"/>); optSeparates, when given,
    /// picks the faces that may decide the region (the others still count as hits).
    /// </summary>
    internal static IwRegion RayFireFaces(IEnumerable<IwFace> faces, IwVector3d crStart, IwVector3d crVector,
        double dTolerance, Func<IwFace, bool> optSeparates, ref IwPointClass rRayIntersection)
    {
        IwVector3d vRay = crVector;
        if (vRay.Unitize() != IwStatus.Success)
            IwAssert.Throw(IwThrowExceptions.InvalidData);
        var aHits = CollectRayHits(faces, crStart, vRay, dTolerance);
        rRayIntersection = default;
        if (aHits.Count == 0)
            return null;

        // The first group of hits (within tolerance of the nearest) gives the hit object; the
        // lowest dimension wins.
        double dGroupTol = Math.Max(dTolerance, aHits[0].m_pFace.Tolerance);
        for (int i = 0; i < aHits.Count && aHits[i].m_dDistance <= aHits[0].m_dDistance + dGroupTol; i++)
        {
            var sHit = aHits[i];
            IwPointClass sClass = sHit.m_sClass;
            if (sClass.PointClass == IwPointClassType.Face)
                sClass.SurfUVParameter = sHit.m_vUV;
            rRayIntersection = rRayIntersection.Combine(sClass);
        }

        // The region comes from the first group of deciding faces, from its most transversal hit.
        int lFirst = -1;
        for (int i = 0; i < aHits.Count; i++)
        {
            if (optSeparates == null || optSeparates(aHits[i].m_pFace))
            {
                lFirst = i;
                break;
            }
        }
        if (lFirst < 0)
            return null;
        double dFirstTol = Math.Max(dTolerance, aHits[lFirst].m_pFace.Tolerance);
        int lBest = -1;
        for (int i = lFirst; i < aHits.Count && aHits[i].m_dDistance <= aHits[lFirst].m_dDistance + dFirstTol; i++)
        {
            if (optSeparates != null && !optSeparates(aHits[i].m_pFace))
                continue;
            if (lBest < 0 || Math.Abs(aHits[i].m_dCosine) > Math.Abs(aHits[lBest].m_dCosine))
                lBest = i;
        }
        if (Math.Abs(aHits[lBest].m_dCosine) < 1e-6)
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        return FaceuseFacingRayStart(aHits[lBest].m_pFace, aHits[lBest].m_dCosine).Shell?.Region;
    }

    /// <summary>
    /// The number of face crossings of the ray beyond dMinDistance, or -1 when a crossing is
    /// ambiguous (it grazes a face, or passes within tolerance of an edge or vertex), so the
    /// caller can try another ray.
    /// </summary>
    internal static int CountRayCrossings(IEnumerable<IwFace> faces, IwVector3d crStart, IwVector3d crVector,
        double dTolerance, double dMinDistance)
    {
        IwVector3d vRay = crVector;
        if (vRay.Unitize() != IwStatus.Success)
            return -1;
        int lCount = 0;
        foreach (var sHit in CollectRayHits(faces, crStart, vRay, dTolerance))
        {
            if (sHit.m_dDistance <= dMinDistance)
                continue;
            if (sHit.m_sClass.PointClass != IwPointClassType.Face || Math.Abs(sHit.m_dCosine) < 1e-6)
                return -1;
            lCount++;
        }
        return lCount;
    }
}
}
