using System;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Surface
{
    public abstract partial class IwSurface
    {
        /// <summary>
        /// The surface's whole parameter domain; each surface type gives its own.
        /// </summary>
        public abstract IwExtent2d NaturalUVDomain { get; }

        /// <summary>
        /// Evaluates the point and the unit normal (Su x Sv) at <paramref name="uv"/>. Where the
        /// first derivatives are parallel (a pole or a degenerate edge) the normal is taken a
        /// little inside the domain, where it is defined.
        /// </summary>
        public virtual void EvaluateNormal(IwVector2d uv, bool bUFromLeft, bool bVFromLeft, out IwVector3d rSurfacePoint, out IwVector3d rSurfaceNormal)
        {
            Span<IwVector3d> derivatives = stackalloc IwVector3d[4];
            var grid = new Span2d<IwVector3d>(derivatives, 2, 2);
            Evaluate(uv, 1, 1, bUFromLeft, bVFromLeft, false, grid);
            rSurfacePoint = grid[0, 0];
            rSurfaceNormal = grid[1, 0].CrossProduct(grid[0, 1]);
            // A derivative that vanishes at a pole keeps rounding noise, so the cross product is
            // measured against the derivatives' size rather than against zero.
            double size = Math.Max(grid[1, 0].Length(), grid[0, 1].Length());
            if (rSurfaceNormal.Length() > 1.0e-12 * size * size && rSurfaceNormal.Unitize() == IwStatus.Success)
                return;

            var domain = NaturalUVDomain;
            var towardsMid = domain.Mid - uv;
            double step = 1.0e-6 * Math.Max(domain.Max.x - domain.Min.x, domain.Max.y - domain.Min.y);
            if (towardsMid.Unitize() != IwStatus.Success || step <= 0.0)
                return;
            Evaluate(uv + step * towardsMid, 1, 1, bUFromLeft, bVFromLeft, false, grid);
            rSurfaceNormal = grid[1, 0].CrossProduct(grid[0, 1]);
            rSurfaceNormal.Unitize();
        }

        /// <summary>
        /// True when the surface over <paramref name="crUVDomain"/> closes up in the given
        /// direction: the points at the domain's two ends in that direction coincide, within the
        /// tolerance, all along the other direction.
        /// </summary>
        public virtual bool IsClosed(IwExtent2d crUVDomain, IwSrfParamType eSurfParam, double? pdOptTolerance)
        {
            double tolerance = pdOptTolerance ?? 1.0e-10;
            const int samples = 7;
            bool inU = eSurfParam == IwSrfParamType.UDirection;
            for (int i = 0; i < samples; i++)
            {
                double t = (double)i / (samples - 1);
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
                EvaluatePoint(start, out var startPoint);
                EvaluatePoint(end, out var endPoint);
                if (startPoint.DistanceBetween(endPoint) > tolerance)
                    return false;
            }
            return true;
        }
    }
}
