using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation of the offset surface O = S + d N (S the base surface, N its unit normal
    /// Su x Sv / |Su x Sv|, d the offset distance) with its partial derivatives, the STEP domain
    /// adjustment and the cubic Bezier approximation of a region.
    /// </summary>
    public partial class IwOffsetSurface
    {
        /// <summary>
        /// The surface to evaluate the base at, and the parameter to use there: the base inside
        /// its domain (analytic bases everywhere); outside it the extended base, built on demand
        /// (when extension is allowed) from the base's spline form, or over an analytic base the
        /// offset's domain widened to the point; otherwise the parameter is brought back by whole
        /// periods in periodic directions and clamped to the domain.
        /// </summary>
        private IwSurface my_evaluation_surface(ref IwVector2d uv)
        {
            IwExtent2d domain = m_crSurface.NaturalUVDomain;
            const double tol = 1e-10;
            bool bInside = domain.ContainsPoint2d(uv, tol);
            if (bInside || m_crSurface is IwAnalyticSurface)
            {
                // An analytic base reaches past its domain: with extension allowed, the offset's
                // domain grows to take the point in (in the directions that are not periodic).
                IwExtent2d current = !bInside && m_bAllowExtension ? NaturalUVDomain : domain;
                if (!bInside && m_bAllowExtension && !current.ContainsPoint2d(uv, tol))
                {
                    var min = new IwVector2d(m_bIsPeriodicOnU ? current.Min.x : Math.Min(current.Min.x, uv.x),
                        m_bIsPeriodicOnV ? current.Min.y : Math.Min(current.Min.y, uv.y));
                    var max = new IwVector2d(m_bIsPeriodicOnU ? current.Max.x : Math.Max(current.Max.x, uv.x),
                        m_bIsPeriodicOnV ? current.Max.y : Math.Max(current.Max.y, uv.y));
                    _optExtendedAnalyticUVDomain = new IwPeriodicUVDomain(new IwExtent2d(min, max, false));
                }
                return m_crSurface;
            }
            if (m_pExtendedSurface != null && m_pExtendedSurface.NaturalUVDomain.ContainsPoint2d(uv, tol))
                return m_pExtendedSurface;
            if (m_bAllowExtension)
            {
                IwBSplineSurface spline = m_pExtendedSurface as IwBSplineSurface ?? m_crSurface as IwBSplineSurface
                    ?? m_crSurface.GetSplineRepresentation();
                if (spline != null)
                {
                    my_extend_surface(spline, domain.DiagonalVector, uv, m_bIsPeriodicOnU, m_bIsPeriodicOnV, out IwBSplineSurface extended);
                    if (extended != null)
                    {
                        m_pExtendedSurface = extended;
                        extended.OwningSurface = this;
                        if (extended.NaturalUVDomain.ContainsPoint2d(uv, tol))
                            return extended;
                    }
                }
            }
            IwVector2d size = domain.DiagonalVector;
            if (m_bIsPeriodicOnU && size.x > 0.0)
                uv.x -= Math.Floor((uv.x - domain.Min.x) / size.x) * size.x;
            if (m_bIsPeriodicOnV && size.y > 0.0)
                uv.y -= Math.Floor((uv.y - domain.Min.y) / size.y) * size.y;
            uv = domain.ClampPoint2d(uv);
            return m_crSurface;
        }

        /// <summary>
        /// The offset's partial derivatives up to the given orders: the base's derivatives one
        /// order higher in each direction (its simple evaluation when bSimple), the normal's
        /// derivatives from them (UnitNormalDerivatives), O[i, j] = S[i, j] + d N[i, j]. Where the
        /// normal vanishes (a pole or a degenerate edge) the normal is taken a little way towards
        /// the middle of the domain and its derivatives as zero.
        /// </summary>
        private void EvaluateGeneral(bool bSimple, IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv,
            bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            IwVector2d uv = crUV;
            IwSurface surface = my_evaluation_surface(ref uv);
            int rows = lHighestUDeriv + 2, cols = lHighestVDeriv + 2;
            Span<IwVector3d> sData = stackalloc IwVector3d[rows * cols];
            var s = new Span2d<IwVector3d>(sData, rows, cols);
            if (bSimple)
                surface.EvaluateSimple(uv, lHighestUDeriv + 1, lHighestVDeriv + 1, bUFromLeft, bVFromLeft, false, s);
            else
                surface.Evaluate(uv, lHighestUDeriv + 1, lHighestVDeriv + 1, bUFromLeft, bVFromLeft, false, s);

            Span<IwVector3d> nData = stackalloc IwVector3d[(lHighestUDeriv + 1) * (lHighestVDeriv + 1)];
            var normal = new Span2d<IwVector3d>(nData, lHighestUDeriv + 1, lHighestVDeriv + 1);
            if (!UnitNormalDerivatives(s, lHighestUDeriv, lHighestVDeriv, normal))
            {
                for (int i = 0; i <= lHighestUDeriv; i++)
                    for (int j = 0; j <= lHighestVDeriv; j++)
                        normal[i, j] = IwVector3d.Zero;
                normal[0, 0] = my_normal_near(surface, uv);
            }
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = s[i, j] + normal[i, j] * m_dOffsetDistance;
        }

        /// <summary>
        /// The unit normal of the surface near a point where it vanishes: evaluated at points
        /// moved towards the middle of the domain by growing fractions of its size.
        /// </summary>
        private static IwVector3d my_normal_near(IwSurface surface, IwVector2d uv)
        {
            IwExtent2d domain = surface.NaturalUVDomain;
            IwVector2d mid = domain.Mid;
            for (double fraction = 1e-7; fraction < 0.5; fraction *= 10.0)
            {
                var moved = new IwVector2d(uv.x + (mid.x - uv.x) * fraction, uv.y + (mid.y - uv.y) * fraction);
                surface.Evaluate1stDerivatives(moved, false, false, out _, out IwVector3d du, out IwVector3d dv);
                IwVector3d n = du.CrossProduct(dv);
                double length = n.Length();
                if (length > 1e-14 * (du.Length() * dv.Length()) && length > 0.0)
                    return n * (1.0 / length);
            }
            return IwVector3d.Zero;
        }

        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            Span<IwVector3d> data = stackalloc IwVector3d[1];
            EvaluateGeneral(false, crUV, 0, 0, false, false, false, new Span2d<IwVector3d>(data, 1, 1));
            rPoint = data[0];
        }

        /// <summary>
        /// Adjusts the STEP domain of the base surface (and of the extended one, if any); the
        /// offset follows the base's parameters.
        /// </summary>
        public override void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain)
        {
            using var _ = new EditScoper(this);
            m_crSurface.AdjustSTEPUVDomain(crNewSTEPUVDomain);
            m_pExtendedSurface?.AdjustSTEPUVDomain(crNewSTEPUVDomain);
        }

        /// <summary>
        /// The bicubic patch that matches the offset at the four corners of the region in
        /// position, first derivatives and twist (a Hermite patch in the region's parameters
        /// scaled to [0, 1]), as a cubic Bezier control net.
        /// </summary>
        public void ComputeCubicBezierApprox(IwExtent2d crRegion, IwCubicBezierSurface rFitSurface)
        {
            IwVector2d size = crRegion.DiagonalVector;
            var corners = new IwVector3d[2, 2];
            var du = new IwVector3d[2, 2];
            var dv = new IwVector3d[2, 2];
            var twist = new IwVector3d[2, 2];
            Span<IwVector3d> data = stackalloc IwVector3d[4];
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    var uv = new IwVector2d(i == 0 ? crRegion.Min.x : crRegion.Max.x, j == 0 ? crRegion.Min.y : crRegion.Max.y);
                    var d = new Span2d<IwVector3d>(data, 2, 2);
                    // From inside the region at each corner.
                    EvaluateGeneral(false, uv, 1, 1, i == 1, j == 1, false, d);
                    corners[i, j] = d[0, 0];
                    du[i, j] = d[1, 0] * size.x;
                    dv[i, j] = d[0, 1] * size.y;
                    twist[i, j] = d[1, 1] * (size.x * size.y);
                }
            }
            IwVector3d[,] net = IwHermiteSurface.HermiteToBezier(corners, du, dv, twist);
            for (int iu = 0; iu < 4; iu++)
                for (int iv = 0; iv < 4; iv++)
                    rFitSurface.m_vP[iv, iu] = net[iu, iv];
        }
    }
}
