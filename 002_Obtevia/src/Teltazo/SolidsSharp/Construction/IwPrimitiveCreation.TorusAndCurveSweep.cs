using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwPrimitiveCreation
    {
        /// <summary>
        /// Creates in the region a torus about the reference frame's Z axis (major radius in its
        /// XY plane, minor radius of the tube), swept from dStartAngle to dEndAngle (degrees,
        /// from the X axis). A full turn is one closed face; a part turn is closed at both ends by
        /// circular discs unless bOpenEnds. The faces are sewn; with a tag ID the new topology is
        /// tagged in order.
        /// </summary>
        public void CreateTorus(double dMajorRadius, double dMinorRadius, double dStartAngle, double dEndAngle, IwAxis2Placement rRefFrame,
            bool bOpenEnds)
        {
            IwAssert.NotNull(m_pRegion);
            IwAssert.IsTrue(dMajorRadius > dMinorRadius && dMinorRadius > 0.0 && dEndAngle > dStartAngle);
            double dSweep = Math.Min(dEndAngle - dStartAngle, 360.0);
            IwVector3d vOrigin = rRefFrame.Origin;
            IwVector3d vX = rRefFrame.XAxis;
            IwVector3d vY = rRefFrame.YAxis;
            IwVector3d vZ = rRefFrame.ZAxis;
            var domain = new IwPeriodicUVDomain(new IwPeriodicExtent1d(dStartAngle, dStartAngle + dSweep, 360.0),
                new IwPeriodicExtent1d(0.0, 360.0, 360.0));
            var torus = new IwTorus(vOrigin, vX, vY, domain, dMajorRadius, dMinorRadius);

            IwBrep pBrep = m_pRegion.Brep;
            bool bEditing = pBrep.EditingEnabled;
            pBrep.EditingEnabled = true;
            try
            {
                pBrep.CreateFaceFromSurface(torus, torus.NaturalUVDomain, out IwFace _);
                if (dSweep < 360.0 && !bOpenEnds)
                {
                    foreach (double dAngle in new[] { dStartAngle, dStartAngle + dSweep })
                    {
                        double a = IwMath.DegreesToRadians(dAngle);
                        IwVector3d vRadial = vX * Math.Cos(a) + vY * Math.Sin(a);
                        IwVector3d vTubeCentre = vOrigin + vRadial * dMajorRadius;
                        // The disc's normal points out of the torus: back along the sweep at the
                        // start, forward at the end.
                        IwVector3d vForward = vZ.CrossProduct(vRadial);
                        IwVector3d vNormal = dAngle == dStartAngle ? -vForward : vForward;
                        IwVector3d vDiscX = vRadial;
                        IwVector3d vDiscY = vNormal.CrossProduct(vDiscX);
                        var circle = new IwCircle(vTubeCentre, vDiscX, vDiscY, 0.0, 360.0, dMinorRadius);
                        var plane = new IwPlane(vTubeCentre, vDiscX, vDiscY, new IwVector2d(1.0, 1.0),
                            new IwExtent2d(new IwVector2d(-dMinorRadius, -dMinorRadius), new IwVector2d(dMinorRadius, dMinorRadius)));
                        pBrep.MakeFaceWithCurves(m_pRegion, new List<int> { 1 }, new List<IwCurve> { circle }, null,
                            new List<IwOrientationType> { IwOrientationType.SameOrientation }, new List<IwVector3d>(), plane,
                            plane.NaturalUVDomain, IwOrientationType.SameOrientation, out _, out _, out _);
                    }
                }
                pBrep.SewFaces(pBrep.Tolerance, out _, out _, out _, out _);
            }
            finally
            {
                pBrep.EditingEnabled = bEditing;
            }
            if (m_lTagID != 0)
            {
                pBrep.TagBrepOrdinally(m_lTagID);
            }
        }

        /// <summary>
        /// Sweeps each profile edge (the faces' edges and the given edges) along the path into a
        /// side face in the region: a translational sweep moves the profile with the path
        /// (u along the profile, v along the path); otherwise the profile rides on the path's
        /// rotation-minimizing frame (u along the path, v along the profile), first turned so its
        /// plane is normal to the path when bOrientProfilePurpendicularToPath and moved so its
        /// centre is on the path when bMoveProfileCenterToPath. With scale curves the profile is
        /// scaled about the path by the ratio of the scale curve's to the reference curve's
        /// distance from the path. The sections are skinned within the tolerance.
        /// </summary>
        private void CreateCurveSweepFromFaces(List<IwFace> rProfileFaces, List<IwEdge> rProfileEdges, IwBSplineCurve pPathCurve,
            IwBSplineCurve pScaleReference, IwBSplineCurve pScaleCurve, double dApproximationTolerance, bool bTranslationalSweep,
            bool bMoveProfileCenterToPath, bool bOrientProfilePurpendicularToPath, List<IwFace> rSideFaces)
        {
            rSideFaces.Clear();
            var edges = new List<IwEdge>(rProfileEdges);
            foreach (IwFace pFace in rProfileFaces)
            {
                var faceEdges = new List<IwEdge>();
                pFace.GetEdges(faceEdges);
                foreach (IwEdge pEdge in faceEdges)
                {
                    if (!edges.Contains(pEdge))
                    {
                        edges.Add(pEdge);
                    }
                }
            }
            if (edges.Count == 0)
            {
                return;
            }

            IwExtent1d vPath = pPathCurve.NaturalInterval;
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            pPathCurve.Evaluate(vPath.Min, 1, true, aDerivs);
            IwVector3d vPathStart = aDerivs[0];
            IwVector3d vStartTangent = aDerivs[1].Unit();

            // The profile's centre and plane normal.
            IwVector3d vCentre = IwVector3d.Zero;
            int lCount = 0;
            var profilePoints = new List<IwVector3d>();
            foreach (IwEdge pEdge in edges)
            {
                for (int k = 0; k <= 8; k++)
                {
                    pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(k / 8.0), out IwVector3d p);
                    profilePoints.Add(p);
                    vCentre = vCentre + p;
                    lCount++;
                }
            }
            vCentre = vCentre * (1.0 / lCount);
            IwVector3d vProfileNormal = IwVector3d.Zero;
            for (int k = 1; k < profilePoints.Count; k++)
            {
                vProfileNormal = vProfileNormal + (profilePoints[k - 1] - vCentre).CrossProduct(profilePoints[k] - vCentre);
            }
            if (vProfileNormal.IsZeroVector())
            {
                vProfileNormal = vStartTangent;
            }
            vProfileNormal = vProfileNormal.Unit();
            if (vProfileNormal.Dot(vStartTangent) < 0.0)
            {
                vProfileNormal = -vProfileNormal;
            }

            // Stations along the path with rotation-minimizing frames (double reflection).
            const int lStations = 24;
            var positions = new List<IwVector3d>(lStations + 1);
            var frames = new List<(IwVector3d t, IwVector3d r)>(lStations + 1);
            var scales = new List<double>(lStations + 1);
            IwVector3d vRef = vStartTangent.CrossProduct(vProfileNormal);
            if (vRef.IsZeroVector())
            {
                vStartTangent.MakeUnitOrthoVectors(null, out _, out vRef, out _);
            }
            vRef = vRef.Unit();
            for (int k = 0; k <= lStations; k++)
            {
                double t = vPath.Evaluate((double)k / lStations);
                pPathCurve.Evaluate(t, 1, true, aDerivs);
                IwVector3d vT = aDerivs[1].Unit();
                if (k > 0)
                {
                    IwVector3d vPrev = positions[k - 1];
                    (IwVector3d tPrev, IwVector3d rPrev) = frames[k - 1];
                    IwVector3d v1 = aDerivs[0] - vPrev;
                    double c1 = v1.Dot(v1);
                    IwVector3d rL = c1 > 0.0 ? rPrev - v1 * (2.0 / c1 * v1.Dot(rPrev)) : rPrev;
                    IwVector3d tL = c1 > 0.0 ? tPrev - v1 * (2.0 / c1 * v1.Dot(tPrev)) : tPrev;
                    IwVector3d v2 = vT - tL;
                    double c2 = v2.Dot(v2);
                    vRef = c2 > 0.0 ? rL - v2 * (2.0 / c2 * v2.Dot(rL)) : rL;
                }
                positions.Add(aDerivs[0]);
                frames.Add((vT, vRef));
                double dScale = 1.0;
                if (pScaleReference != null && pScaleCurve != null)
                {
                    pScaleReference.EvaluatePoint(pScaleReference.NaturalInterval.Evaluate((double)k / lStations), out IwVector3d q0);
                    pScaleCurve.EvaluatePoint(pScaleCurve.NaturalInterval.Evaluate((double)k / lStations), out IwVector3d q1);
                    double dRef = q0.DistanceBetween(aDerivs[0]);
                    dScale = dRef > 0.0 ? q1.DistanceBetween(aDerivs[0]) / dRef : 1.0;
                }
                scales.Add(dScale);
            }

            // The profile's placement at the path start: turned into the normal plane and moved
            // to the path as asked.
            IwVector3d vAnchor = bMoveProfileCenterToPath ? vCentre : vPathStart;
            IwVector3d vShift = bMoveProfileCenterToPath ? vPathStart - vCentre : IwVector3d.Zero;
            IwVector3d PlaceAtStart(IwVector3d p)
            {
                IwVector3d d = p - vAnchor;
                if (bOrientProfilePurpendicularToPath)
                {
                    d = RotateBetween(d, vProfileNormal, vStartTangent);
                }
                return vAnchor + d + vShift;
            }

            IwBrep pBrep = m_pRegion.Brep;
            foreach (IwEdge pEdge in edges)
            {
                var sections = new List<IwBSplineCurve>(lStations + 1);
                (IwVector3d t0, IwVector3d r0) = frames[0];
                IwVector3d b0 = t0.CrossProduct(r0);
                for (int k = 0; k <= lStations; k++)
                {
                    (IwVector3d tk, IwVector3d rk) = frames[k];
                    IwVector3d bk = tk.CrossProduct(rk);
                    var points = new List<IwVector3d>(17);
                    for (int q = 0; q <= 16; q++)
                    {
                        pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(q / 16.0), out IwVector3d p);
                        IwVector3d d = PlaceAtStart(p) - vPathStart;
                        if (bTranslationalSweep)
                        {
                            points.Add(positions[k] + d * scales[k]);
                        }
                        else
                        {
                            double x = d.Dot(t0), y = d.Dot(r0), z = d.Dot(b0);
                            points.Add(positions[k] + (tk * x + rk * y + bk * z) * scales[k]);
                        }
                    }
                    IwBSplineCurve.InterpolatePoints(points, null, 3, null, null, false, IwCurveParameterizationType.ChordLength,
                        out IwBSplineCurve pSection);
                    sections.Add(pSection);
                }
                // Translational: profiles at v stations (u along the profile); else at u stations.
                IwSrfParamType eSections = bTranslationalSweep ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                var spare = new IwBSplineSurface[2];
                IwBSplineSurface.CreateSkinnedSurface(sections, true, eSections, dApproximationTolerance, null, null, false, null, spare,
                    out IwBSplineSurface pSide, null);
                if (pSide == null)
                {
                    continue;
                }
                IwExtent2d vDomain = pSide.NaturalUVDomain;
                sections[0].EvaluatePoint(sections[0].NaturalInterval.Evaluate(0.5), out IwVector3d vFirstMid);
                IwVector3d vAtStart = bTranslationalSweep
                    ? pSide.EvaluatePoint(new IwVector2d(vDomain.Mid.x, vDomain.Min.y))
                    : pSide.EvaluatePoint(new IwVector2d(vDomain.Min.x, vDomain.Mid.y));
                IwVector3d vSwapped = bTranslationalSweep
                    ? pSide.EvaluatePoint(new IwVector2d(vDomain.Min.x, vDomain.Mid.y))
                    : pSide.EvaluatePoint(new IwVector2d(vDomain.Mid.x, vDomain.Min.y));
                if (vSwapped.DistanceBetween(vFirstMid) < vAtStart.DistanceBetween(vFirstMid))
                {
                    pSide.SwapUV();
                }
                pBrep.CreateFaceFromSurface(pSide, pSide.NaturalUVDomain, out IwFace pFace);
                rSideFaces.Add(pFace);
            }
        }

        /// <summary>
        /// The vector turned by the rotation that takes the unit vector a to the unit vector b
        /// (Rodrigues), a half turn about any perpendicular when they are opposite.
        /// </summary>
        private static IwVector3d RotateBetween(IwVector3d v, IwVector3d a, IwVector3d b)
        {
            IwVector3d k = a.CrossProduct(b);
            double s = k.Length();
            double c = a.Dot(b);
            if (s < 1.0e-12)
            {
                if (c > 0.0)
                {
                    return v;
                }
                a.MakeUnitOrthoVectors(null, out _, out IwVector3d p, out _);
                return p * (2.0 * v.Dot(p)) - v;
            }
            k = k * (1.0 / s);
            return v * c + k.CrossProduct(v) * s + k * (k.Dot(v) * (1.0 - c));
        }
    }
}
