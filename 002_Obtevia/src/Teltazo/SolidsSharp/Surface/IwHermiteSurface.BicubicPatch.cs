namespace Teltazo.SolidsSharp.Surface;

using System;
using System.Collections.Generic;
using Core;
using Obtevia.Utils;

/// <summary>
/// The bicubic Hermite patch: m_vP[i, j] is the corner at (u, v) = (i, j), m_vU[i, j] and
/// m_vV[i, j] its u and v derivatives, and the twists (mixed derivatives) are m_vCU0 at (0, 0),
/// m_vCU1 at (1, 0), m_vDU0 at (0, 1) and m_vDU1 at (1, 1). The point is
/// sum over a, b of h_a(u) h_b(v) G[a, b], h the cubic Hermite basis (values at 0 and 1, then
/// derivatives at 0 and 1) and G the geometry matrix of those data. Editing operations go through
/// the equivalent cubic Bezier net.
/// </summary>
public partial class IwHermiteSurface
{
    /// <summary>A patch with every corner datum zero.</summary>
    public IwHermiteSurface()
    {
        m_vP = new IwVector3d[2, 2];
        m_vU = new IwVector3d[2, 2];
        m_vV = new IwVector3d[2, 2];
    }

    /// <summary>The patch of the corner points, first derivatives and twists ([i, j] at (u, v) = (i, j)).</summary>
    public IwHermiteSurface(IwVector3d[,] corners, IwVector3d[,] uDerivatives, IwVector3d[,] vDerivatives, IwVector3d[,] twists) : this()
    {
        SetCornerData(corners, uDerivatives, vDerivatives, twists);
    }

    /// <summary>The patch equal to the cubic Bezier patch.</summary>
    public IwHermiteSurface(IwCubicBezierSurface bezier) : this()
    {
        var net = new IwVector3d[4, 4];
        for (int iu = 0; iu < 4; iu++)
            for (int iv = 0; iv < 4; iv++)
                net[iu, iv] = bezier.m_vP[iv, iu];
        SetFromBezier(net);
    }

    /// <summary>A copy.</summary>
    public IwHermiteSurface(IwHermiteSurface source) : this()
    {
        SetFromBezier(source.ToBezier());
    }

    protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwHermiteSurface(this);

    /// <summary>Sets the corner data ([i, j] at (u, v) = (i, j)).</summary>
    public void SetCornerData(IwVector3d[,] corners, IwVector3d[,] uDerivatives, IwVector3d[,] vDerivatives, IwVector3d[,] twists)
    {
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                m_vP[i, j] = corners[i, j];
                m_vU[i, j] = uDerivatives[i, j];
                m_vV[i, j] = vDerivatives[i, j];
            }
        }
        m_vCU0 = twists[0, 0];
        m_vCU1 = twists[1, 0];
        m_vDU0 = twists[0, 1];
        m_vDU1 = twists[1, 1];
    }

    private IwVector3d[,] my_twists()
    {
        var t = new IwVector3d[2, 2];
        t[0, 0] = m_vCU0;
        t[1, 0] = m_vCU1;
        t[0, 1] = m_vDU0;
        t[1, 1] = m_vDU1;
        return t;
    }

    /// <summary>
    /// The geometry matrix G[a, b]: a (and b) 0, 1 pick the value at u (v) = 0, 1 and 2, 3 the
    /// u (v) derivative at 0, 1.
    /// </summary>
    private IwVector3d[,] my_geometry()
    {
        var twist = my_twists();
        var g = new IwVector3d[4, 4];
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                g[i, j] = m_vP[i, j];
                g[i, j + 2] = m_vV[i, j];
                g[i + 2, j] = m_vU[i, j];
                g[i + 2, j + 2] = twist[i, j];
            }
        }
        return g;
    }

    /// <summary>
    /// The cubic Hermite basis functions and their derivative of the given order at t, in the
    /// order value at 0, value at 1, derivative at 0, derivative at 1.
    /// </summary>
    private static void my_basis(double t, int order, Span<double> h)
    {
        double t2 = t * t, t3 = t2 * t;
        switch (order)
        {
            case 0:
                h[0] = 2 * t3 - 3 * t2 + 1; h[1] = -2 * t3 + 3 * t2; h[2] = t3 - 2 * t2 + t; h[3] = t3 - t2;
                break;
            case 1:
                h[0] = 6 * t2 - 6 * t; h[1] = -6 * t2 + 6 * t; h[2] = 3 * t2 - 4 * t + 1; h[3] = 3 * t2 - 2 * t;
                break;
            case 2:
                h[0] = 12 * t - 6; h[1] = -12 * t + 6; h[2] = 6 * t - 4; h[3] = 6 * t - 2;
                break;
            case 3:
                h[0] = 12; h[1] = -12; h[2] = 6; h[3] = 6;
                break;
            default:
                h[0] = h[1] = h[2] = h[3] = 0.0;
                break;
        }
    }

    /// <inheritdoc/>
    public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
    {
        Span<IwVector3d> data = stackalloc IwVector3d[1];
        Evaluate(crUV, 0, 0, false, false, false, new Span2d<IwVector3d>(data, 1, 1));
        rPoint = data[0];
    }

    /// <inheritdoc/>
    public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
        bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
    {
        IwVector3d[,] g = my_geometry();
        Span<double> hu = stackalloc double[4];
        Span<double> hv = stackalloc double[4];
        for (int i = 0; i <= lHighestUDeriv; i++)
        {
            my_basis(crUV.x, i, hu);
            for (int j = 0; j <= lHighestVDeriv; j++)
            {
                my_basis(crUV.y, j, hv);
                var sum = new IwVector3d(0.0, 0.0, 0.0);
                for (int a = 0; a < 4; a++)
                    for (int b = 0; b < 4; b++)
                        sum = sum + g[a, b] * (hu[a] * hv[b]);
                aDerivatives[i, j] = sum;
            }
        }
    }

    /// <inheritdoc/>
    public override int GetDegree(IwSrfParamType eSurfParam) => 3;

    /// <summary>
    /// The cubic Bezier net [iu, iv] of the Hermite data: along each direction b0 = p0,
    /// b1 = p0 + d0/3, b2 = p1 - d1/3, b3 = p1, applied to rows and columns (the twists enter
    /// the inner points divided by 9).
    /// </summary>
    public static IwVector3d[,] HermiteToBezier(IwVector3d[,] corners, IwVector3d[,] uDerivatives, IwVector3d[,] vDerivatives, IwVector3d[,] twists)
    {
        var g = new IwVector3d[4, 4];
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                g[i, j] = corners[i, j];
                g[i, j + 2] = vDerivatives[i, j];
                g[i + 2, j] = uDerivatives[i, j];
                g[i + 2, j + 2] = twists[i, j];
            }
        }
        // M maps (p0, p1, d0, d1) to (b0, b1, b2, b3).
        double third = 1.0 / 3.0;
        double[,] m =
        {
            { 1, 0, 0, 0 },
            { 1, 0, third, 0 },
            { 0, 1, 0, -third },
            { 0, 1, 0, 0 },
        };
        var temp = new IwVector3d[4, 4];
        for (int r = 0; r < 4; r++)
        {
            for (int b = 0; b < 4; b++)
            {
                var sum = new IwVector3d(0.0, 0.0, 0.0);
                for (int a = 0; a < 4; a++)
                    if (m[r, a] != 0.0)
                        sum = sum + g[a, b] * m[r, a];
                temp[r, b] = sum;
            }
        }
        var net = new IwVector3d[4, 4];
        for (int r = 0; r < 4; r++)
        {
            for (int c = 0; c < 4; c++)
            {
                var sum = new IwVector3d(0.0, 0.0, 0.0);
                for (int b = 0; b < 4; b++)
                    if (m[c, b] != 0.0)
                        sum = sum + temp[r, b] * m[c, b];
                net[r, c] = sum;
            }
        }
        return net;
    }

    /// <summary>The equivalent cubic Bezier net, [iu, iv].</summary>
    public IwVector3d[,] ToBezier() => HermiteToBezier(m_vP, m_vU, m_vV, my_twists());

    /// <summary>
    /// Sets the Hermite data from a cubic Bezier net [iu, iv]: corners b00, b30, b03, b33,
    /// derivatives 3 (b1 - b0) and 3 (b3 - b2) along each direction, twists 9 times the
    /// mixed differences of the corner cells.
    /// </summary>
    protected void SetFromBezier(IwVector3d[,] net)
    {
        for (int i = 0; i < 2; i++)
        {
            int ci = 3 * i, ni = i == 0 ? 1 : 2;
            double su = i == 0 ? 3.0 : -3.0;
            for (int j = 0; j < 2; j++)
            {
                int cj = 3 * j, nj = j == 0 ? 1 : 2;
                double sv = j == 0 ? 3.0 : -3.0;
                m_vP[i, j] = net[ci, cj];
                m_vU[i, j] = (net[ni, cj] - net[ci, cj]) * su;
                m_vV[i, j] = (net[ci, nj] - net[ci, cj]) * sv;
            }
        }
        m_vCU0 = (net[1, 1] - net[1, 0] - net[0, 1] + net[0, 0]) * 9.0;
        m_vCU1 = (net[3, 1] - net[3, 0] - net[2, 1] + net[2, 0]) * 9.0;
        m_vDU0 = (net[1, 3] - net[1, 2] - net[0, 3] + net[0, 2]) * 9.0;
        m_vDU1 = (net[3, 3] - net[3, 2] - net[2, 3] + net[2, 2]) * 9.0;
    }

    /// <summary>
    /// The control points of the cubic (Bezier points p) restricted to [a, b] and
    /// reparameterized to [0, 1]: the blossom values f(a..a, b..b).
    /// </summary>
    private static void my_restrict(Span<IwVector3d> p, double a, double b)
    {
        Span<IwVector3d> result = stackalloc IwVector3d[4];
        Span<IwVector3d> work = stackalloc IwVector3d[4];
        for (int k = 0; k < 4; k++)
        {
            p.CopyTo(work);
            // Blossom arguments: 3 - k times a, k times b.
            for (int level = 1; level <= 3; level++)
            {
                double t = level <= 3 - k ? a : b;
                for (int r = 0; r <= 3 - level; r++)
                    work[r] = work[r] * (1.0 - t) + work[r + 1] * t;
            }
            result[k] = work[0];
        }
        result.CopyTo(p);
    }

    /// <summary>The net restricted to [u0, u1] x [v0, v1] and reparameterized to [0, 1] x [0, 1].</summary>
    private static IwVector3d[,] my_restrict_net(IwVector3d[,] net, double u0, double u1, double v0, double v1)
    {
        var result = (IwVector3d[,])net.Clone();
        Span<IwVector3d> line = stackalloc IwVector3d[4];
        if (u0 != 0.0 || u1 != 1.0)
        {
            for (int iv = 0; iv < 4; iv++)
            {
                for (int iu = 0; iu < 4; iu++)
                    line[iu] = result[iu, iv];
                my_restrict(line, u0, u1);
                for (int iu = 0; iu < 4; iu++)
                    result[iu, iv] = line[iu];
            }
        }
        if (v0 != 0.0 || v1 != 1.0)
        {
            for (int iu = 0; iu < 4; iu++)
            {
                for (int iv = 0; iv < 4; iv++)
                    line[iv] = result[iu, iv];
                my_restrict(line, v0, v1);
                for (int iv = 0; iv < 4; iv++)
                    result[iu, iv] = line[iv];
            }
        }
        return result;
    }

    /// <summary>The patch as a single-span bicubic B-spline surface on [0, 1] x [0, 1].</summary>
    private IwBSplineSurface my_spline()
    {
        IwVector3d[,] net = ToBezier();
        var knots = new List<double> { 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 1.0, 1.0 };
        var nurb = new IwNurbsSurface(knots, new List<double>(knots), 3, 3, net);
        return new IwBSplineSurface(nurb, false);
    }

    /// <summary>
    /// Splits at the parameter into two patches (each again on the unit square) covering
    /// [0, t] and [t, 1] of the direction.
    /// </summary>
    public override void SplitAt(double dParam, IwSrfParamType eSurfParam, out IwSurface rpLeftSurface, out IwSurface rpRightSurface)
    {
        IwVector3d[,] net = ToBezier();
        bool alongU = eSurfParam == IwSrfParamType.UDirection;
        var left = new IwHermiteSurface();
        left.SetFromBezier(alongU ? my_restrict_net(net, 0.0, dParam, 0.0, 1.0) : my_restrict_net(net, 0.0, 1.0, 0.0, dParam));
        var right = new IwHermiteSurface();
        right.SetFromBezier(alongU ? my_restrict_net(net, dParam, 1.0, 0.0, 1.0) : my_restrict_net(net, 0.0, 1.0, dParam, 1.0));
        rpLeftSurface = left;
        rpRightSurface = right;
    }

    /// <summary>Keeps the part over the domain, reparameterized to the unit square.</summary>
    public override void TrimWithDomain(IwExtent2d crTrimInterval)
    {
        using var _ = new EditScoper(this);
        SetFromBezier(my_restrict_net(ToBezier(), crTrimInterval.Min.x, crTrimInterval.Max.x, crTrimInterval.Min.y, crTrimInterval.Max.y));
    }

    /// <summary>
    /// Makes the polynomial patch over the given domain (which may reach outside the unit
    /// square, extending the patch) the new patch on the unit square.
    /// </summary>
    public override void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain) => TrimWithDomain(crNewSTEPUVDomain);

    /// <summary>Reverses a parameter direction (the points stay).</summary>
    public override void Reverse(IwSrfParamType eSurfParam)
    {
        using var _ = new EditScoper(this);
        IwVector3d[,] net = ToBezier();
        var reversed = new IwVector3d[4, 4];
        for (int iu = 0; iu < 4; iu++)
            for (int iv = 0; iv < 4; iv++)
                reversed[iu, iv] = eSurfParam == IwSrfParamType.UDirection ? net[3 - iu, iv] : net[iu, 3 - iv];
        SetFromBezier(reversed);
    }

    /// <summary>Exchanges the parameter directions.</summary>
    public override void SwapUV()
    {
        using var _ = new EditScoper(this);
        IwVector3d[,] net = ToBezier();
        var swapped = new IwVector3d[4, 4];
        for (int iu = 0; iu < 4; iu++)
            for (int iv = 0; iv < 4; iv++)
                swapped[iu, iv] = net[iv, iu];
        SetFromBezier(swapped);
    }

    /// <summary>Moves the patch: its Bezier control points are transformed (scaled first).</summary>
    public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
    {
        using var _ = new EditScoper(this);
        IwVector3d[,] net = ToBezier();
        for (int iu = 0; iu < 4; iu++)
        {
            for (int iv = 0; iv < 4; iv++)
            {
                IwVector3d p = net[iu, iv];
                if (cpOptScale.HasValue)
                    p = p.Multiply(cpOptScale.Value);
                net[iu, iv] = crRotateNMove.TransformPoint(p);
            }
        }
        SetFromBezier(net);
    }

    /// <summary>The mirror image of the patch in the plane.</summary>
    public override IwSurface CreateMirrorSurface(in IwAxis2Placement crMirrorPlane)
    {
        IwVector3d[,] net = ToBezier();
        for (int iu = 0; iu < 4; iu++)
            for (int iv = 0; iv < 4; iv++)
                net[iu, iv] = crMirrorPlane.MirrorPoint(net[iu, iv]);
        var mirrored = new IwHermiteSurface();
        mirrored.SetFromBezier(net);
        return mirrored;
    }
}

/// <summary>
/// A cubic Bezier patch on [0, 1] x [0, 1]: m_vP[iv, iu] is the control point with index iu
/// along u and iv along v.
/// </summary>
public class IwCubicBezierSurface
{
    public IwVector3d[,] m_vP = new IwVector3d[4, 4];

    /// <summary>The point at (u, v): the Bernstein combination of the control points.</summary>
    public IwVector3d EvaluatePoint(IwVector2d uv)
    {
        Span<double> bu = stackalloc double[4];
        Span<double> bv = stackalloc double[4];
        my_bernstein(uv.x, bu);
        my_bernstein(uv.y, bv);
        var sum = new IwVector3d(0.0, 0.0, 0.0);
        for (int iv = 0; iv < 4; iv++)
            for (int iu = 0; iu < 4; iu++)
                sum = sum + m_vP[iv, iu] * (bu[iu] * bv[iv]);
        return sum;
    }

    private static void my_bernstein(double t, Span<double> b)
    {
        double s = 1.0 - t;
        b[0] = s * s * s;
        b[1] = 3.0 * t * s * s;
        b[2] = 3.0 * t * t * s;
        b[3] = t * t * t;
    }

    /// <summary>The patch as a Hermite surface.</summary>
    public IwHermiteSurface ToHermiteSurface() => new IwHermiteSurface(this);
}
