using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Derivative, curvature, vector-dropping, periodicity and line-intersection queries of
    /// surfaces.
    /// </summary>
    public abstract partial class IwSurface
    {
        #region derivatives and curvature

        /// <summary>
        /// The point and first partial derivatives at the parameters (the side flags pick the
        /// one-sided derivatives at knots and seams).
        /// </summary>
        public virtual void Evaluate1stDerivatives(in IwVector2d crUV, bool bUFromLeft, bool bVFromLeft,
            out IwVector3d rPoint, out IwVector3d rDU, out IwVector3d rDV)
        {
            Span<IwVector3d> data = stackalloc IwVector3d[4];
            var ders = new Span2d<IwVector3d>(data, 2, 2);
            Evaluate(crUV, 1, 1, bUFromLeft, bVFromLeft, true, ders);
            rPoint = ders[0, 0];
            rDU = ders[1, 0];
            rDV = ders[0, 1];
        }

        /// <summary>
        /// The first and second partial derivatives at the parameters and the cross product of
        /// the first partials (the unnormalized normal).
        /// </summary>
        public void Evaluate2ndDerivatives(in IwVector2d crUV, bool bUFromLeft, bool bVFromLeft,
            out IwVector3d rDU, out IwVector3d rDV, out IwVector3d rDUU, out IwVector3d rDUV, out IwVector3d rDVV,
            out IwVector3d rCrossDerivative)
        {
            Span<IwVector3d> data = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(data, 3, 3);
            Evaluate(crUV, 2, 2, bUFromLeft, bVFromLeft, false, ders);
            rDU = ders[1, 0];
            rDV = ders[0, 1];
            rDUU = ders[2, 0];
            rDUV = ders[1, 1];
            rDVV = ders[0, 2];
            rCrossDerivative = rDU.CrossProduct(rDV);
        }

        /// <summary>
        /// Curvature at the parameters from the first and second fundamental forms: the Gaussian
        /// and mean curvatures, the principal curvatures (largest first), the point, the unit
        /// normal and, with bDoFullCalc, the principal directions. With bDoShortCut a point where
        /// the second fundamental form vanishes (flat) returns zero curvatures at once, with the
        /// first partial's direction and its normal complement as directions.
        /// </summary>
        public void EvaluateGeometric(in IwVector2d crUV, bool bDoFullCalc, bool bDoShortCut,
            out double rdGaussianCurvature, out double rdMeanCurvature,
            out double rdMaxPrincipalCurvature, out double rdMinPrincipalCurvature,
            out IwVector3d rPoint, out IwVector3d rNormal,
            out IwVector3d rMaxCurvatureDirection, out IwVector3d rMinCurvatureDirection)
        {
            Span<IwVector3d> data = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(data, 3, 3);
            Evaluate(crUV, 2, 2, true, true, true, ders);
            if (bDoShortCut)
            {
                IwVector3d normal = ders[1, 0].CrossProduct(ders[0, 1]);
                double length = normal.Length();
                if (length > 0.0)
                {
                    normal = normal * (1.0 / length);
                    double scale = Math.Max(ders[1, 0].LengthSquared(), ders[0, 1].LengthSquared());
                    if (Math.Abs(ders[2, 0].Dot(normal)) <= 1e-14 * scale && Math.Abs(ders[1, 1].Dot(normal)) <= 1e-14 * scale
                        && Math.Abs(ders[0, 2].Dot(normal)) <= 1e-14 * scale)
                    {
                        rdGaussianCurvature = rdMeanCurvature = rdMaxPrincipalCurvature = rdMinPrincipalCurvature = 0.0;
                        rPoint = ders[0, 0];
                        rNormal = normal;
                        rMaxCurvatureDirection = ders[1, 0].Unit();
                        rMinCurvatureDirection = normal.CrossProduct(rMaxCurvatureDirection);
                        return;
                    }
                }
            }
            iwsurf_EvaluateGeometric(ders, out rdGaussianCurvature, out rdMeanCurvature, out rdMaxPrincipalCurvature,
                out rdMinPrincipalCurvature, out rPoint, out rNormal, out rMaxCurvatureDirection, out rMinCurvatureDirection);
            if (!bDoFullCalc)
            {
                rMaxCurvatureDirection = new IwVector3d(0.0, 0.0, 0.0);
                rMinCurvatureDirection = new IwVector3d(0.0, 0.0, 0.0);
            }
        }

        /// <summary>
        /// Curvature from the derivatives ders[k, l] (k, l up to 2): with E, F, G and L, M, N the
        /// coefficients of the fundamental forms, K = (LN - M^2)/(EG - F^2),
        /// H = (EN - 2FM + GL)/(2(EG - F^2)), principal curvatures H +- sqrt(H^2 - K); a principal
        /// direction solves (L - kE) du + (M - kF) dv = 0 (any pair at an umbilic). The normal is
        /// unit(Su x Sv); a degenerate point gives zeros.
        /// </summary>
        public static void iwsurf_EvaluateGeometric(Span2d<IwVector3d> ders, out double rdGaussianCurvature, out double rdMeanCurvature,
            out double rdMaxPrincipalCurvature, out double rdMinPrincipalCurvature, out IwVector3d rPoint, out IwVector3d rNormal,
            out IwVector3d rMaxCurvatureDirection, out IwVector3d rMinCurvatureDirection)
        {
            rPoint = ders[0, 0];
            IwVector3d su = ders[1, 0], sv = ders[0, 1];
            IwVector3d n = su.CrossProduct(sv);
            double nLength = n.Length();
            double e = su.Dot(su), f = su.Dot(sv), g = sv.Dot(sv);
            double det = e * g - f * f;
            if (!(nLength > 0.0) || !(det > 0.0))
            {
                rdGaussianCurvature = rdMeanCurvature = rdMaxPrincipalCurvature = rdMinPrincipalCurvature = 0.0;
                rNormal = nLength > 0.0 ? n * (1.0 / nLength) : new IwVector3d(0.0, 0.0, 0.0);
                rMaxCurvatureDirection = su.Length() > 0.0 ? su.Unit() : new IwVector3d(0.0, 0.0, 0.0);
                rMinCurvatureDirection = sv.Length() > 0.0 ? sv.Unit() : new IwVector3d(0.0, 0.0, 0.0);
                return;
            }
            n = n * (1.0 / nLength);
            rNormal = n;
            double l = ders[2, 0].Dot(n), m = ders[1, 1].Dot(n), nn = ders[0, 2].Dot(n);
            double k = (l * nn - m * m) / det;
            double h = (e * nn - 2.0 * f * m + g * l) / (2.0 * det);
            double root = Math.Sqrt(Math.Max(h * h - k, 0.0));
            rdGaussianCurvature = k;
            rdMeanCurvature = h;
            rdMaxPrincipalCurvature = h + root;
            rdMinPrincipalCurvature = h - root;
            rMaxCurvatureDirection = my_principal_direction(rdMaxPrincipalCurvature, e, f, g, l, m, nn, su, sv);
            rMinCurvatureDirection = my_principal_direction(rdMinPrincipalCurvature, e, f, g, l, m, nn, su, sv);
            // At an umbilic every direction is principal: the two are made orthogonal.
            if (root <= 1e-12 * (1.0 + Math.Abs(h)) || rMaxCurvatureDirection.CrossProduct(rMinCurvatureDirection).Length() < 1e-9)
            {
                rMaxCurvatureDirection = su.Unit();
                rMinCurvatureDirection = n.CrossProduct(rMaxCurvatureDirection);
            }
        }

        private static IwVector3d my_principal_direction(double k, double e, double f, double g, double l, double m, double n,
            IwVector3d su, IwVector3d sv)
        {
            double a = l - k * e, b = m - k * f, c = n - k * g;
            // Rows (a b) and (b c) of the singular system: the better conditioned one gives it.
            double du, dv;
            if (Math.Abs(a) + Math.Abs(b) >= Math.Abs(b) + Math.Abs(c))
            {
                du = -b;
                dv = a;
            }
            else
            {
                du = c;
                dv = -b;
            }
            IwVector3d direction = su * du + sv * dv;
            double length = direction.Length();
            return length > 0.0 ? direction * (1.0 / length) : su.Unit();
        }

        #endregion

        #region vectors to parameter space

        /// <summary>
        /// The parameter-space vector (a, b) whose image a Su + b Sv is closest to the vector
        /// (least squares on the tangent plane).
        /// </summary>
        public static void iwsurf_DropVector(IwVector3d crSu, IwVector3d crSv, IwVector3d crVector, ref IwVector2d rUVVector)
        {
            double e = crSu.Dot(crSu), f = crSu.Dot(crSv), g = crSv.Dot(crSv);
            double det = e * g - f * f;
            if (!(Math.Abs(det) > 0.0))
            {
                // Degenerate partials: drop onto whichever partial is non-zero.
                if (e > 0.0)
                    rUVVector = new IwVector2d(crVector.Dot(crSu) / e, 0.0);
                else if (g > 0.0)
                    rUVVector = new IwVector2d(0.0, crVector.Dot(crSv) / g);
                else
                    rUVVector = new IwVector2d(0.0, 0.0);
                return;
            }
            double p = crVector.Dot(crSu), q = crVector.Dot(crSv);
            rUVVector = new IwVector2d((p * g - q * f) / det, (q * e - p * f) / det);
        }

        /// <summary>
        /// Drops each vector into parameter space (iwsurf_DropVector). Error when the partials are
        /// degenerate.
        /// </summary>
        public static IwStatus iwsurf_DropVectors(IwVector3d crSu, IwVector3d crSv, int lNumVectorsToDrop, Span<IwVector3d> caVectorsToDrop,
            Span<IwVector2d> aResultingUVVectors)
        {
            double e = crSu.Dot(crSu), f = crSu.Dot(crSv), g = crSv.Dot(crSv);
            bool degenerate = !(Math.Abs(e * g - f * f) > 1e-300);
            for (int i = 0; i < lNumVectorsToDrop; i++)
            {
                IwVector2d result = default;
                iwsurf_DropVector(crSu, crSv, caVectorsToDrop[i], ref result);
                aResultingUVVectors[i] = result;
            }
            return degenerate ? IwStatus.Error : IwStatus.Success;
        }

        /// <summary>
        /// The parameter-space image of a 3D vector at the parameters (its tangent-plane part in
        /// the basis of the first partials, from the sides given).
        /// </summary>
        public void DropVector(in IwVector2d crUV, bool bIsU, bool bIsV, IwVector3d crVector, out IwVector2d rUVVector)
        {
            Evaluate1stDerivatives(crUV, bIsU, bIsV, out _, out IwVector3d su, out IwVector3d sv);
            rUVVector = default;
            iwsurf_DropVector(su, sv, crVector, ref rUVVector);
        }

        /// <summary>
        /// The parameters of the point projected onto the tangent plane at crUV, to first order:
        /// crUV plus the dropped vector from the surface point to the test point. The flags say
        /// whether the tangent plane is taken from the left side in u (bProjectToCurves) and in v
        /// (bConnectUDirFirst) at knots.
        /// </summary>
        public void DropPointToTangentPlane(in IwVector2d crUV, bool bProjectToCurves, bool bConnectUDirFirst, IwVector3d crTestPoint,
            out IwVector2d rUV)
        {
            Evaluate1stDerivatives(crUV, bProjectToCurves, bConnectUDirFirst, out IwVector3d point, out IwVector3d su, out IwVector3d sv);
            IwVector2d step = default;
            iwsurf_DropVector(su, sv, crTestPoint - point, ref step);
            rUV = new IwVector2d(crUV.x + step.x, crUV.y + step.y);
        }

        /// <summary>
        /// The unit vector into the material at the parameters: against the surface normal.
        /// </summary>
        public void ComputeInwardVector(in IwVector2d crUV, out IwVector3d rUnitInwardVector)
        {
            EvaluateNormal(crUV, true, true, out IwVector3d normal);
            rUnitInwardVector = -normal;
        }

        #endregion

        #region periodicity, copies

        /// <summary>
        /// Whether the surface is periodic in the direction over the domain: a periodic analytic
        /// direction the domain covers a whole period of, or a closed direction whose partials
        /// along it agree across the seam.
        /// </summary>
        public virtual bool IsPeriodic(IwExtent2d crUVDomain, IwSrfParamType eSurfParam)
        {
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            bool inU = eSurfParam == IwSrfParamType.UDirection;
            if (inU ? periodic.IsPeriodicU : periodic.IsPeriodicV)
            {
                double? period = inU ? periodic.UInterval.Period : periodic.VInterval.Period;
                double length = inU ? crUVDomain.Max.x - crUVDomain.Min.x : crUVDomain.Max.y - crUVDomain.Min.y;
                return period.HasValue && length >= period.Value - 1e-10 * Math.Max(1.0, period.Value);
            }
            if (!IsClosed(crUVDomain, eSurfParam))
                return false;
            for (int i = 0; i <= 4; i++)
            {
                double t = i / 4.0;
                IwVector2d start, end;
                if (inU)
                {
                    double v = crUVDomain.Min.y + t * (crUVDomain.Max.y - crUVDomain.Min.y);
                    start = new IwVector2d(crUVDomain.Min.x, v);
                    end = new IwVector2d(crUVDomain.Max.x, v);
                }
                else
                {
                    double u = crUVDomain.Min.x + t * (crUVDomain.Max.x - crUVDomain.Min.x);
                    start = new IwVector2d(u, crUVDomain.Min.y);
                    end = new IwVector2d(u, crUVDomain.Max.y);
                }
                Evaluate1stDerivatives(start, false, false, out _, out IwVector3d du0, out IwVector3d dv0);
                Evaluate1stDerivatives(end, true, true, out _, out IwVector3d du1, out IwVector3d dv1);
                IwVector3d d0 = inU ? du0 : dv0, d1 = inU ? du1 : dv1;
                double scale = Math.Max(d0.Length(), d1.Length());
                if (scale > 0.0 && (d0 - d1).Length() > 1e-6 * scale)
                    return false;
            }
            return true;
        }

        /// <summary>A deep copy of the surface as the given type.</summary>
        public T CloneT<T>() where T : IwSurface => CloneUtils.CloneT<T>((T)this, null);

        /// <summary>The surface as a one-element sequence.</summary>
        public IEnumerable<IwSurface> ToEnumerable()
        {
            yield return this;
        }

        #endregion

        #region line intersection

        /// <summary>
        /// Intersects the line point + t vector (t over the optional interval; only t >= 0 when
        /// fireRay) with the surface over the domain. Solutions hold t, u and v (the curve-surface
        /// layout). Without an interval the line is taken long enough to cross the surface's box.
        /// </summary>
        public virtual void GlobalLineIntersect(IwExtent2d crUVDomain, IwVector3d crLinePoint, IwVector3d crLineVector,
            IwExtent1d? cpOptLineInterval, bool bFireRay, double dDistanceTolerance, List<IwSolution> rSolutions)
        {
            rSolutions.Clear();
            double speed = crLineVector.Length();
            if (!(speed > 0.0))
                return;
            IwExtent3d? box = CalculateBoundingBox(crUVDomain);
            if (!box.HasValue)
                return;
            // Parameters beyond the box (plus the tolerance) cannot reach the surface.
            IwVector3d center = box.Value.Mid;
            double reach = (center.DistanceBetween(crLinePoint) + box.Value.DiagonalVector.Length() + dDistanceTolerance) / speed;
            var interval = new IwExtent1d(bFireRay ? 0.0 : -reach, reach);
            if (cpOptLineInterval.HasValue)
            {
                IwExtent1d? overlap = interval.Intersect(cpOptLineInterval.Value);
                if (!overlap.HasValue)
                    return;
                interval = overlap.Value;
            }
            if (!(interval.Length > 0.0))
                return;
            IwLine line = IwLine.CreateCanonical(crLinePoint, crLineVector, IwConstants.IW_SP_3D);
            line.Trim(ref interval);
            GlobalCurveIntersectGeneral(crUVDomain, line, interval, dDistanceTolerance, rSolutions, false);
        }

        #endregion
    }
}
