using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep
    {
        /// <summary>
        /// Fires a ray from the point along crRayVector through the faces of the brep.
        /// rRayIntersection gets the first face, edge or vertex hit; rpRegionOfPoint the region the
        /// point lies in, read from the first face the ray crosses that separates two regions (the
        /// infinite region when it crosses none). Throws when that crossing only grazes the
        /// faces, so the caller can fire again in another direction.
        /// </summary>
        public void RayFire(in IwVector3d crRayStartPoint, IwVector3d crRayVector, double dTolerance,
            out IwRegion rpRegionOfPoint, ref IwPointClass rRayIntersection)
        {
            double dTol = Math.Max(dTolerance, Tolerance);
            rpRegionOfPoint = IwShape.RayFireFaces(EnumerateFaces(), crRayStartPoint, crRayVector, dTol,
                                  my_face_separates_regions, ref rRayIntersection)
                              ?? InfiniteRegion;
        }

        private static bool my_face_separates_regions(IwFace pFace)
        {
            var pFaceuse = pFace.UpwardFaceuse;
            return pFaceuse?.Shell?.Region != pFaceuse?.OtherFaceuse?.Shell?.Region;
        }

        /// <summary>
        /// Finds the unbounded region and makes it the infinite region (a void region). A ray is
        /// fired from a point outside the brep's box at a point inside a face that separates two
        /// regions; the region on the near side of the first crossing is the unbounded one. With
        /// pOptShell, only faces of that shell's region are used as targets (the shell just
        /// closed off a new region). A previous infinite region that turns out bounded loses its
        /// void flag.
        /// </summary>
        public void FindAndSetInfiniteRegion(IwShell pOptShell = null)
        {
            var aRegions = GetRegions();
            if (aRegions.Count == 0)
                return;
            IwRegion pFound = null;
            if (aRegions.Count == 1)
                pFound = aRegions[0];
            else
            {
                var sBox = CalculateBoundingBox(true);
                IEnumerable<IwFace> targets = pOptShell != null
                    ? pOptShell.EnumerateFaceuses().Select(fu => fu.Face).Distinct()
                    : EnumerateFaces();
                if (sBox.HasValue)
                {
                    double dReach = 2.0 * sBox.Value.DiagonalVector.Length() + 10.0 * Tolerance + 1.0;
                    int lTries = 0;
                    foreach (var pFace in targets.Where(my_face_separates_regions))
                    {
                        if (!my_find_interior_point(pFace, out IwVector3d vTarget, out IwVector3d vNormal))
                            continue;
                        // The start point lies outside the box along the face normal, tilted a
                        // little on later tries to miss edges met by the first ray.
                        IwVector3d vDir = vNormal;
                        if (lTries > 0)
                        {
                            var vTilt = new IwVector3d(0.13 * lTries, -0.07 * lTries, 0.05 * lTries);
                            vDir = vNormal + vTilt;
                            vDir.Unitize();
                        }
                        var vStart = vTarget + vDir * dReach;
                        try
                        {
                            IwPointClass sHit = default;
                            pFound = IwShape.RayFireFaces(EnumerateFaces(), vStart, vTarget - vStart, Tolerance,
                                my_face_separates_regions, ref sHit);
                            if (pFound != null)
                                break;
                        }
                        catch (IwException)
                        {
                        }
                        if (++lTries > 8)
                            break;
                    }
                }
            }
            if (pFound == null)
                return;
            var pOldInfinite = InfiniteRegion;
            if (pOldInfinite != pFound)
            {
                SetInfiniteRegion(pFound);
                if (pOldInfinite != null && pOldInfinite.Brep == this)
                    pOldInfinite.IsVoidRegion = false;
            }
            pFound.IsVoidRegion = true;
        }

        /// <summary>
        /// A point inside the face (classified Face, away from its boundary) with the unit surface
        /// normal there: the middle of the UV domain, else points of a 7 x 7 grid over it.
        /// </summary>
        private static bool my_find_interior_point(IwFace pFace, out IwVector3d rPoint, out IwVector3d rNormal)
        {
            rPoint = default;
            rNormal = default;
            var sDomain = pFace.UVDomain;
            for (int k = 0; k < 50; k++)
            {
                IwVector2d vUV = k == 0
                    ? sDomain.Mid
                    : sDomain.Evaluate(((k - 1) % 7 + 0.5) / 7.0, ((k - 1) / 7 + 0.5) / 7.0);
                IwPointClass sClass = default;
                pFace.PointClassify(vUV, true, true, ref sClass);
                if (sClass.PointClass != IwPointClassType.Face)
                    continue;
                pFace.Surface.EvaluateNormal(vUV, true, true, out IwVector3d vNormal);
                if (vNormal.Unitize() != IwStatus.Success)
                    continue;
                pFace.Surface.EvaluatePoint(vUV, out rPoint);
                rNormal = vNormal;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the brep into a polygonal brep: every face is triangulated within the chordal
        /// deviation, angle (degrees) and edge lengths given (0 for no limit) and the triangles are
        /// sewn at their shared vertices. rbCurvedPolyBrep tells whether any face is not planar,
        /// i.e. whether the result only approximates the brep. The brep itself is not changed.
        /// </summary>
        public IwPolyBrep ConvertToPolyBrep(double dChordalDeviation, double dAngleToleranceDeg,
            double dMaxEdgeLength, double dMinEdgeLength, out bool rbCurvedPolyBrep)
        {
            var pCopy = new IwBrep(this);
            rbCurvedPolyBrep = pCopy.EnumerateFaces().Any(face => face.Surface is not IwPlane);
            var pCurveTess = new IwCurveTessDriver(0, dChordalDeviation, dAngleToleranceDeg, dMaxEdgeLength, 0.00001, false);
            var pTriangulator = new IwTriangulator(pCurveTess,
                new TessellationTolerances(dChordalDeviation, IwMath.DegreesToRadians(dAngleToleranceDeg),
                    dMaxEdgeLength, dMinEdgeLength, 0.001, 0),
                false);
            pTriangulator.NumberThreads = 1;
            pTriangulator.Phase1SetupBrepMT(pCopy, new ParallelOptions { MaxDegreeOfParallelism = 1 }, out _);
            var pCallback = new PolyBrepOutputCallback(Tolerance);
            foreach (var pFace in pCopy.GetFaces())
            {
                if (pTriangulator.Phase2CreateFacePolygons(pFace) == IwStatus.Success)
                    pTriangulator.OutputFacePolygons(pFace, pCallback);
                pTriangulator.Phase3DeleteFacePolygons(pFace);
            }
            pCallback.CompletedPolygonOutput();
            return pCallback.GetPolyBrep();
        }

        /// <summary>
        /// Mass properties of the brep, integrated over the trimmed faces to the relative accuracy
        /// asked: the area of the faces that bound material (all faces for a brep without
        /// material), the enclosed volume (area times face thickness for a sheet with a thickness
        /// in crBehavior), mass = density times volume, the centre of gravity, and in rMoments the
        /// second moments (x², y², z²) and products (xy, yz, zx) of the volume about
        /// crOriginOfComputation, or about the centre of gravity with useCog.
        /// </summary>
        public void ComputePreciseProperties(double dRelativeAccuracy, IwVector3d crOriginOfComputation,
            IwMassPropertyBehavior crBehavior, bool useCog, out double rdArea, out double rdVolume,
            out double rdMass, out IwVector3d rCenterOfGravity, List<IwVector3d> rMoments)
        {
            Span<double> aSums = stackalloc double[IwFace.PropertyCount];
            aSums.Clear();
            bool bHasMaterial = EnumerateRegions().Any(region => !region.IsVoidRegion);
            var eAreaBehavior = crBehavior?.m_lFaceAreaBehavior ?? IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion;
            double dAreaOnly = 0.0;
            foreach (var pFace in EnumerateFaces())
            {
                var pUpward = pFace.UpwardFaceuse;
                var pUpRegion = pUpward?.Shell?.Region;
                var pDownRegion = pUpward?.OtherFaceuse?.Shell?.Region;
                bool bBoundsMaterial = pUpRegion != null && pDownRegion != null &&
                                       pUpRegion.IsVoidRegion != pDownRegion.IsVoidRegion;
                if (bHasMaterial && !bBoundsMaterial && eAreaBehavior == IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion)
                    continue;
                // The outward normal leaves the material: the surface normal when the upward
                // (same-oriented) faceuse lies in a void region.
                double dSign = bBoundsMaterial && pUpRegion.IsVoidRegion == false ? -1.0 : 1.0;
                Span<double> aFace = stackalloc double[IwFace.PropertyCount];
                pFace.IntegrateProperties(crOriginOfComputation, dRelativeAccuracy, aFace);
                double dFaceArea = aFace[0];
                if (eAreaBehavior == IwMassPropertyBehavior.EFaceAreaBehaviour.eAllFaceUses && !bBoundsMaterial)
                    dFaceArea *= 2.0;
                dAreaOnly += dFaceArea;
                if (!bBoundsMaterial)
                    continue;
                for (int i = 1; i < aSums.Length; i++)
                    aSums[i] += dSign * aFace[i];
            }
            rdArea = dAreaOnly;
            rdVolume = aSums[1];
            var vFirst = new IwVector3d(aSums[2], aSums[3], aSums[4]);
            var vSecond = new IwVector3d(aSums[5], aSums[6], aSums[7]);
            var vProducts = new IwVector3d(aSums[8], aSums[9], aSums[10]);
            double dThickness = crBehavior?.m_dFaceThickness ?? 0.0;
            if (!bHasMaterial && dThickness > 0.0)
                rdVolume = rdArea * dThickness;
            rdMass = (crBehavior?.m_dDensity ?? 0.0) * rdVolume;
            rCenterOfGravity = Math.Abs(aSums[1]) > 1e-300 ? crOriginOfComputation + vFirst / aSums[1] : crOriginOfComputation;
            if (rMoments == null)
                return;
            rMoments.Clear();
            if (useCog && Math.Abs(aSums[1]) > 1e-300)
            {
                // Parallel axis shift to the centre of gravity: I_c = I_o - V d d.
                var d = rCenterOfGravity - crOriginOfComputation;
                double V = aSums[1];
                vSecond = new IwVector3d(vSecond.x - V * d.x * d.x, vSecond.y - V * d.y * d.y, vSecond.z - V * d.z * d.z);
                vProducts = new IwVector3d(vProducts.x - V * d.x * d.y, vProducts.y - V * d.y * d.z, vProducts.z - V * d.z * d.x);
            }
            rMoments.Add(vSecond);
            rMoments.Add(vProducts);
        }

        /// <summary>
        /// Draws the brep: 0 its edges, 1 its faces' boundaries, 2 or more also the surfaces'
        /// cross hatch.
        /// </summary>
        public void Draw(int mode)
        {
            if (mode <= 0)
            {
                foreach (var pEdge in EnumerateEdges())
                    pEdge.Draw();
                return;
            }
            foreach (var pFace in EnumerateFaces())
                pFace.Draw(mode >= 2);
        }

        public override void Draw()
        {
            Draw(1);
        }
    }
}
