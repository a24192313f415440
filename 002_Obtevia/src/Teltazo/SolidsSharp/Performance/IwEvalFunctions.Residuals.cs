using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

// The residuals of the local Newton solvers (IwLocalSolveNd): each Evaluate fills rF with as many
// functions as there are variables, and the Jacobian when asked (analytic where only first
// derivatives enter, else by differences); it returns true only when it cannot evaluate, and
// sets rbFoundAnswer when the residual is already within the squared tolerance.

namespace Teltazo.SolidsSharp.Performance
{
    internal static class IwEvalFunctionHelpers
    {
        internal static void Point(IwSurface crSurface, double u, double v, out IwVector3d p, out IwVector3d du, out IwVector3d dv)
        {
            crSurface.Evaluate1stDerivatives(new IwVector2d(u, v), true, true, out p, out du, out dv);
        }

        internal static void Point(IwCurve crCurve, double t, out IwVector3d p, out IwVector3d dt)
        {
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            crCurve.Evaluate(t, 1, aDerivs);
            p = aDerivs[0];
            dt = aDerivs[1];
        }

        internal static void Size(List<double> rF, int n)
        {
            ArrayListUtils.SetSize(rF, n);
        }

        /// <summary>
        /// F = C - S (given as w) with its Jacobian columns C', -Su, -Sv, for x = (t, u, v).
        /// </summary>
        internal static void CurveSurfaceCoincidence(IwVector3d w, IwVector3d ct, IwVector3d su, IwVector3d sv,
            List<double> rF, RefMatrix pOptJacobian)
        {
            rF[0] = w.x;
            rF[1] = w.y;
            rF[2] = w.z;
            if (pOptJacobian.IsEmpty)
                return;
            for (int i = 0; i < 3; i++)
            {
                pOptJacobian[i, 0] = ct[i];
                pOptJacobian[i, 1] = -su[i];
                pOptJacobian[i, 2] = -sv[i];
            }
        }
    }

    public partial class IwCSIntersectENFO
    {
        /// <summary>
        /// x = (t, u, v): F = C(t) - S(u, v); for a minimization its gradient components
        /// (C - S)·C', -(C - S)·Su, -(C - S)·Sv instead.
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crCurve, crX[0], out IwVector3d c, out IwVector3d ct);
            IwEvalFunctionHelpers.Point(m_crSurface, crX[1], crX[2], out IwVector3d s, out IwVector3d su, out IwVector3d sv);
            IwVector3d w = c - s;
            IwEvalFunctionHelpers.Size(rF, 3);
            m_lCount++;
            m_dLastSum = w.LengthSquared();
            rbFoundAnswer = m_dLastSum <= m_dSquaredTolerance;
            if (m_bDoMinimize)
            {
                rF[0] = w.Dot(ct);
                rF[1] = -w.Dot(su);
                rF[2] = -w.Dot(sv);
                return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
            }
            IwEvalFunctionHelpers.CurveSurfaceCoincidence(w, ct, su, sv, rF, pOptJacobian);
            return false;
        }
    }

    public partial class IwFindPSDirectedDistanceENFO
    {
        /// <summary>
        /// Sets the point, surface, squared tolerance, target distance and direction; the plane
        /// holding the answer is spanned by the direction and the surface normal at the guess.
        /// </summary>
        public void Init(IwVector3d crPoint, IwVector2d crUVGuess, IwSurface crSurface, double dSquaredTolerance,
            double dTargetDistance, IwVector3d crDirection)
        {
            m_crPoint = crPoint;
            m_crSurface = crSurface;
            m_dSquaredTolerance = dSquaredTolerance;
            m_dTargetDistance = dTargetDistance;
            m_sDirection = crDirection;
            m_sDirection.Unitize();
            crSurface.EvaluateNormal(crUVGuess, true, true, out IwVector3d vNormal);
            m_sPlaneNormal = m_sDirection.CrossProduct(vNormal);
            if (m_sPlaneNormal.Unitize() != IwStatus.Success)
            {
                // A direction along the normal: any plane through it will do.
                m_sPlaneNormal = m_sDirection.CrossProduct(Math.Abs(m_sDirection.x) < 0.9 ? IwVector3d.UnitX : IwVector3d.UnitY);
                m_sPlaneNormal.Unitize();
            }
        }

        /// <summary>
        /// x = (u, v): F0 = (S - p)·n keeps the surface point in the plane through p containing
        /// the direction, F1 = (S - p)·d - D puts it at the target distance along the direction.
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface, crX[0], crX[1], out IwVector3d s, out IwVector3d su, out IwVector3d sv);
            IwVector3d w = s - m_crPoint;
            IwEvalFunctionHelpers.Size(rF, 2);
            rF[0] = w.Dot(m_sPlaneNormal);
            rF[1] = w.Dot(m_sDirection) - m_dTargetDistance;
            rbFoundAnswer = rF[0] * rF[0] + rF[1] * rF[1] <= m_dSquaredTolerance;
            if (!pOptJacobian.IsEmpty)
            {
                pOptJacobian[0, 0] = su.Dot(m_sPlaneNormal);
                pOptJacobian[0, 1] = sv.Dot(m_sPlaneNormal);
                pOptJacobian[1, 0] = su.Dot(m_sDirection);
                pOptJacobian[1, 1] = sv.Dot(m_sDirection);
            }
            return false;
        }
    }

    public partial class IwFindPSNormalENFO
    {
        /// <summary>
        /// x = (u, v): the point's offset from the surface is normal to it,
        /// F = ((p - S)·Su, (p - S)·Sv) (the critical points of the distance).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface, crX[0], crX[1], out IwVector3d s, out IwVector3d su, out IwVector3d sv);
            IwVector3d w = m_crPoint - s;
            IwEvalFunctionHelpers.Size(rF, 2);
            rF[0] = w.Dot(su);
            rF[1] = w.Dot(sv);
            rbFoundAnswer = w.LengthSquared() <= m_dSquaredTolerance;
            return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
        }
    }

    public partial class IwCSNormalizeENFO
    {
        /// <summary>
        /// x = (t, u, v): for Intersect F = C - S, else the critical points of the distance,
        /// F = ((C - S)·C', (C - S)·Su, (C - S)·Sv).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crCurve, crX[0], out IwVector3d c, out IwVector3d ct);
            IwEvalFunctionHelpers.Point(m_crSurface, crX[1], crX[2], out IwVector3d s, out IwVector3d su, out IwVector3d sv);
            IwVector3d w = c - s;
            IwEvalFunctionHelpers.Size(rF, 3);
            rbFoundAnswer = w.LengthSquared() <= m_dSquaredTolerance;
            if (m_eSolverOperation == IwSolverOperationType.Intersect)
            {
                IwEvalFunctionHelpers.CurveSurfaceCoincidence(w, ct, su, sv, rF, pOptJacobian);
                return false;
            }
            rF[0] = w.Dot(ct);
            rF[1] = w.Dot(su);
            rF[2] = w.Dot(sv);
            return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
        }
    }

    public partial class IwLSNormalizeENFO
    {
        /// <summary>
        /// x = (t, u, v) with the line L(t): for Intersect F = L - S, else the critical points
        /// of the distance ((L - S)·L', (L - S)·Su, (L - S)·Sv).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_line, crX[0], out IwVector3d c, out IwVector3d ct);
            IwEvalFunctionHelpers.Point(m_surface, crX[1], crX[2], out IwVector3d s, out IwVector3d su, out IwVector3d sv);
            IwVector3d w = c - s;
            IwEvalFunctionHelpers.Size(rF, 3);
            rbFoundAnswer = false;
            if (m_solverOperation == IwSolverOperationType.Intersect)
            {
                IwEvalFunctionHelpers.CurveSurfaceCoincidence(w, ct, su, sv, rF, pOptJacobian);
                return false;
            }
            rF[0] = w.Dot(ct);
            rF[1] = w.Dot(su);
            rF[2] = w.Dot(sv);
            return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
        }
    }

    public partial class IwSSINormalizeENFO
    {
        /// <summary>
        /// x = (u1, v1, u2, v2): the two surface points coincide (S1 - S2, three functions) on
        /// the plane n·x = D (fourth function).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface, crX[0], crX[1], out IwVector3d s1, out IwVector3d s1u, out IwVector3d s1v);
            IwEvalFunctionHelpers.Point(m_crOtherSurface, crX[2], crX[3], out IwVector3d s2, out IwVector3d s2u, out IwVector3d s2v);
            IwVector3d w = s1 - s2;
            IwEvalFunctionHelpers.Size(rF, 4);
            rF[0] = w.x;
            rF[1] = w.y;
            rF[2] = w.z;
            rF[3] = m_vPlaneNormal.Dot(s1) - m_dPlaneD;
            rbFoundAnswer = w.LengthSquared() + rF[3] * rF[3] <= m_dSquaredTolerance;
            if (!pOptJacobian.IsEmpty)
            {
                for (int i = 0; i < 3; i++)
                {
                    pOptJacobian[i, 0] = s1u[i];
                    pOptJacobian[i, 1] = s1v[i];
                    pOptJacobian[i, 2] = -s2u[i];
                    pOptJacobian[i, 3] = -s2v[i];
                }
                pOptJacobian[3, 0] = m_vPlaneNormal.Dot(s1u);
                pOptJacobian[3, 1] = m_vPlaneNormal.Dot(s1v);
                pOptJacobian[3, 2] = 0.0;
                pOptJacobian[3, 3] = 0.0;
            }
            return false;
        }
    }

    public partial class IwSSNormalizeENFO
    {
        /// <summary>
        /// x = (u1, v1, u2, v2): the critical points of the distance between the surfaces,
        /// F = (w·S1u, w·S1v, w·S2u, w·S2v) with w = S1 - S2 (intersections are its zeros too).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface, crX[0], crX[1], out IwVector3d s1, out IwVector3d s1u, out IwVector3d s1v);
            IwEvalFunctionHelpers.Point(m_crOtherSurface, crX[2], crX[3], out IwVector3d s2, out IwVector3d s2u, out IwVector3d s2v);
            IwVector3d w = s1 - s2;
            IwEvalFunctionHelpers.Size(rF, 4);
            rF[0] = w.Dot(s1u);
            rF[1] = w.Dot(s1v);
            rF[2] = w.Dot(s2u);
            rF[3] = w.Dot(s2v);
            rbFoundAnswer = w.LengthSquared() <= m_dSquaredTolerance;
            return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
        }
    }

    public partial class IwSSPIntersectENFO
    {
        /// <summary>
        /// x = (u1, v1, u2, v2): the surfaces meet (S1 - S2) on the plane ((S1 - O)·n). With
        /// steepest descent the four gradient components of ½|S1 - S2|² + ½((S1 - O)·n)² are
        /// solved instead.
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface, crX[0], crX[1], out IwVector3d s1, out IwVector3d s1u, out IwVector3d s1v);
            IwEvalFunctionHelpers.Point(m_crOtherSurface, crX[2], crX[3], out IwVector3d s2, out IwVector3d s2u, out IwVector3d s2v);
            IwVector3d w = s1 - s2;
            double dPlane = (s1 - m_planeOrigin).Dot(m_planeNormal);
            IwEvalFunctionHelpers.Size(rF, 4);
            rbFoundAnswer = w.LengthSquared() + dPlane * dPlane <= m_dSquaredTolerance;
            if (m_bSteapestDescent)
            {
                rF[0] = w.Dot(s1u) + dPlane * m_planeNormal.Dot(s1u);
                rF[1] = w.Dot(s1v) + dPlane * m_planeNormal.Dot(s1v);
                rF[2] = -w.Dot(s2u);
                rF[3] = -w.Dot(s2v);
                return !pOptJacobian.IsEmpty && ComputeJacobian(crX, rF, pOptJacobian);
            }
            rF[0] = w.x;
            rF[1] = w.y;
            rF[2] = w.z;
            rF[3] = dPlane;
            if (!pOptJacobian.IsEmpty)
            {
                for (int i = 0; i < 3; i++)
                {
                    pOptJacobian[i, 0] = s1u[i];
                    pOptJacobian[i, 1] = s1v[i];
                    pOptJacobian[i, 2] = -s2u[i];
                    pOptJacobian[i, 3] = -s2v[i];
                }
                pOptJacobian[3, 0] = m_planeNormal.Dot(s1u);
                pOptJacobian[3, 1] = m_planeNormal.Dot(s1v);
                pOptJacobian[3, 2] = 0.0;
                pOptJacobian[3, 3] = 0.0;
            }
            return false;
        }
    }

    public partial class IwSSSIntersectENFO
    {
        /// <summary>
        /// x = (u1, v1, u2, v2, u3, v3): the three surface points coincide, F = (S1 - S2, S1 - S3).
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwEvalFunctionHelpers.Point(m_crSurface1, crX[0], crX[1], out IwVector3d s1, out IwVector3d s1u, out IwVector3d s1v);
            IwEvalFunctionHelpers.Point(m_crSurface2, crX[2], crX[3], out IwVector3d s2, out IwVector3d s2u, out IwVector3d s2v);
            IwEvalFunctionHelpers.Point(m_crSurface3, crX[4], crX[5], out IwVector3d s3, out IwVector3d s3u, out IwVector3d s3v);
            m_lCount++;
            IwVector3d w12 = s1 - s2, w13 = s1 - s3;
            IwEvalFunctionHelpers.Size(rF, 6);
            for (int i = 0; i < 3; i++)
            {
                rF[i] = w12[i];
                rF[i + 3] = w13[i];
            }
            rbFoundAnswer = w12.LengthSquared() + w13.LengthSquared() <= m_dSquaredTolerance;
            if (!pOptJacobian.IsEmpty)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        pOptJacobian[i, j] = 0.0;
                        pOptJacobian[i + 3, j] = 0.0;
                    }
                    pOptJacobian[i, 0] = s1u[i];
                    pOptJacobian[i, 1] = s1v[i];
                    pOptJacobian[i, 2] = -s2u[i];
                    pOptJacobian[i, 3] = -s2v[i];
                    pOptJacobian[i + 3, 0] = s1u[i];
                    pOptJacobian[i + 3, 1] = s1v[i];
                    pOptJacobian[i + 3, 4] = -s3u[i];
                    pOptJacobian[i + 3, 5] = -s3v[i];
                }
            }
            return false;
        }
    }

    internal partial class IwIsoCurveLengthIFEO
    {
        /// <summary>
        /// The area element |Su x Sv| at (u iso value, v = dT): integrated over v it gives the
        /// area of the iso strip, and over u as well the surface area (IwAreaIFEO).
        /// </summary>
        public override double Evaluate(double dT)
        {
            m_crSurface.Evaluate1stDerivatives(new IwVector2d(m_dUIsoValue, dT), true, true, out _, out IwVector3d du, out IwVector3d dv);
            return du.CrossProduct(dv).Length();
        }
    }
}
