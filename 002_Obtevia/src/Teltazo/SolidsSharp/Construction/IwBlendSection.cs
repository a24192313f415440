using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{

    /// <summary>
    /// <pimx>
    /// <isstable>true</isstable> <mastername>IwBlendSection</mastername> <name label="string">Blend Section</name> 
    /// </pimx>
    /// A blending section for creating blends.
    /// <para/>
    /// Each section may be created in one of two ways. 
    /// <para/>
    /// 1. If a \non_ref{IwBSplineCurve} is provided with a parameter space curve, then the 3D curve will be used for tracking 
    /// through the blend. Cross section angles will be determined from the tangent field.
    /// <para/>
    /// 2. If no 3D curve is provided but a UV curve is, then the 3D point on curve and surface will be computed directly in the blend.
    /// <para/>
    /// Cross boundary type and tangent scale do not apply if curve 1 is not NULL.  If it is NULL these control the type of blend.
    /// </summary>
    public partial class IwBlendSection : IDisposable
    {
        /// <summary>
        /// IwCrossBoundaryType
        /// </summary>
        public IwCrossBoundaryType m_eCrossBoundaryType;
        /// <summary>
        /// IwOrientationType
        /// </summary>
        public IwOrientationType m_eOrientation;
        /// <summary>
        /// IwBSplineCurve
        /// </summary>
        public IwBSplineCurve m_p3DCurve;
        /// <summary>
        /// IwCurve
        /// </summary>
        public IwCurve m_pUVCurve;
        /// <summary>
        /// IwSurface
        /// </summary>
        public IwSurface m_pSurface;
        /// <summary>
        /// IwSrfParamType
        /// </summary>
        public IwSrfParamType m_eSurfParam;
        /// <summary>
        /// bool
        /// </summary>
        public bool m_bFlipSurfaceTangentDirection;
        ///////////////////////////////////////////////////////////////////////////
        // For blending a vertex with blend surfaces pieces can be generated
        // using FilletUtils::GenerateVertexBlend, which maintains the value of 
        // these variables through the blend process.  When using multiple curves,
        // the first and last curve element has its o_StartTanVsPoint and
        // o_EndTanVsPoint inherited from the associated relation.  These
        // parameters indicate where, in the relation tangency vector array,
        // the first and last tangent vectors can be found.  A value of 0.0 i
        // nherits the first derivative at the start of the relatiohn and 1.0
        // inherits the first derivative at the end of the relation.
        //
        ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// double
        /// </summary>
        public double m_dStartTanVsPoint;
        /// <summary>
        /// double
        /// </summary>
        public double m_dEndTanVsPoint;
        /// <summary>
        /// bool
        /// </summary>
        public bool m_bOwnsGeometry;

        /// <summary>
        /// double
        /// </summary>
        public double m_dTangentScale;
        /// <summary>
        /// bool
        /// </summary>
        public bool m_bSurfaceIsNormalSection;
        /// <summary>
        /// IwBlendSection
        /// </summary>
        public IwBlendSection m_pMateSection;

        /// <summary>
        /// bool
        /// </summary>
        public bool m_bReverseSectionOrder;

        /// <summary>
        /// List&lt;IwVector3d&gt;
        /// </summary>
        public List<IwVector3d> m_vStartCrossDerivs = new List<IwVector3d>();
        /// <summary>
        /// List&lt;IwVector3d&gt;
        /// </summary>
        public List<IwVector3d> m_vEndCrossDerivs = new List<IwVector3d>();
        /// <summary>
        /// List&lt;IwVector3d&gt;
        /// </summary>
        public List<IwVector3d> m_vStartCrossDerivsInFrame = new List<IwVector3d>();
        /// <summary>
        /// List&lt;IwVector3d&gt;
        /// </summary>
        public List<IwVector3d> m_vEndCrossDerivsInFrame = new List<IwVector3d>();

        /// <summary>
        /// Creates a blend with a general 3d curve.
        /// </summary>
        /// <param name="p3DCurve">The 3D Curve to Track</param>
        /// <param name="pTangentField">The surface for finding crossing tangents</param>
        /// <param name="eSurfParam">V-direction if U-const is passed in for the pvSurfaces[0] and V-dir for U-Dir</param>
        /// <param name="bOwnsGeometry">Does this section own the geometry which it was constructed with</param>
        public IwBlendSection(IwCurve p3DCurve, IwSurface pTangentField, IwSrfParamType eSurfParam, bool bOwnsGeometry)
        {
            // The 3D curve is stored as its NURBS form, so Curve3D returns what GetNURBS gives
            // back rather than the curve passed in.
            m_p3DCurve = (p3DCurve.GetNURBS(false));
            m_pUVCurve = null;
            m_pSurface = pTangentField;
            // With a 3D curve the cross boundary type and tangent scale do not steer the blend, so
            // fixed defaults are set here.
            m_eCrossBoundaryType = IwCrossBoundaryType.GeometricContinuity1;
            m_dTangentScale = 1.0;
            m_bOwnsGeometry = bOwnsGeometry;
            m_eSurfParam = eSurfParam;
            m_bFlipSurfaceTangentDirection = false;
            m_eOrientation = IwOrientationType.SameOrientation;
            m_bSurfaceIsNormalSection = false;
        }

        /// <summary>
        /// Creates a blend relying on curves in u,v space defined on the surfaces for tracking the spine.
        /// </summary>
        /// <param name="pUVCurve">The UV Curve</param>
        /// <param name="pSurface">The surface holding the UV Curve</param>
        /// <param name="pOpt3DCurve">An optional 3D curve for tracking the spline</param>
        /// <param name="eSurfParam">V-direction if U-const is passed in for the pvSurfaces[0] and V-dir for U-Dir</param>
        /// <param name="eCrossBoundaryType">The tangency type</param>
        /// <param name="bOwnsGeometry">Whether this section owns the geometry or not</param>
        public IwBlendSection(IwCurve pUVCurve, IwSurface pSurface, IwBSplineCurve pOpt3DCurve, IwSrfParamType eSurfParam, IwCrossBoundaryType eCrossBoundaryType, bool bOwnsGeometry = false)
        {
            // The 3D curve is optional here and may be null; Draw calls it
            // without a null check and needs one.
            m_p3DCurve = pOpt3DCurve;
            m_pUVCurve = pUVCurve;
            m_pSurface = pSurface;
            m_eCrossBoundaryType = eCrossBoundaryType;
            m_eSurfParam = eSurfParam;
            m_eOrientation = IwOrientationType.SameOrientation;
            m_dTangentScale = 1.0;
            m_bOwnsGeometry = bOwnsGeometry;
            m_bFlipSurfaceTangentDirection = false;
            m_bSurfaceIsNormalSection = false;
        }

        /// <summary>
        /// Check if this blend section has been disposed
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose geometry owned by this shell
        /// </summary>
        public virtual void Dispose()
        {
            // A second Dispose does nothing, so owned geometry is unlinked at most once.
            if (!IsDisposed)
            {
                // Geometry is unlinked only when this section owns it; shared curves and surfaces
                // are left to their owner.
                if (m_bOwnsGeometry)
                {
                    if (m_p3DCurve != null)
                     
                    {
                        m_p3DCurve.Unlink();
                    }
                    
                    if (m_pUVCurve != null)
                     
                    {
                        m_pUVCurve.Unlink();
                    }


                    if (m_pSurface != null)
                     
                    {
                        m_pSurface.Unlink();
                    }
                }
                // The flag is set even when nothing was owned, so IsDisposed reports only that
                // Dispose ran.
                IsDisposed = true;
            }
        }

        public IwBSplineCurve Curve3D
        {
            get
            {
                return m_p3DCurve;
            }
        }

        public IwBSplineCurve CurveUV
        {
            get
            {
                // Null when the UV curve is not a B-spline; GetUVAsCurve returns it whatever its
                // type.
                return m_pUVCurve as IwBSplineCurve;
            }
            set
            {
                m_pUVCurve = value;
            }
        }

        public IwCurve GetUVAsCurve()
        {
            return m_pUVCurve;
        }

        public IwSurface Surface
        {
            get
            {
                return m_pSurface;
            }
            set
            {
                m_pSurface = value;
            }
        }
        /// <summary>
        /// Whether this section owns its associated curves and surfaces
        /// </summary>
        public bool OwnsGeometryFlag
        {
            set
            {
                m_bOwnsGeometry = value;
            }
        }

        public bool FlipSurfaceTangentDirectionFlag
        {
            set
            {
                m_bFlipSurfaceTangentDirection = value;
            }
        }

        public IwCrossBoundaryType CrossBoundaryType
        {
            set
            {
                m_eCrossBoundaryType = value;
            }
        }

        public void SetCrossDerivs(int lNumDerivs, IwVector3d[] pStartDerivs,
             IwVector3d[] pEndDerivs)
        {
            // At most three cross derivatives are kept; a larger count is cut to 3, so with 5
            // given only entries 0..2 of each array are read.
            if (lNumDerivs > 3)
            {
                lNumDerivs = 3;
            }

            // The lists only grow to fit the requested count and never shrink, so entries left
            // from an earlier call with a larger count stay in place.
            while (m_vStartCrossDerivs.Count < lNumDerivs)
            {
                m_vStartCrossDerivs.Add(new IwVector3d());
            }
            while (m_vEndCrossDerivs.Count < lNumDerivs)
            {
                m_vEndCrossDerivs.Add(new IwVector3d());
            }

            // Both arrays must hold at least lNumDerivs entries (after the cap), or indexing
            // throws.
            for (int i = 0; i < lNumDerivs; i++)
            {
                m_vStartCrossDerivs[i] = pStartDerivs[i];
                m_vEndCrossDerivs[i] = pEndDerivs[i];
            }
        }

        public void ComputeLocalStartEndInFrame()
        {
            // Start and end lists are assumed to hold the same count; only the start count sizes
            // both frame lists, so call SetCrossDerivs first so the two lists match.
            int lNumDerivs = m_vStartCrossDerivs.Count;

            ArrayListUtils.SetSize(m_vStartCrossDerivsInFrame, lNumDerivs);
            ArrayListUtils.SetSize(m_vEndCrossDerivsInFrame, lNumDerivs);

            // Start derivatives are taken at normalized parameter 0 and end derivatives at 1.
            ComputeLocalFrameVectors(0.0, lNumDerivs, m_vStartCrossDerivs,
                                     m_vStartCrossDerivsInFrame);

            ComputeLocalFrameVectors(1.0, lNumDerivs, m_vEndCrossDerivs,
                                     m_vEndCrossDerivsInFrame);
        }

        public void Evaluate(double dNormalizedParameter,
                                    int lNumberDerivatives,
                                    out IwVector3d rPoint,
                                    List<IwVector3d> rDerivatives)
        {
            Evaluate(dNormalizedParameter, lNumberDerivatives, out rPoint, rDerivatives, null);
        }

        /// <summary>
        /// Given a point along this section, determine the normal in space for the surface.
        /// </summary>
        public void EvaluateDerivSurfaceNormal(double dNormalizedParameter, out IwVector3d normal)
        {
            IwVector3d pt = new IwVector3d();
            // The normalized parameter in [0,1] maps onto the UV curve's natural interval; with
            // interval [2,6], 0.25 gives 3.
            IwExtent1d natInt = m_pUVCurve.NaturalInterval;
            m_pUVCurve.EvaluatePoint(natInt.Evaluate(dNormalizedParameter), out pt);
            // The UV curve is evaluated as a 3D curve whose x and y hold the surface u and v; z is
            // dropped.
            IwVector2d uv = new IwVector2d(pt.x, pt.y);
            m_pSurface.EvaluateNormal(uv, true, true, out normal);
        }

        public double GetTangentScale()
        {
            return m_dTangentScale;
        }


        /// <summary>
        /// This function will return true if a curve or surface in the blend is of constant radius size.
        /// </summary>
        /// <remarks>
        /// If the section is type cross section, then there should be a cross section value of 0.  If the u or v curve was one of
        /// the constant ones in the direction we are testing then rlCrossSection is set to 0. If neither of those two
        /// params we return a value of -1.
        /// </remarks>
        public bool IsFilletSection(double dTestTol, out int rlCrossSection, out bool rbIsCurveCrossSection)
        {
            double dRadius = 0;
            double dKnotNum = 0;
            double dInternalValue = 1;
            IwAxis2Placement axis = new IwAxis2Placement(false);

            // The 3D curve is tested first; when it is a fillet cross section the surface is not
            // looked at.
            rbIsCurveCrossSection = false;
            rlCrossSection = -1;
            if (m_p3DCurve != null)
            m_p3DCurve.TestForFilletCrossSection(dTestTol,
                    out rbIsCurveCrossSection,
                    out rlCrossSection,
                    out dRadius,
                    out dKnotNum,
                    out dInternalValue,
                    ref axis);

            if (rbIsCurveCrossSection == true)
            { return true; }

            IwExtent2d srfDomain = m_pSurface.NaturalUVDomain;
            IwVector2d vSrfMid = srfDomain.Mid;

            // The iso curve is taken at the middle of the surface domain, along u unless the
            // parameter type is the V direction.
            double dParam = vSrfMid.x;
            if (m_eSurfParam == IwSrfParamType.VDirection)
            {
                dParam = vSrfMid.y;
            }

            IwCurve pCrossCurve = null;
            // Tolerance 1.0e-10 is used to build the iso curve, separate from dTestTol used for
            // the fillet test.
            m_pSurface.CreateIsoParametricCurve(m_eSurfParam,
                    dParam,
                    1.0e-10,
                    out pCrossCurve);

            bool bFilletCrossSec;
            // This call overwrites rlCrossSection, so on a false result it holds the surface
            // curve's value, not the 3D curve's.
            pCrossCurve.TestForFilletCrossSection(dTestTol,
                    out bFilletCrossSec,
                    out rlCrossSection,
                    out dRadius,
                    out dKnotNum,
                    out dInternalValue,
                    ref axis);

            if (bFilletCrossSec == true)
            { return true; }

            return false;
        }

        public void SetTangentScale(double dScale)
        {
            m_dTangentScale = dScale;
        }

        /// <summary>
        /// A debugging drawer.
        /// </summary>
        public void Draw(bool specialCase = false)
        {
            // Curve3D is drawn without a null check, so drawing needs a 3D curve even for a
            // section built from a UV curve.
            IwCurve pCurveUV = GetUVAsCurve();
            IwSurface pSurf = Surface;
            IwCurve pCurve3D = Curve3D;
            Gfx.Cyan();

            pCurve3D.Draw();
            if (pCurveUV != null) //UV Curve defined
            {
                // 51 samples from t = 0 to 1 in steps of 0.02, both ends included.
                for (int i = 0; i <= 50; i++)
                {
                    double t = i * (1.0) / (50);

#region draw
                    IwExtent1d curveIntOne = pCurveUV.NaturalInterval;
                    if (pSurf != null) //draw tangent vectors
                    {
                        IwVector3d vPt;
                        // Tangents come from the UV curve's own parameter so they sit on the
                        // surface exactly.
                        pCurveUV.EvaluatePoint(curveIntOne.Evaluate(t), out vPt);
                        IwVector2d vUV = new IwVector2d(vPt.x, vPt.y);
                        IwVector3d vNrm;
                        IwVector3d vTempTangent;
                        // The tangent drawn in blue, or white for the special case, is the one
                        // returned with the normal; red marks the u and v derivatives.
                        pSurf.EvaluateNormal(vUV, true, true, out vNrm, out vTempTangent);
                        IwVector3d vPos;
                        IwVector3d vDu;
                        IwVector3d vDv;
                        pSurf.Evaluate1stDerivatives(vUV, true, true, out vPos, out vDu, out vDv);
                        Gfx.Red();
                        vDu.Draw(vPos);
                        vDv.Draw(vPos);
                        Gfx.Cyan();
                        if (specialCase)
                            Gfx.White();
                        else
                            Gfx.Blue();
                        vTempTangent.Draw(vPos);
                    }//end draw tangent vectors

                    // The 3D point is sampled at the same normalized t as the UV point, so the two
                    // line up only when both curves are parameterized alike.
                    IwExtent1d curveIntTwo = pCurve3D.NaturalInterval;
                    IwVector3d point;
                    pCurve3D.EvaluatePoint(curveIntTwo.Evaluate(t), out point);
                    point.Draw();
#endregion
                }//end draw curves
            }
            else
            {
                // Without a UV curve the surface point is found by dropping each 3D curve point
                // onto the surface.
                for (int i = 0; i <= 50; i++)
                {
                    double t = i * (1.0) / (50);

#region draw_2
                    IwExtent1d interval_one = Curve3D.NaturalInterval;
                    if (pSurf != null) //draw tangent vectors
                    {
                        IwVector3d vPt;
                        Curve3D.EvaluatePoint(interval_one.Evaluate(t), out vPt);
                        IwVector2d vUV;
                        // The uv comes from projecting, so for a 3D curve off the surface the
                        // drawn vectors are at the nearest surface point.
                        pSurf.DropPoint(vPt, out vUV, null);
                        IwVector3d vPos, vDu, vDv;
                        pSurf.Evaluate1stDerivatives(vUV, true, true, out vPos, out vDu, out vDv);
                        Gfx.Red();
                        vPos.Draw();
                        // Only the v derivative is drawn in this branch, with the surface point
                        // itself.
                        vDv.Draw(vPos);

                        Gfx.Cyan();
                    }//end draw tangent vectors

                    // Draw Blend Curve
                    IwExtent1d interval_two = pCurve3D.NaturalInterval;
                    IwVector3d point1;
                    pCurve3D.EvaluatePoint(interval_two.Evaluate(t), out point1);
                    point1.Draw();
#endregion
                }//end draw curves
            }

            // The surface and its knot lines are drawn once after all samples.
            if (Surface != null)
                Surface.DrawWithKnots();
        }
    } //end of class IwBlendSection
}
