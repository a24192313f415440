/*
 * Holds the data for building derived surfaces. IwCurveNode and IwSurfaceNode are list nodes that
 * carry per-curve and per-surface construction data. IwDerivSurfDefinition keeps a derived
 * surface's settings and a list of morph keyframes. UpdateMorphCurves interpolates those keyframes
 * into three B-spline curves, which EvaluateMorphs then samples at a parameter, so
 * UpdateMorphCurves must run again after m_vMorphs changes. IwDSSpan maps between a curve
 * parameter on one span and a left-right coordinate, which is the dot product of the curve point
 * with the silhouette's left-right vector, and inverts that mapping through a plane intersection.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;


namespace Teltazo.SolidsSharp.Construction
{

    /// <summary>
    /// List node pairing a curve with its orientation, dimension, tangency flags and cached arc
    /// length. Only the five-argument constructor fills the length; the parameterless one leaves
    /// every field at its default.
    /// </summary>
    public class IwCurveNode : IwTListNode
    {
        public IwCurve          m_pCurve;
        public IwOrientationType m_eOrient;
        public bool             m_bIsTangentToPrev;
        public bool             m_bIsTangentToNext;
        public bool             m_bIsSameAsNext;
        public double           m_dCurveLen;
        public int              m_lDim;
        public IwVector3d       m_vStart;      // for 3D curves, x = y = z = 0.0
        public IwVector3d       m_vEnd;        // for 2D curves, z = 0.0
        public IwVector3d       m_vTanStart;
        public IwVector3d       m_vTanEnd;
        public IwSurface        m_pBaseTangentSurface;

        public IwCurveNode() { }

        public IwCurveNode(IwCurve pCurve, IwOrientationType eOrient, int       lDimension,
                           bool    bIsTangentToPrev, bool bIsTangentToNext)
        {
            m_pCurve         = pCurve;
            m_eOrient        = eOrient;
            m_lDim           = lDimension;
            m_bIsTangentToPrev = bIsTangentToPrev;
            m_bIsTangentToNext = bIsTangentToNext;

            double dArcLen = 0.0;
            if (pCurve != null)
            {
                // The arc length is approximated over the curve's whole natural interval, passing
                // 8 as the second argument. A null curve leaves the cached length at 0.0.
                dArcLen = pCurve.ApproximateLength(pCurve.NaturalInterval, 8);
            }
            m_dCurveLen = dArcLen;
        }
    }

    /// <summary>
    /// List node for one tangent surface, with the base curve it was built on and the B-spline
    /// curve stored as its iso V-max curve. Connections to the previous and next nodes are kept as
    /// plain integer codes.
    /// </summary>
    public class IwSurfaceNode : IwTListNode
    {
        public int                 m_lConnectionToPrev;
        public int                 m_lConnectionToNext;
        public IwBSplineSurface    m_pTangentSurface;
        public IwBSplineCurve      m_pIsoVMaxCurve;
        public IwBSplineCurve      m_pBaseCurve;

        public IwSurfaceNode(IwBSplineCurve   pBaseCurve,
                             IwBSplineSurface pTangentSurface,
                             IwBSplineCurve   pIsoVMaxCurve ,
                             int          lConnectionToPrev,
                             int          lConnectionToNext)
        {
            m_pBaseCurve       = pBaseCurve;
            m_pTangentSurface  = pTangentSurface;
            m_pIsoVMaxCurve    = pIsoVMaxCurve;
            m_lConnectionToPrev= lConnectionToPrev; 
            m_lConnectionToNext= lConnectionToNext;
        }
    }

    public partial class IwDerivSurfDefinition
    {
        public int                    m_lNumSamples;
        public double                 m_dAngleTolerance;

        public IwTangencyType         m_eTangencyType;
        public IwSurfaceTangencyType  m_eSurfaceTangencyType;
        public int                    m_lMorphBlending;
        public IwVector2d             m_vUVTanStart;
        public IwVector2d             m_vUVTanEnd;
        public bool                   m_bFlipTangent;
        public IwVector3d             m_vVector;
        public IwCurve                m_pTangentReference;
        public IwCurvatureType        m_eCurvatureType;
        public bool                   m_bFlipCurvature;
        public double                 m_dMaxConnectionAngleDeg;
        public IwCurve                m_pCurvatureReference;
        /// <summary>
        /// Each morph curve interpolates 3D points whose x is a morph parameter and whose y and z
        /// carry two morph values. A null curve means EvaluateMorphs cannot interpolate and falls
        /// back to stored keyframe values.
        /// </summary>
        public IwBSplineCurve         m_pMorphCurveTan;
        public IwBSplineCurve         m_pMorphCurveRot;
        public IwBSplineCurve         m_pMorphCurveAccel;
        public List<IwDerivMorph>     m_vMorphs;

        public IwDerivSurfDefinition()
        {
            m_eTangencyType         = IwTangencyType.EdgeSurface1;
            m_eSurfaceTangencyType  = IwSurfaceTangencyType.AlongSurfaceIso;
            m_vVector               = new IwVector3d(0.0, 0.0, 0.0);
            m_pTangentReference     = null;
            m_eCurvatureType        = IwCurvatureType.G2FromSurface;
            m_bFlipCurvature        = false;
            m_bFlipTangent          = false;
            m_pCurvatureReference   = null;
            m_dAngleTolerance       = 0.0;
            m_lNumSamples           = 25;

            // no morph curves means morphing is turned off
            m_pMorphCurveTan        = null;
            m_pMorphCurveRot        = null;
            m_pMorphCurveAccel      = null;

            // Angle Tolerance
            m_dMaxConnectionAngleDeg= 2.0;

            // An empty morph list makes EvaluateMorphs return its built-in defaults: length 1.0
            // and zero for everything else.
            m_vMorphs               = new List<IwDerivMorph>();
            return;   
        }

        /// <summary>
        /// Chooses the result by case. With no morphs it returns the defaults. With no tangent
        /// curve, a single morph, or dParam at or before the first morph, it copies the first
        /// morph. At or after the last morph it copies the last. Otherwise it samples the three
        /// curves. For example, with morphs at 0.0 and 1.0, dParam -0.2 copies the first morph and
        /// 0.5 is interpolated.
        /// </summary>
        public void EvaluateMorphs(double dParam, ref double rdLength, ref double rdRotationAroundCurveDeg, ref double rdRotationAlongCurveDeg, ref double rdRadiusOfCurvature, ref double rdAcceleration)
        {
            // set default values if all else fails
            rdLength                   = 1.0;
            rdRotationAroundCurveDeg   = 0.0;
            rdRotationAlongCurveDeg    = 0.0;
            rdRadiusOfCurvature        = 0.0;     // zero means use previous value
            rdAcceleration        = 0.0;     // zero means use previous value

            // Is there at least one morph?
            if (m_vMorphs.Count == 0)
            {
                return;
            }

            // If there is only 1 morph, or its on the first morph, or there is no morph curve, we're done
            if ((m_pMorphCurveTan == null) || (m_vMorphs.Count == 1) || dParam <= m_vMorphs[0].m_dParameter)
            {
                IwDerivMorph pMorph = m_vMorphs[0];

                rdLength                 = pMorph.m_dTanLength;
                rdRotationAroundCurveDeg = pMorph.m_dRotationAroundCurveDeg;
                rdRotationAlongCurveDeg  = pMorph.m_dRotationAlongCurveDeg;
                rdRadiusOfCurvature      = pMorph.m_dRadiusOfCurvature;
                rdAcceleration           = pMorph.m_dAccelaration;
                return;
            }

            // if on the last morph, we're done - just set the last morph stuff
            if (dParam >= m_vMorphs[m_vMorphs.Count - 1].m_dParameter)
            {
                IwDerivMorph pMorph = m_vMorphs[m_vMorphs.Count - 1];

                rdLength                 = pMorph.m_dTanLength;
                rdRotationAroundCurveDeg = pMorph.m_dRotationAroundCurveDeg;
                rdRotationAlongCurveDeg  = pMorph.m_dRotationAlongCurveDeg;
                rdRadiusOfCurvature      = pMorph.m_dRadiusOfCurvature;
                rdAcceleration           = pMorph.m_dAccelaration;
                return;
            }

            // Evaluate the morph curve for the 4 items
            IwVector3d vPoint1 = new IwVector3d();

            // Only the y and z components are read. They hold the values that UpdateMorphCurves
            // packed into each point. The x component, which holds the morph parameter, is
            // ignored.
            m_pMorphCurveTan.EvaluatePoint(dParam, out vPoint1);
            rdLength = vPoint1.y;
            rdRadiusOfCurvature = vPoint1.z;

            // The rotation curve carries rotation around the curve in y and rotation along the
            // curve in z, both in degrees.
            m_pMorphCurveRot.EvaluatePoint(dParam, out vPoint1);
            rdRotationAroundCurveDeg = vPoint1.y;
            rdRotationAlongCurveDeg = vPoint1.z;

            // The acceleration curve holds acceleration in y. Its z only repeats the parameter and
            // is not read.
            m_pMorphCurveAccel.EvaluatePoint(dParam, out vPoint1);
            rdAcceleration = vPoint1.y;

            return;
        }

        /// <summary>
        /// Every call first discards the existing morph curves. If fewer than two distinct morph
        /// parameters remain, the definition ends with no morph curves and EvaluateMorphs falls
        /// back to keyframe values.
        /// </summary>
        public void UpdateMorphCurves(IwCurveParameterizationType eParameterization, int lDegree, bool bClosedCurve)
        {
            // if there are no morphs, make sure the morph curves are removed
            // and exit.  Default values are used in the Update()
            if (m_pMorphCurveTan != null)
            {
                // Each old curve is unlinked before its reference is dropped, so the replacement
                // curves start from null.
                m_pMorphCurveTan.Unlink();
                m_pMorphCurveTan = null;
            }

            if (m_pMorphCurveRot != null)
            {
                m_pMorphCurveRot.Unlink();
                m_pMorphCurveRot = null;
            }

            if (m_pMorphCurveAccel != null)
            {
                m_pMorphCurveAccel.Unlink();
                m_pMorphCurveAccel = null;
            }

            // must have at least two morphs
            if (m_vMorphs.Count < 2)
            {
                return;
            }

            // allocate vector lists for point & morph curves
            List<IwVector3d> vTanMorphPoints = new List<IwVector3d>();
            List<IwVector3d> vRotMorphPoints = new List<IwVector3d>();
            List<IwVector3d> vAccelMorphPoints = new List<IwVector3d>();

            // allocate the params
            List<double> vdParams = new List<double>(32);

            // find out where the end it and sanity check the 
            // passed in parameters (derived surface needs to be query'ed for this
            // but we don't have access to it).
            double dStart = m_vMorphs[0].m_dParameter;
            double dEnd = m_vMorphs[m_vMorphs.Count - 1].m_dParameter;
            IwExtent1d discardExtent = new IwExtent1d(dStart, dEnd);

            // Go through all of the morphs and check for and remove duplicates
            // add all of the params, points, and normals into the lists
            double dLastPar = 1.7976931348623158e+307;
            for (int i = 0; i < m_vMorphs.Count; i++)
            {
                // get current morph
                double dU = m_vMorphs[i].m_dParameter;

                // if current parameter is the same as the last throw away this entry
                if (System.Math.Abs(dU - dLastPar) < 0.00001)
                {
                    // A morph is compared only with the last kept parameter. Morphs at 0.0,
                    // 0.000005 and 1.0 keep 0.0 and 1.0, and the values of the dropped
                    // near-duplicate are lost.
                    continue;
                }

                // copy the lastPar and add the param
                dLastPar = dU;
                vdParams.Add(dU);

                // add the data to the lists
                IwVector3d vMorphTan = new IwVector3d(m_vMorphs[i].m_dParameter, m_vMorphs[i].m_dTanLength, m_vMorphs[i].m_dRadiusOfCurvature);
                // The three point lists and vdParams are always appended together, so they stay
                // the same length and index the same morphs.
                vTanMorphPoints.Add(vMorphTan);

                IwVector3d vMorphRot = new IwVector3d(m_vMorphs[i].m_dParameter, m_vMorphs[i].m_dRotationAroundCurveDeg, m_vMorphs[i].m_dRotationAlongCurveDeg);
                vRotMorphPoints.Add(vMorphRot);

                // The acceleration point needs only one value, so its z slot repeats the
                // parameter.
                IwVector3d vMorphAccel = new IwVector3d(m_vMorphs[i].m_dParameter, m_vMorphs[i].m_dAccelaration, m_vMorphs[i].m_dParameter);             
                vAccelMorphPoints.Add(vMorphAccel);
            }

            // if there are not enough points, don't update
            if (vdParams.Count < 2)
            {
                // This triggers when every morph sits within 0.00001 of the previous one, for
                // example two morphs both at 0.5. The curves then stay null.
                return;
            }

            // see if this is really a closed curve if one was detected
            if (bClosedCurve)
            {
                // A closed request is kept only if the first and last keyframes agree. The summed
                // absolute differences of y and z are compared against a tolerance scaled by the
                // last point's MaxDimension. If that MaxDimension is 2.0, the tolerance is 0.0001
                // × 3.0 = 0.0003.
                double ddTan = System.Math.Abs(vTanMorphPoints[0].y - vTanMorphPoints[vTanMorphPoints.Count-1].y) +
                                     System.Math.Abs(vTanMorphPoints[0].z - vTanMorphPoints[vTanMorphPoints.Count-1].z);

                double ddRot = System.Math.Abs(vRotMorphPoints[0].y - vRotMorphPoints[vRotMorphPoints.Count-1].y) +
                                     System.Math.Abs(vRotMorphPoints[0].z - vRotMorphPoints[vRotMorphPoints.Count-1].z);

                // Check if the total tangent length between the first points/last points are less than this amount
                double dTanTol = 0.0001 * (1.0 + vTanMorphPoints[vTanMorphPoints.Count-1].MaxDimension);
                // Check if the totaly rotation tangent length between the first points/last points are less than this amount
                double dRotTol = 0.0001 * (1.0 + vRotMorphPoints[vRotMorphPoints.Count-1].MaxDimension);

                // if either or these is not closed, just open it
                if (ddTan > dTanTol || ddRot > dRotTol)
                {
                    // Falling back to an open curve avoids asking the interpolation to join ends
                    // whose morph values differ.
                    bClosedCurve = false;
                }
            }

            // make the morph curves from the lists
            IwBSplineCurve.InterpolatePoints(vTanMorphPoints, vdParams, lDegree, null, null, bClosedCurve, eParameterization, out m_pMorphCurveTan);
            IwBSplineCurve.InterpolatePoints(vRotMorphPoints, vdParams, lDegree, null, null, bClosedCurve, eParameterization, out m_pMorphCurveRot);
            IwBSplineCurve.InterpolatePoints(vAccelMorphPoints, vdParams, lDegree, null, null, bClosedCurve, eParameterization, out m_pMorphCurveAccel);
            return;
        }
    };

    ///
    ///   Stucture used to keep track of the left <=> right span data for use
    ///  in silhouette generation.
    ///
    public class IwDSSpan
    {
        /// <summary>
        /// m_sInterval is the span's curve-parameter range. m_sLRInterval is the matching
        /// left-right range stored low to high. m_bDirection is true when the left-right value
        /// grows with the curve parameter.
        /// </summary>
        public IwDirectedSilhouette m_pDirectedSilhouette;
        public IwBSplineCurve m_pCurve;
        public IwExtent1d m_sInterval;
        public IwExtent1d m_sLRInterval;
        public bool                m_bDirection;


        /// <summary>
        /// The left-right value is found at both ends and the range is stored in ascending order.
        /// For example, values 3.0 at Min and 1.0 at Max give m_bDirection false and the interval
        /// [1.0, 3.0].
        /// </summary>
        public void Init(IwDirectedSilhouette pDirectedSilhouette, IwBSplineCurve pCurve, IwExtent1d rInterval)
        {
            m_pDirectedSilhouette = pDirectedSilhouette;
            m_pCurve              = pCurve;
            m_sInterval           = rInterval;

            double dLRStart;
            CurveParameterToLeftRight(m_sInterval.Min, out dLRStart);

            double dLREnd;
            CurveParameterToLeftRight(m_sInterval.Max, out dLREnd);

            if (dLRStart < dLREnd)
            {
                m_bDirection    = true;
                m_sLRInterval   = new IwExtent1d(dLRStart, dLREnd);
            }
            else
            {
                m_bDirection    = false;
                m_sLRInterval   = new IwExtent1d(dLREnd, dLRStart);
            }
        }

        /// <summary>
        /// Inverts CurveParameterToLeftRight by intersecting the span with a plane whose normal is
        /// the left-right vector, passing the negated target as the plane distance. It tries start
        /// guesses at 50%, 10% and 90% of the interval, and the same pSoln is reused by each
        /// attempt.
        /// </summary>
        public void LeftRightToCurveParameter(double dLeftRightParameter, out double rdCurveParameter)
        {
            double dPlaneDist       = -dLeftRightParameter;

            IwSolution pSoln = new IwSolution();

            bool bRes;
            m_pCurve.LocalPropertyAnalysis(m_sInterval, IwCurvePropertyType.PlaneIntersection,
                                            m_sInterval.Evaluate(0.5), dPlaneDist,
                                            m_pDirectedSilhouette.m_vLeftRightVector, out bRes,
                                            ref pSoln);

            if (bRes == false)
            {
                m_pCurve.LocalPropertyAnalysis(m_sInterval, IwCurvePropertyType.PlaneIntersection,
                                                m_sInterval.Evaluate(0.1), dPlaneDist,
                                                m_pDirectedSilhouette.m_vLeftRightVector, out bRes,
                                                ref pSoln);

                if (bRes == false)
                {
                    m_pCurve.LocalPropertyAnalysis(m_sInterval, IwCurvePropertyType.PlaneIntersection,
                                                   m_sInterval.Evaluate(0.9), dPlaneDist,
                                                   m_pDirectedSilhouette.m_vLeftRightVector, out bRes,
                                                   ref pSoln);

                    // When all three intersection attempts fail, the result falls back to
                    // whichever span end has the nearer left-right value.
                    if (bRes == false)
                    {
                        IwVector3d vEndPoint = new IwVector3d();

                        m_pCurve.EvaluatePoint(m_sInterval.Min, out vEndPoint);

                        double dMinDist = m_pDirectedSilhouette.m_vLeftRightVector.Dot(vEndPoint);

                        m_pCurve.EvaluatePoint(m_sInterval.Max, out vEndPoint);

                        double dMaxDist = m_pDirectedSilhouette.m_vLeftRightVector.Dot(vEndPoint);

                        // For example, with ends at left-right 2.0 and 5.0 and a target of 4.5,
                        // |2.0 − 4.5| = 2.5 is not smaller than |5.0 − 4.5| = 0.5, so Max is
                        // chosen.
                        if (System.Math.Abs(dMinDist - dLeftRightParameter) < System.Math.Abs(dMaxDist - dLeftRightParameter))
                        {
                            rdCurveParameter = m_sInterval.Min;
                        }
                        else
                        {
                            rdCurveParameter = m_sInterval.Max;
                        }
                        return;
                    }
                }
            }

            // The first entry of the solution's start vector is taken as the curve parameter of
            // the intersection.
            rdCurveParameter = pSoln.m_vStart[0];
            return;
        }
        
        /// <summary>
        /// Projects the curve point into a 2D frame. x is the dot product with the left-right
        /// vector and y is the dot product with the viewing direction.
        /// </summary>
        public void EvaluateProjection(double dCurveParameter, IwVector2d rProjPlanePoint)
        {
            IwVector3d vPoint = new IwVector3d();
            m_pCurve.EvaluatePoint(dCurveParameter, out vPoint);

            rProjPlanePoint.x = m_pDirectedSilhouette.m_vLeftRightVector.Dot(vPoint);
            rProjPlanePoint.y = m_pDirectedSilhouette.m_vViewingDirection.Dot(vPoint);
            return;
        }

        /// <summary>
        /// Keeps only the left-right component of the projection. Init uses it to set the span's
        /// left-right interval.
        /// </summary>
        public void CurveParameterToLeftRight(double dCurveParameter, out double rdLeftRightParameter)
        {
            IwVector2d vProjectionPoint = new IwVector2d();
            EvaluateProjection(dCurveParameter, vProjectionPoint);
            rdLeftRightParameter    = vProjectionPoint.x;
            return;
        }

        /// <summary>
        /// Returns an end of the sorted left-right interval, so the right end is always the larger
        /// value, whatever m_bDirection says.
        /// </summary>
        public double GetLRParameter(bool bDoRightEnd)
        {
            if (bDoRightEnd)
                return m_sLRInterval.Max;

            return m_sLRInterval.Min;
        }
    }
}
