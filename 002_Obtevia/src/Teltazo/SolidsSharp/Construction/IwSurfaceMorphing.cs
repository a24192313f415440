using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwSurfaceMorphing : IwAdvancedSurfacing
    {
        #region Public Fields

        // Flag to determine if we should fit over the run/data or over a shape.
        public bool m_bMorphing;

        // U-Degree of surface.
        public int m_lUDegree;

        // V-Degree of surface.
        public int m_lVDegree;

        // Number of knots in U.
        public int m_lNumUKnots;

        // Number of knots in V.
        public int m_lNumVKnots;

        //Energy to use in non-variational fit surface
        public IwVector3d m_vEnergy;

        //Below is for variational fit surface

        // Stretching stiffness factor 0 <= alpha <= inf
        // 0 - no stretching allowed, no minimization
        //
        // Bending stiffness factor 0 <= beta <= inf
        // 0 - no bending allowed, no minimization
        public IwVariationalSurface m_varSurface;

        //The below scale factors are used by the variational surface fit
        public double m_curvePenaltyScale;

        //The below scale factors are used by the variational surface fit
        public double m_pointPenaltyScale;

        // If we get points from the cloud use these tolerances
        public double m_pointTolerance;

        // If we get curves from the cloud use these tolerances
        public double m_curveTolerance;

        //Added these flags for adaptive knot vertical loft variational surface
        public bool m_bAddaptiveKnots;
        public double m_specialPenaltyScale;
        #endregion Public Fields

        #region Public Properties

        public bool CheckPointAccuracy { get; set; }

        public double MaxSurfKnotSpacing { get; set; }

        public double PenaltyValue { get; set; }

        /// <summary>
        /// Use this to change the number of subdivisions used with the variational surface 
        /// </summary>
        public int SubdLevel { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public IwSurfaceMorphing(double pointTolerance, double curveTolerance, double pointPenaltyScale, double curvePenaltyScale, double specialPenaltyScale,
            double dG1AngleToleranceDeg, double dG2RadialTolerance, double dG3VectorTolerance, bool bFixGaps, double dMaxGapSize)
            : base(curveTolerance, dG1AngleToleranceDeg, dG2RadialTolerance, dG3VectorTolerance)
        {
            m_pointTolerance = pointTolerance;
            m_curveTolerance = curveTolerance;
            m_pointPenaltyScale = pointPenaltyScale;
            m_curvePenaltyScale = curvePenaltyScale;

            m_bMorphing = false;
            m_lVDegree = 3;
            m_lUDegree = 3;

            m_lNumUKnots = 20;
            m_lNumVKnots = 20;

            m_vEnergy = new IwVector3d(0.0, 0.8, 0.2);

            // The per-type scale factors multiply this value, e.g. a point scale of 0.01 gives a
            // point penalty of 1.0e3.
            PenaltyValue = 1.0e5;

            CheckPointAccuracy = true;
            // Practically no upper limit on knot spacing unless a caller sets one.
            MaxSurfKnotSpacing = 1.7976931348623158e+307;

            m_specialPenaltyScale = specialPenaltyScale;
        }
        #endregion Public Constructors


        //---------------VARIATIONAL SURFACE-------------
        public int CreateSurfaceAdvanced2_PointsOnly(IwSurface pSurface, double d3DTolerance)
        {
            // Both advanced setups force degree 3 and start with degree+1 knots, i.e. 4, letting
            // adaptive knot insertion grow the surface.
            m_lUDegree = 3;
            m_varSurface = new IwVariationalSurface(m_lUDegree, 1, m_lUDegree + 1,
                m_lUDegree + 1, pSurface, d3DTolerance, false);

            // The points-only setup uses fixed penalties and ignores PenaltyValue and the scale
            // fields.
            m_varSurface.m_curvePenaltyValue = 1.0e3;
            m_varSurface.m_pointPenaltyValue = 1.0e3;

            // Line method can work on curve constraints as well as point data.  This indicates the
            // number of points to take from the curve input
            m_varSurface.NumQuadraturePoints = 3;

            m_varSurface.CurveApproxTolerance = d3DTolerance;

            // Only bending is minimised here; stretching and change in bend carry no stiffness.
            m_varSurface.m_alphaStreatchingStiffness = 0.0;
            m_varSurface.m_betaBendingStiffness = 1.0;
            m_varSurface.m_gammaChangeInBend = 0.0;

            m_varSurface.MaximumSubdivisionLevel = this.SubdLevel;

            m_bAddaptiveKnots = true;

            return 0;
        }

        public int CreateSurfaceAdvanced2(IwSurface pSurface, double curveApproxTol, double pointApproxTol, double angleToleranceDeg)
        {
            m_lUDegree = 3;
            m_varSurface = new IwVariationalSurface(m_lUDegree, 1, m_lUDegree + 1,
                m_lUDegree + 1, pSurface, curveApproxTol, false);

            m_varSurface.AngleToleranceDeg = angleToleranceDeg;
            m_varSurface.NumQuadraturePoints = 3;

            // Penalties are scale times PenaltyValue, so changing PenaltyValue later only takes
            // effect on the next call to this method.
            m_varSurface.m_curvePenaltyValue = m_curvePenaltyScale * PenaltyValue;
            m_varSurface.m_pointPenaltyValue = m_pointPenaltyScale * PenaltyValue;

            m_varSurface.MaximumSubdivisionLevel = this.SubdLevel;

            m_varSurface.CurveApproxTolerance = curveApproxTol;
            m_varSurface.PointApproxTolerance = pointApproxTol;

            m_varSurface.m_alphaStreatchingStiffness = 0.0;
            m_varSurface.m_betaBendingStiffness = 1.0;
            m_varSurface.m_gammaChangeInBend = 0.0;
            m_bAddaptiveKnots = true;

            m_varSurface.CheckPointAccuracy = this.CheckPointAccuracy;
            m_varSurface.MaxSurfKnotSpace = this.MaxSurfKnotSpacing;

            m_varSurface.m_specialPenaltyValue = m_specialPenaltyScale * PenaltyValue;

            return 0;
        }
        public int CreateSurfaceStandard2(IwSurface pSurface)
        {
            // m_lNumUKnots is used for both directions, so m_lNumVKnots does not affect this
            // surface.
            m_varSurface = new IwVariationalSurface(m_lUDegree, 1, m_lNumUKnots, m_lNumUKnots,
                pSurface, m_d3DTolerance, false);

            // Only the x and y energy terms are used; the z component of m_vEnergy is not passed
            // on.
            m_varSurface.m_alphaStreatchingStiffness = m_vEnergy.x;
            m_varSurface.m_betaBendingStiffness = m_vEnergy.y;

            // Fixed knot counts here, so the final solve runs without adaptive knots.
            m_bAddaptiveKnots = false;
            return 0;
        }
        /// <summary>
        /// This function is used to sample curves and support them with points that have
        /// position only, using a projection surface.
        /// This gets used initially once with the point rundata, and subsequently with 
        /// the plane-strip intersections as we look for any points outside already made 
        /// constraints.
        /// </summary>
        public int AddPointConstraints2(List<IwVector3d> r3DPoints, List<IwVector3d> rPointNormals, bool useNormalConstraints,
            bool filterWithNormals, double pointWeight, double normalWeight, List<double> normalAngles, bool AddToSpecialPointConstraints = false)
        {
            // normalAngles is cleared first, so after the call it holds one angle per non-vertex
            // point that passed the filters, not one per input point.
            normalAngles.Clear();
            // The pooled list of six is refilled by each GlobalPointSolve call, so only
            // solutions[0] from the current point is read.
            using (ObjectPool.CheckoutList(6, out List<IwSolution> solutions))
            {
                double curveAppoxTol = m_varSurface.CurveApproxTolerance;
                IwSurface sourceSurface = m_varSurface.ProjectionSurface;
                for (int i = 0; i < r3DPoints.Count; i++)
                {
                    IwVector3d r3DPoint = r3DPoints[i];
                    IwVector3d pntNorm = new IwVector3d(0, 0, 0);
                    if (rPointNormals != null && rPointNormals.Count > i)
                    {
                        pntNorm = rPointNormals[i];
                    }
                    bool isVertex = false;
                    // A normal shorter than the zero tolerance, or one missing because
                    // rPointNormals is null or shorter than r3DPoints, marks the point as a
                    // vertex: it is never filtered by normal and only a position constraint is
                    // added.
                    if (pntNorm.LengthSquared() < IwMath.ZERO_TOLERANCE_SQ)
                    {
                        isVertex = true;
                    }

                    sourceSurface.GlobalPointSolve(sourceSurface.NaturalUVDomain,  //NaturalUVDomain -returns the extent of the surface in its parameters
                        IwSolverOperationType.Minimize, r3DPoint, curveAppoxTol, null, IwSolutionRequestedType.Single, solutions);

                    // A point with no closest-point solution on the projection surface is silently
                    // skipped, so some inputs may add no constraint.
                    if (solutions.Count != 0)
                    {
                        //ClosestPointSolver's solution only has one solution at most
                        IwSolution solution = solutions[0];
                        var uvc = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);

                        //get the surface normal at this UV
                        sourceSurface.EvaluateNormal(uvc, true, true, out IwVector3d sfNorm);

                        // With filtering on, a point whose normal points to the opposite side of
                        // the projection surface is dropped before its angle is recorded.
                        if (filterWithNormals && !isVertex && sfNorm.Dot(pntNorm) < 0.0)
                            continue;

                        //Get the angle (in degreees) between point normal n1 and point normal n2
                        if (!isVertex)
                        {
                            double a = sfNorm.AngleBetweenInDegrees(pntNorm);
                            // With filtering on, a point whose normal deviates by more than 70
                            // degrees is skipped, so normalAngles only receives angles of points
                            // that were kept.
                            if (filterWithNormals && a > 70)
                                continue;
                            else
                                normalAngles.Add(a);
                        }

                        if (useNormalConstraints && !isVertex)
                        {
                            m_varSurface.AddPointWithOptionalNormalConstraint(r3DPoint, uvc, pointWeight, pntNorm, normalWeight, AddToSpecialPointConstraints);
                        }
                        else
                        {
                            // No normal is given here, so the normal weight passed is ignored by
                            // the constraint.
                            m_varSurface.AddPointWithOptionalNormalConstraint(r3DPoint, uvc, pointWeight, null, pointWeight, AddToSpecialPointConstraints);
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// points and normals must have at least as many entries as uvs, as each index is read from
        /// all three lists.
        /// </summary>
        public IwBSplineSurface FitExistingSurfaceToPointsAndNormals(IwBSplineSurface projectionSurface, List<IwVector2d> uvs,
            List<IwVector3d> points, List<IwVector3d> normals, double pointWeight, double normalWeight)
        {
            // The uvs are taken as already lying on this surface; no projection is done here.
            m_varSurface.ProjectionSurface = projectionSurface;

            for (int i = 0; i < uvs.Count; ++i)
            {
                IwVector2d uv = uvs[i];
                IwVector3d point = points[i];
                IwVector3d normal = normals[i];
                m_varSurface.AddPointWithOptionalNormalConstraint(point, uv, pointWeight, normal, normalWeight, false);
            }
            // The fit always runs without adaptive knots, whatever m_bAddaptiveKnots holds.
            return m_varSurface.CreateVariationalSurface(false, out double penaltyValue, out double objectiveValue, out double dataValue, out double smoothingValue);
        }


        public int AddBlendSectionConstraintsWithUV2(List<IwBlendSection> rCurveConstraints, List<IwBSplineCurve> rUVCurves,
            List<IwContinuityType> rBlendSectionContinuities, IwExtent1d? optVectorFieldInterval = null)
        {
            // All three lists must line up one to one; on any mismatch nothing is added and 0 is
            // still returned.
            if (rCurveConstraints.Count != rUVCurves.Count ||
                rCurveConstraints.Count != rBlendSectionContinuities.Count)
            {
                IwAssert.Message("Problem in AddBlendSectionConstraintsWithUV2 - missing UV curves");
                return 0;
            }
            for (int i = 0; i < rCurveConstraints.Count; i++)
            {
                IwCurve strip_uv_curve = rUVCurves[i];
                // Each section gets weight 1.0 and the fixed 0.1 value for every constraint.
                m_varSurface.AddBlendSectionConstraint(strip_uv_curve, 1.0, rCurveConstraints[i],
                     rBlendSectionContinuities[i], 0.1, optVectorFieldInterval);
            }

            return 0;
        }


        public IwSurface GenerateSurfaceFromConstraints2()
        {
            // One of the setup methods must have run first, as m_varSurface is only created there.
            return m_varSurface.CreateVariationalSurface(m_bAddaptiveKnots, out double a, out double b, out double c, out double d);
        }
        public int AddCurvePositionConstraints2(List<IwCurve> r3DCurves)
        {
            for (int i = 0; i < r3DCurves.Count; ++i)
            {
                // Position only: weight 1.0, no normal.
                m_varSurface.AddCurveWithOptionalNormalConstraint(r3DCurves[i], 1.0, null, 1.0);
            }
            return 0;
        }

    }
}
