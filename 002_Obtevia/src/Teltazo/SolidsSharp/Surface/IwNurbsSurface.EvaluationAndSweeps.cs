using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation with derivatives, control point edits, transforms, point projection, sweeps and
    /// debug drawing of NURBS surfaces. Control points are stored weighted (w P) with the weights
    /// beside them (none when non-rational).
    /// </summary>
    public partial class IwNurbsSurface
    {
        /// <summary>
        /// The partial derivatives ders[k, l] = d^(k+l) S / du^k dv^l for k, l up to
        /// numDerivatives (only k + l up to numDerivatives when bOnlyUpperHalf), from the
        /// homogeneous derivatives of the tensor product (The NURBS Book A3.6) turned into
        /// rational ones (A4.4). The side flags pick the knot span at a knot. Entries outside
        /// the destination's size are not written.
        /// </summary>
        internal void Evaluate(IwVector2d uv, int numDerivatives, bool bOnlyUpperHalf, bool uFromLeft, bool vFromLeft,
            Span2d<IwVector3d> ders)
        {
            int d = Math.Max(numDerivatives, 0);
            int p = m_uBasis.m_degree;
            int q = m_vBasis.m_degree;
            int du = Math.Min(d, p);
            int dv = Math.Min(d, q);

            Span<double> nuData = stackalloc double[(du + 1) * (p + 1)];
            Span<double> nvData = stackalloc double[(dv + 1) * (q + 1)];
            var nu = new Span2d<double>(nuData, du + 1, p + 1);
            var nv = new Span2d<double>(nvData, dv + 1, q + 1);
            m_uBasis.ComputeBasisDerivatives(uv.x, uFromLeft, du, nu, out int uSpan);
            m_vBasis.ComputeBasisDerivatives(uv.y, vFromLeft, dv, nv, out int vSpan);

            // Homogeneous derivatives (zero above the degrees).
            int size = d + 1;
            Span<IwVector4d> awData = stackalloc IwVector4d[size * size];
            var aw = new Span2d<IwVector4d>(awData, size, size);
            for (int i = 0; i < awData.Length; i++)
                awData[i] = new IwVector4d(0.0, 0.0, 0.0, 0.0);
            Span<IwVector4d> temp = stackalloc IwVector4d[q + 1];
            for (int k = 0; k <= du; k++)
            {
                for (int s = 0; s <= q; s++)
                {
                    IwVector4d acc = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                    int vIndex = vSpan - q + s;
                    for (int r = 0; r <= p; r++)
                    {
                        double n = nu[k, r];
                        if (n == 0.0)
                            continue;
                        int uIndex = uSpan - p + r;
                        IwVector3d cp = m_controlPoints[uIndex, vIndex];
                        double w = m_weights is null ? 1.0 : m_weights[uIndex, vIndex];
                        acc = acc + new IwVector4d(cp.x * n, cp.y * n, cp.z * n, w * n);
                    }
                    temp[s] = acc;
                }
                int lMax = bOnlyUpperHalf ? Math.Min(d - k, dv) : dv;
                for (int l = 0; l <= lMax; l++)
                {
                    IwVector4d acc = new IwVector4d(0.0, 0.0, 0.0, 0.0);
                    for (int s = 0; s <= q; s++)
                        acc = acc + temp[s] * nv[l, s];
                    aw[k, l] = acc;
                }
            }

            // Rational derivatives.
            Span<IwVector3d> sklData = stackalloc IwVector3d[size * size];
            var skl = new Span2d<IwVector3d>(sklData, size, size);
            double w00 = aw[0, 0].w;
            for (int k = 0; k <= d; k++)
            {
                int lMax = bOnlyUpperHalf ? d - k : d;
                for (int l = 0; l <= lMax; l++)
                {
                    IwVector4d a = aw[k, l];
                    IwVector3d v = new IwVector3d(a.x, a.y, a.z);
                    for (int j = 1; j <= l; j++)
                        v = v - skl[k, l - j] * (my_binomial(l, j) * aw[0, j].w);
                    for (int i = 1; i <= k; i++)
                    {
                        v = v - skl[k - i, l] * (my_binomial(k, i) * aw[i, 0].w);
                        IwVector3d v2 = new IwVector3d(0.0, 0.0, 0.0);
                        for (int j = 1; j <= l; j++)
                            v2 = v2 + skl[k - i, l - j] * (my_binomial(l, j) * aw[i, j].w);
                        v = v - v2 * my_binomial(k, i);
                    }
                    skl[k, l] = w00 != 0.0 ? v * (1.0 / w00) : v;
                    if (k < ders.GetLength(0) && l < ders.GetLength(1))
                        ders[k, l] = skl[k, l];
                }
            }
        }

        private static double my_binomial(int n, int k)
        {
            double result = 1.0;
            for (int i = 1; i <= k; i++)
                result = result * (n - k + i) / i;
            return result;
        }

        /// <summary>
        /// Sets a control point (and its weight): a rational Euclidean point is stored multiplied by
        /// the weight; a non-rational form keeps weight 1. The weight is stored only when the
        /// surface keeps weights.
        /// </summary>
        internal void SetControlPoint(IwControlPointFormType eCtrlPointForm, int lUIndex, int lVIndex, IwVector3d crControlPoint, double dWeight)
        {
            IwVector3d point = crControlPoint;
            if (eCtrlPointForm == IwControlPointFormType.EuclidianRational)
                point = crControlPoint * dWeight;
            if (eCtrlPointForm == IwControlPointFormType.EuclidianNonRational || eCtrlPointForm == IwControlPointFormType.NonRational)
                dWeight = 1.0;
            if (m_weights is not null)
            {
                if (eCtrlPointForm == IwControlPointFormType.NonRational || eCtrlPointForm == IwControlPointFormType.EuclidianNonRational)
                    point = crControlPoint * m_weights[lUIndex, lVIndex];
                else
                    m_weights[lUIndex, lVIndex] = dWeight;
            }
            m_controlPoints[lUIndex, lVIndex] = point;
        }

        /// <summary>
        /// Transforms the surface: each Euclidean control point is scaled (component-wise, when a
        /// scale is given), rotated and moved; the weights are kept.
        /// </summary>
        internal void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            for (int u = 0; u < NumUCtrlPts; u++)
            {
                for (int v = 0; v < NumVCtrlPts; v++)
                {
                    double w = m_weights is null ? 1.0 : m_weights[u, v];
                    IwVector3d p = w != 0.0 ? m_controlPoints[u, v] * (1.0 / w) : m_controlPoints[u, v];
                    if (cpOptScale.HasValue)
                        p = p.Multiply(cpOptScale.Value);
                    p = crRotateNMove.TransformPoint(p);
                    m_controlPoints[u, v] = p * w;
                }
            }
        }

        /// <summary>
        /// The parameters of the surface point closest to the point, by Newton iteration from the
        /// guess on the distance's gradient (The NURBS Book 6.1), kept inside the domain. False
        /// when it does not converge.
        /// </summary>
        internal bool ProjectPoint(IwVector3d crPoint, IwVector2d crGuess, out IwVector2d rUV)
        {
            IwExtent1d uRange = new IwExtent1d(m_uBasis.KnotVector[m_uBasis.m_degree], m_uBasis.KnotVector[m_uBasis.KnotVector.Count - 1 - m_uBasis.m_degree]);
            IwExtent1d vRange = new IwExtent1d(m_vBasis.KnotVector[m_vBasis.m_degree], m_vBasis.KnotVector[m_vBasis.KnotVector.Count - 1 - m_vBasis.m_degree]);
            double u = uRange.ClampValue(crGuess.x), v = vRange.ClampValue(crGuess.y);
            Span<IwVector3d> data = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(data, 3, 3);
            const double eps1 = 1e-12, eps2 = 1e-10;
            for (int iteration = 0; iteration < 50; iteration++)
            {
                Evaluate(new IwVector2d(u, v), 2, true, true, true, ders);
                IwVector3d r = ders[0, 0] - crPoint;
                IwVector3d su = ders[1, 0], sv = ders[0, 1];
                double rLength = r.Length();
                if (rLength <= eps1)
                    break;
                double f = r.Dot(su), g = r.Dot(sv);
                double suLength = su.Length(), svLength = sv.Length();
                bool zeroCosU = suLength == 0.0 || Math.Abs(f) / (suLength * rLength) <= eps2;
                bool zeroCosV = svLength == 0.0 || Math.Abs(g) / (svLength * rLength) <= eps2;
                if (zeroCosU && zeroCosV)
                    break;
                double a = su.Dot(su) + r.Dot(ders[2, 0]);
                double b = su.Dot(sv) + r.Dot(ders[1, 1]);
                double c = sv.Dot(sv) + r.Dot(ders[0, 2]);
                double det = a * c - b * b;
                if (det == 0.0)
                {
                    rUV = new IwVector2d(u, v);
                    return false;
                }
                double du = (-f * c + g * b) / det;
                double dv = (-g * a + f * b) / det;
                double newU = uRange.ClampValue(u + du);
                double newV = vRange.ClampValue(v + dv);
                double step = (su * (newU - u) + sv * (newV - v)).Length();
                u = newU;
                v = newV;
                if (step <= eps1)
                    break;
                if (iteration == 49)
                {
                    rUV = new IwVector2d(u, v);
                    return false;
                }
            }
            rUV = new IwVector2d(u, v);
            return true;
        }

        /// <summary>
        /// Draws a grid of numPoints x numPoints surface points, with the unit normals and the
        /// first partials (as short lines) when asked.
        /// </summary>
        internal void DrawPointGrid(int numPoints, bool drawNormals, bool drawDU, bool drawDV)
        {
            int n = Math.Max(numPoints, 2);
            var points = new List<IwVector3d>(n * n);
            IwExtent1d uRange = new IwExtent1d(m_uBasis.KnotVector[m_uBasis.m_degree], m_uBasis.KnotVector[m_uBasis.KnotVector.Count - 1 - m_uBasis.m_degree]);
            IwExtent1d vRange = new IwExtent1d(m_vBasis.KnotVector[m_vBasis.m_degree], m_vBasis.KnotVector[m_vBasis.KnotVector.Count - 1 - m_vBasis.m_degree]);
            Span<IwVector3d> data = stackalloc IwVector3d[4];
            var ders = new Span2d<IwVector3d>(data, 2, 2);
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    var uv = new IwVector2d(uRange.Evaluate((double)i / (n - 1)), vRange.Evaluate((double)j / (n - 1)));
                    Evaluate(uv, 1, true, true, true, ders);
                    IwVector3d p = ders[0, 0];
                    points.Add(p);
                    if (drawNormals)
                    {
                        IwVector3d normal = ders[1, 0].CrossProduct(ders[0, 1]);
                        if (normal.Length() > 0.0)
                            Gfx.DrawLine(p, p + normal.Unit());
                    }
                    if (drawDU)
                        Gfx.DrawLine(p, p + ders[1, 0]);
                    if (drawDV)
                        Gfx.DrawLine(p, p + ders[0, 1]);
                }
            }
            Gfx.DrawPoints(points);
        }

        /// <summary>
        /// Sweeps the section curve along the trajectory (SweepSurface1: sections placed in the
        /// trajectory's frames, or only translated when bDoTranslationalSweep, scaled by the scale
        /// curve's coordinates, then interpolated along the sweep). The number of sections starts
        /// at the trajectory's control point count and is doubled until the surface between the
        /// sections is within the tolerance of the exactly placed section (up to 256 sections).
        /// </summary>
        internal static void CreateSweptSurface(IwNurbsCurve sectionCurve, IwNurbsCurve trajectoryCurve, IwNurbsCurve optScaleCurve,
            bool bDoTranslationalSweep, double dApproximationTol, out IwNurbsSurface rpNewSurf)
        {
            rpNewSurf = null;
            VecValueFunc scaling = null;
            if (optScaleCurve != null)
            {
                var scaleSpline = new IwBSplineCurve(IwConstants.IW_SP_3D, optScaleCurve);
                scaling = (double t, out IwVector3d vector) => scaleSpline.EvaluatePoint(t, out vector);
            }
            int numberOfSections = Math.Max(trajectoryCurve.NumberControlPoints, trajectoryCurve.Degree + 1);
            while (true)
            {
                SweepSurface1(trajectoryCurve, sectionCurve, StandardZAxis, scaling, numberOfSections, bDoTranslationalSweep,
                    out List<double> _, out List<double> parameters, out IwVector4d[][] controlPoints);
                int numSections = controlPoints.Length;
                int numSection = controlPoints[0].Length;
                var vKnots = new List<double>(numSections + trajectoryCurve.Degree + 1);
                int vDegree = Math.Min(trajectoryCurve.Degree, numSections - 1);
                IwNurbsCurve.ComputeKnotVector(parameters, vDegree, false, false, vKnots);
                var hcp = new IwVector4d[numSection][];
                for (int i = 0; i < numSection; i++)
                {
                    hcp[i] = new IwVector4d[numSections];
                    for (int j = 0; j < numSections; j++)
                        hcp[i][j] = controlPoints[j][i];
                }
                var surface = new IwNurbsSurface(new List<double>(sectionCurve.KnotVector), vKnots, sectionCurve.Degree, vDegree, hcp);
                rpNewSurf = surface;
                if (numberOfSections >= 256 || my_sweep_error(surface, sectionCurve, trajectoryCurve, scaling, bDoTranslationalSweep, parameters) <= dApproximationTol)
                    return;
                numberOfSections *= 2;
            }
        }

        /// <summary>
        /// The largest distance, halfway between the section parameters, between the swept
        /// surface and the section placed exactly there (as SweepSurface1 places it).
        /// </summary>
        private static double my_sweep_error(IwNurbsSurface surface, IwNurbsCurve section, IwNurbsCurve trajectory, VecValueFunc scaling,
            bool translational, List<double> parameters)
        {
            var sectionSpline = new IwBSplineCurve(IwConstants.IW_SP_3D, section);
            var trajectorySpline = new IwBSplineCurve(IwConstants.IW_SP_3D, trajectory);
            IwExtent1d sectionInterval = sectionSpline.NaturalInterval;
            double worst = 0.0;
            for (int i = 0; i + 1 < parameters.Count; i++)
            {
                double t = 0.5 * (parameters[i] + parameters[i + 1]);
                trajectorySpline.Evaluate1st(t, true, out IwVector3d origin, out IwVector3d tangent);
                IwAxis2Placement frame;
                StandardZAxis(t, out IwVector3d zAxis);
                IwVector3d side = zAxis.CrossProduct(tangent);
                if (translational || side.Length() < 1e-10 || tangent.Length() < 1e-10)
                    frame = new IwAxis2Placement(origin, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0));
                else
                    frame = new IwAxis2Placement(origin, tangent, side);
                IwVector3d scale = new IwVector3d(1, 1, 1);
                if (scaling != null)
                {
                    scaling(t, out scale);
                    if (Math.Abs(scale.x) < 1e-10 || Math.Abs(scale.y) < 1e-10 || Math.Abs(scale.z) < 1e-10)
                        scale = new IwVector3d(1, 1, 1);
                }
                for (int k = 0; k <= 4; k++)
                {
                    double s = sectionInterval.Evaluate(k / 4.0);
                    sectionSpline.EvaluatePoint(s, out IwVector3d local);
                    IwVector3d exact = frame.TransformPoint(local.Multiply(scale));
                    surface.EvaluatePoint(new IwVector2d(s, t), out IwVector3d swept);
                    worst = Math.Max(worst, exact.DistanceBetween(swept));
                }
            }
            return worst;
        }

        /// <summary>
        /// The surface of revolution of the generator about the axis through the origin by the
        /// angle in degrees, counterclockwise about the axis (clockwise when bReverse) (The NURBS
        /// Book A8.1): each generator control point sweeps the rational quadratic arc of its
        /// distance from the axis (MakeNurbsCircle), weights multiplied. u runs around the axis
        /// (knots in degrees from 0), v along the generator.
        /// </summary>
        internal static void CreateSurfOfRevolution(IwNurbsCurve generator, IwVector3d origin, IwVector3d axis, double angleDeg,
            out IwNurbsSurface surface, bool bReverse)
        {
            surface = null;
            if (generator == null || !(axis.Length() > 0.0) || angleDeg == 0.0)
                return;
            IwVector3d z = axis.Unit();
            bool rational = generator.IsRational();
            int numV = generator.NumberControlPoints;
            IwVector4d[][] columns = null;
            List<double> uKnots = null;
            // A reference direction for control points on the axis.
            IwVector3d fallbackX = Math.Abs(z.x) < 0.9 ? new IwVector3d(1, 0, 0).CrossProduct(z).Unit() : new IwVector3d(0, 1, 0).CrossProduct(z).Unit();
            double sweep = Math.Abs(angleDeg);
            for (int j = 0; j < numV; j++)
            {
                double w = rational ? generator.Weights[j] : 1.0;
                IwVector3d p = w != 0.0 ? generator.ControlPoints[j] * (1.0 / w) : generator.ControlPoints[j];
                IwVector3d onAxis = origin + z * (p - origin).Dot(z);
                IwVector3d radial = p - onAxis;
                double radius = radial.Length();
                IwVector3d x = radius > 0.0 ? radial * (1.0 / radius) : fallbackX;
                IwVector3d y = z.CrossProduct(x);
                if (bReverse ^ (angleDeg < 0.0))
                    y = -y;
                var arc = new List<IwVector4d>();
                var knots = new List<double>();
                IwNurbsCurve.MakeNurbsCircle(onAxis, x, y, radius, 0.0, sweep, arc, knots, null);
                if (columns == null)
                {
                    columns = new IwVector4d[arc.Count][];
                    for (int i = 0; i < arc.Count; i++)
                        columns[i] = new IwVector4d[numV];
                    uKnots = knots;
                }
                for (int i = 0; i < arc.Count; i++)
                {
                    IwVector4d a = arc[i];
                    double weight = a.w * w;
                    // A point on the axis stays there along the whole arc.
                    IwVector3d point = radius > 0.0 ? new IwVector3d(a.x, a.y, a.z) : onAxis;
                    columns[i][j] = new IwVector4d(point.x * weight, point.y * weight, point.z * weight, weight);
                }
            }
            surface = new IwNurbsSurface(uKnots, new List<double>(generator.KnotVector), 2, generator.Degree, columns);
        }
    }
}
