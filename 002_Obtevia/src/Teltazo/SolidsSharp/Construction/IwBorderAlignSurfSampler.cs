/*
 * Builds a guide surface from two families of crossing B-spline curves and serves it as a surface
 * sampler, together with four boundary offset curves. Each curve's k-th knot is taken as its
 * crossing with the k-th curve of the other family. The position and both tangents at every
 * crossing go to IwSurfaceReconstructor.CreateSurfaceUsingHermite. The guide surface is built on
 * first access and then cached, so GetNaturalDomain triggers the construction while ApproxUVSize,
 * GetKnots and DrawSurf read the curve lists directly.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    // sample surface in the U and the V parameter direction. The u and v curves specify which
    // iso curves are to be considered.
    public partial class IwBorderAlignSurfSampler : IwSurfSampler
    {
        private double m_dBoundaryAngleToleranceDeg; //!< specify the maximal angle we want to align to at the boundaries
        private List<IwBSplineCurve> m_sCurvesUDirection; //!< array of selected u curves
        private List<IwBSplineCurve> m_sCurvesVDirection; //!< array of selected v curves
        private IwBSplineCurve m_rMinUCurveOffset; //!< curve used to align at the minUBorder, if it differs from the surface curve at the boundary
        private IwBSplineCurve m_rMaxUCurveOffset; //!< curve used to align at the maxUBorder, if it differs from the surface curve at the boundary
        private IwBSplineCurve m_rMinVCurveOffset; //!< curve used to align at the minVBorder, if it differs from the surface curve at the boundary
        private IwBSplineCurve m_rMaxVCurveOffset; //!< curve used to align at the maxVBorder, if it differs from the surface curve at the boundary
        protected IwSurface m_rGuideSurf;

        /// <summary>
        /// Stores the lists and curves by reference without checks. Each list needs at least one
        /// curve before ApproxUVSize, GetKnots or DrawSurf run.
        /// </summary>
        public IwBorderAlignSurfSampler
            (double boundaryAngleToleranceDeg,
             List<IwBSplineCurve> curvesUDirection,
             List<IwBSplineCurve> curvesVDirection,
             IwBSplineCurve minUCurveOffset,
             IwBSplineCurve maxUCurveOffset,
             IwBSplineCurve minVCurveOffset,
             IwBSplineCurve maxVCurveOffset)
        {
            m_dBoundaryAngleToleranceDeg = boundaryAngleToleranceDeg;
            m_sCurvesUDirection = curvesUDirection;
            m_sCurvesVDirection = curvesVDirection;
            m_rMinUCurveOffset = minUCurveOffset;
            m_rMaxUCurveOffset = maxUCurveOffset;
            m_rMinVCurveOffset = minVCurveOffset;
            m_rMaxVCurveOffset = maxVCurveOffset;
        }

        /// <summary>
        /// The grid is indexed [u][v] with the outer index over the V-direction curves. Fewer than
        /// two V-direction curves fail the row-count assertion inside CreateSurfaceUsingHermite.
        /// </summary>
        protected IwSurface GuideSurface
        {
            get
            {
                if (m_rGuideSurf == null)
                {
                    List<List<IwSurfacePointData>> newUCurvesData = new List<List<IwSurfacePointData>>();
                    // The families are swapped because each V-direction curve runs along v at
                    // fixed u, so it supplies one grid row per u index.
                    List<IwBSplineCurve> uCurves = m_sCurvesVDirection;
                    List<IwBSplineCurve> vCurves = m_sCurvesUDirection;
                    bool uCurvesAreRows = false;

                    //assuming all vcurves have the same knots.
                    for (int cu = 0; cu < uCurves.Count; cu++)
                    {
                        newUCurvesData.Add(new List<IwSurfacePointData>());
                        //computing the curve points.
                        for (int cv = 0; cv < vCurves.Count; cv++)
                        {
                            IwSurfacePointData pOnIsoCurvePD = new IwSurfacePointData();

                            IwVector3d[] pOfPointWithTangents = new IwVector3d[4];
                            List<double> aKnotsU = new();
                            // Knot cv of this curve stands for its crossing with vCurves[cv], so
                            // each V-direction curve needs at least as many knots as there are
                            // U-direction curves; with 4 U-direction curves that is at least 4
                            // knots.
                            uCurves[cu].GetKnots(aKnotsU);
                            uCurves[cu].Evaluate1st(aKnotsU[cv], false, out pOfPointWithTangents[0], out pOfPointWithTangents[1]);
                            List<double> aKnotsV = new();
                            // The crossing curve's own knot cu gives the same intersection from
                            // the other side; its point in slot 3 serves only the distance check
                            // below.
                            vCurves[cv].GetKnots(aKnotsV);
                            //pOfPointWithTangents[2] will be the srfDV tangent.
                            vCurves[cv].Evaluate1st(aKnotsV[cu], false, out pOfPointWithTangents[3], out pOfPointWithTangents[2]);

                            pOnIsoCurvePD.m_vP = pOfPointWithTangents[0];
                            if (uCurvesAreRows == true)
                            {
                                pOnIsoCurvePD.m_vDU = pOfPointWithTangents[1];
                                pOnIsoCurvePD.m_vDV = pOfPointWithTangents[2];
                                pOnIsoCurvePD.m_vUV.x = aKnotsU[cv];
                                pOnIsoCurvePD.m_vUV.y = aKnotsV[cu];
                            }
                            else
                            {
                                // With uCurvesAreRows false, the V-direction curve's tangent
                                // becomes DV and the crossing tangent DU. The u value comes from
                                // the U-direction curve's knot and v from the V-direction curve's
                                // knot.
                                pOnIsoCurvePD.m_vDV = pOfPointWithTangents[1];
                                pOnIsoCurvePD.m_vDU = pOfPointWithTangents[2];
                                pOnIsoCurvePD.m_vUV.y = aKnotsU[cv];
                                pOnIsoCurvePD.m_vUV.x = aKnotsV[cu];
                            }
                            // The crossing tolerance is 10% of the longest of the four border
                            // curves. With borders of 40, 50, 45 and 50 units, a gap above 5 units
                            // between the two evaluated points raises InvalidData.
                            double borderLength = uCurves[0].ApproximateLength();
                            borderLength = Math.Max(borderLength, uCurves[uCurves.Count - 1].ApproximateLength());
                            borderLength = Math.Max(borderLength, vCurves[vCurves.Count - 1].ApproximateLength());
                            borderLength = Math.Max(borderLength, vCurves[0].ApproximateLength());
                            borderLength *= 0.1;
                            if (pOfPointWithTangents[0].DistanceBetween(pOfPointWithTangents[3]) > borderLength)
                            {
                                IwAssert.Throw(IwThrowExceptions.InvalidData);
                            }

                            newUCurvesData[cu].Add(pOnIsoCurvePD);
                        }
                    }
                    // Passing true keeps the gathered knot values as the surface parameters
                    // instead of 0, 1, 2 and so on.
                    IwSurfaceReconstructor.CreateSurfaceUsingHermite(newUCurvesData, true, out IwBSplineSurface pGuideSurface);
                    m_rGuideSurf = pGuideSurface;
                    if (m_rGuideSurf == null)
                    {
                        IwAssert.Throw(IwThrowExceptions.InvalidData);
                    }
                    return m_rGuideSurf;
                }
                return m_rGuideSurf;
            }
        }

        /// <summary>
        /// Intersects the offset curve with the plane through the border point at normCurveParam,
        /// using the border tangent as the normal, and writes the hit into displacementPoint. The
        /// search starts at the same normalized parameter on the offset curve. On failure
        /// displacementPoint keeps the caller's value.
        /// </summary>
        protected void AlignOffsetToCurve(IwBSplineCurve borderCurve, IwBSplineCurve offsetCurve, double normCurveParam, ref IwVector3d displacementPoint)
        {
            // offsetParamRange holds the border curve's interval and borderParamRange the offset
            // curve's; each is used only with its own curve.
            IwExtent1d offsetParamRange = borderCurve.NaturalInterval;
            IwExtent1d borderParamRange = offsetCurve.NaturalInterval;

            //evaluate tangent and use it as the normal of a plane.
            borderCurve.Evaluate1st(offsetParamRange.Evaluate(normCurveParam), false, out IwVector3d point, out IwVector3d tan);

            bool bOK = false;
            tan.Unitize();
            // For unit normal t through point p the plane is t·x + constC = 0; t = (1,0,0) and p =
            // (3,2,0) give the plane x = 3.
            double constC = -tan.Dot(point);

            IwSolution sol = new();
            offsetCurve.LocalPropertyAnalysis(borderParamRange, IwCurvePropertyType.PlaneIntersection,
            borderParamRange.Evaluate(normCurveParam), constC,
            tan, out bOK, ref sol);

            if (bOK == true)
            {
                double dDisplacementPointOnCurveNormParam = sol.m_vStart[0];
                offsetCurve.EvaluatePoint(borderParamRange.Evaluate(dDisplacementPointOnCurveNormParam), out displacementPoint);
            }
        }

        /// <summary>
        /// Averages the lengths of the first and last curve of each family; border U curves of 10
        /// and 14 units give a u size of 12. A single-curve list uses that curve twice.
        /// </summary>
        public override void ApproxUVSize(out IwVector2d sUVSize)
        {
            double uLength = 0;
            uLength += m_sCurvesUDirection[0].ApproximateLength();
            uLength += m_sCurvesUDirection[m_sCurvesUDirection.Count - 1].ApproximateLength();
            uLength *= 0.5;
            double vLength = 0;
            vLength += m_sCurvesVDirection[0].ApproximateLength();
            vLength += m_sCurvesVDirection[m_sCurvesVDirection.Count - 1].ApproximateLength();
            vLength *= 0.5;
            sUVSize = new IwVector2d(uLength, vLength);
        }

        public override IwExtent2d GetNaturalDomain()
        {
            return GuideSurface.NaturalUVDomain;
        }

        /// <summary>
        /// Any type other than UDirection reads the V-direction family. The first curve of each
        /// family is also where GuideSurface takes its u and v grid parameters from.
        /// </summary>
        public override void GetKnots(IwSrfParamType eSurfParam, List<double> sKnots)
        {
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                m_sCurvesUDirection[0].GetKnots(sKnots);
            }
            else
            {
                m_sCurvesVDirection[0].GetKnots(sKnots);
            }
        }

        /// <summary>
        /// All four offset curves must be non-null here.
        /// </summary>
        public override void DrawSurf()
        {
            m_sCurvesUDirection[0].Draw();
            m_sCurvesVDirection[0].Draw();
            m_sCurvesUDirection[m_sCurvesUDirection.Count - 1].Draw();
            m_sCurvesVDirection[m_sCurvesVDirection.Count - 1].Draw();
            m_rMinUCurveOffset.Draw();
            m_rMinVCurveOffset.Draw();
            m_rMaxUCurveOffset.Draw();
            m_rMaxVCurveOffset.Draw();
        }
    }
}
