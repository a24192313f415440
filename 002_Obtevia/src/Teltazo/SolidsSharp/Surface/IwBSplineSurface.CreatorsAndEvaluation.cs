using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwBSplineSurface
    {
        /// <summary>
        /// The partial derivatives of the NURBS (see IwNurbsSurface.Evaluate).
        /// </summary>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            EvaluateSimple(crUV, lHighestUDeriv, lHighestVDeriv, bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
        }

        /// <summary>
        /// A surface from its degrees, control points [u, v] (Euclidean), the distinct knots of
        /// each direction with their multiplicities, optional weights and an optional trim
        /// domain. With clampEnds, end knots given with a multiplicity of the degree are raised
        /// to degree + 1 (a clamped surface needs one more).
        /// </summary>
        public static void CreateCanonical(int lUDegree, int lVDegree, IwVector3d[,] crControlPoints,
            IList<int> crUKnotMultiplicities, IList<int> crVKnotMultiplicities, IList<double> crUKnots, IList<double> crVKnots,
            IwKnotType eKnotType, double[,] cpOptWeights, IwExtent2d? cpOptTrimDomain, out IwBSplineSurface rpNewBSplineSurface,
            bool clampEnds = true)
        {
            var uMults = new List<int>(crUKnotMultiplicities);
            var vMults = new List<int>(crVKnotMultiplicities);
            if (clampEnds)
            {
                my_clamp_multiplicities(uMults, lUDegree, crControlPoints.GetLength(0));
                my_clamp_multiplicities(vMults, lVDegree, crControlPoints.GetLength(1));
            }
            // The NURBS stores rational control points weighted (w P).
            IwVector3d[,] controlPoints = crControlPoints;
            if (cpOptWeights != null)
            {
                controlPoints = (IwVector3d[,])crControlPoints.Clone();
                for (int i = 0; i < controlPoints.GetLength(0); i++)
                    for (int j = 0; j < controlPoints.GetLength(1); j++)
                        controlPoints[i, j] = controlPoints[i, j] * cpOptWeights[i, j];
            }
            IwNurbsSurface.CreateCanonical(lUDegree, lVDegree, controlPoints, uMults, vMults, new List<double>(crUKnots),
                new List<double>(crVKnots), cpOptWeights, cpOptTrimDomain, out IwNurbsSurface nurb);
            rpNewBSplineSurface = new IwBSplineSurface(nurb, false);
            rpNewBSplineSurface.m_eUKnotType = eKnotType;
            rpNewBSplineSurface.m_eVKnotType = eKnotType;
            if (cpOptTrimDomain.HasValue && !rpNewBSplineSurface.NaturalUVDomain.IsContainedBy(cpOptTrimDomain.Value, 1e-12))
                rpNewBSplineSurface.TrimWithDomain(cpOptTrimDomain.Value);
        }

        /// <summary>
        /// Raises the end multiplicities from the degree to degree + 1 when that is what makes
        /// the knot count fit the control point count.
        /// </summary>
        private static void my_clamp_multiplicities(List<int> mults, int degree, int numControlPoints)
        {
            int total = 0;
            foreach (int m in mults)
                total += m;
            if (mults.Count >= 2 && total == numControlPoints + degree - 1 && mults[0] == degree && mults[mults.Count - 1] == degree)
            {
                mults[0] = degree + 1;
                mults[mults.Count - 1] = degree + 1;
            }
        }

        /// <summary>
        /// The surface swept by revolving the curve about the axis through the origin by the
        /// angle (degrees; clockwise when bReverse): u runs around the axis (a rational quadratic
        /// arc, knots in degrees) and v along the curve.
        /// </summary>
        public static IwBSplineSurface CreateSurfOfRevolution(IwBSplineCurve crCurve, IwVector3d crOrigin, IwVector3d crAxis,
            double dAngleDeg, bool bReverse = false)
        {
            if (crCurve == null)
                return null;
            IwNurbsSurface.CreateSurfOfRevolution(crCurve.NurbsCurve, crOrigin, crAxis, dAngleDeg, out IwNurbsSurface nurb, bReverse);
            return nurb != null ? new IwBSplineSurface(nurb, false) : null;
        }

        /// <summary>
        /// Blends the corner bounded by the curves (with their orientations, the surfaces they lie
        /// on and their UV curves there) with the surfaces of IwBlendSurface.CreateCornerBlend,
        /// rails synchronized.
        /// </summary>
        public static void CreateCornerBlend(List<IwCurve> cr3DCurves, List<IwOrientationType> crCurveOrients, List<IwBSplineCurve> crUVCurves,
            List<IwSurface> crSurfaces, double dApproximationTol, double dTangencyTolRadians, List<IwSurface> rBlendSurfaces)
        {
            var newBoundaries = new List<IwBSplineCurve>();
            Construction.IwBlendSurface.CreateCornerBlend(cr3DCurves, crCurveOrients, crUVCurves, crSurfaces, dApproximationTol,
                dTangencyTolRadians, false, true, null, rBlendSurfaces, newBoundaries, out _);
        }

        /// <summary>
        /// Whether the surface is an extrusion (a curve moved along a fixed vector) within the
        /// tolerance: either direction whose iso curves are parallel equal lines; newSurface is
        /// then the extrusion of the first iso curve of the other direction.
        /// </summary>
        public bool IsNurbSurfaceSurfOfExtrusion(out IwSurface newSurface, double tol)
        {
            newSurface = null;
            IwExtent2d domain = NaturalUVDomain;
            foreach (IwSrfParamType direction in new[] { IwSrfParamType.VDirection, IwSrfParamType.UDirection })
            {
                // The rulings run along 'direction': the iso curves at fixed values of the other
                // parameter must all be the same segment vector.
                bool alongV = direction == IwSrfParamType.VDirection;
                IwVector3d? vector = null;
                bool ok = true;
                for (int i = 0; i <= 8 && ok; i++)
                {
                    double t = i / 8.0;
                    IwVector2d start = alongV ? new IwVector2d(domain.Min.x + t * (domain.Max.x - domain.Min.x), domain.Min.y)
                                              : new IwVector2d(domain.Min.x, domain.Min.y + t * (domain.Max.y - domain.Min.y));
                    IwVector2d end = alongV ? new IwVector2d(start.x, domain.Max.y) : new IwVector2d(domain.Max.x, start.y);
                    EvaluatePoint(start, out IwVector3d p0);
                    EvaluatePoint(end, out IwVector3d p1);
                    IwVector3d segment = p1 - p0;
                    vector ??= segment;
                    if ((segment - vector.Value).Length() > tol)
                        ok = false;
                    for (int k = 1; k < 4 && ok; k++)
                    {
                        double s = k / 4.0;
                        IwVector2d mid = alongV ? new IwVector2d(start.x, domain.Min.y + s * (domain.Max.y - domain.Min.y))
                                                : new IwVector2d(domain.Min.x + s * (domain.Max.x - domain.Min.x), start.y);
                        EvaluatePoint(mid, out IwVector3d pm);
                        IwVector3d expected = p0 + vector.Value * s;
                        if (pm.DistanceBetween(expected) > tol)
                            ok = false;
                    }
                }
                if (!ok || !vector.HasValue || !(vector.Value.Length() > tol))
                    continue;
                CreateIsoParametricCurve(alongV ? IwSrfParamType.VDirection : IwSrfParamType.UDirection,
                    alongV ? domain.Min.y : domain.Min.x, tol, out IwCurve generator);
                if (generator == null)
                    continue;
                // The generator keeps its parameter; the extrusion runs over [0, 1].
                IwExtent1d genInterval = generator.NaturalInterval;
                var genRange = new IwPeriodicExtent1d(genInterval.Min, genInterval.Max);
                var extrusionRange = new IwPeriodicExtent1d(0.0, 1.0);
                var uvDomain = alongV ? new IwPeriodicUVDomain(genRange, extrusionRange) : new IwPeriodicUVDomain(extrusionRange, genRange);
                var extrusion = new IwSurfOfExtrusion(generator, vector.Value, uvDomain, !alongV);
                newSurface = extrusion;
                return true;
            }
            return false;
        }
    }
}
