/*
 * Turns a fillet's centre line and two rail curves into a B-spline fillet surface, with three
 * interchangeable strategies behind one abstract base. The linear generator uses straight cross
 * sections and a ruled surface between the rails. The circular generator hands all of its stored
 * options to IwBlendSurface.CreateCircularFilletFromCurves. The blend-curve generator samples a
 * cross section at each rail knot through CreateCrossSection, then builds a ruled, revolved,
 * skinned or rail-swept surface from those sections. The rail-usage value on the base class is
 * shared state: it should be set with SetRailUsage before CreateSurface, because the circular and
 * blend-curve generators read it while they build the surface.
 */
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwVector2d = Core.IwVector2d;
    using IwVector3d = Core.IwVector3d;
    using IwSurface = Surface.IwSurface;
    using IwCurve = Curve.IwCurve;
    using IwTsectPnt = BrepOperations.IwTsectPnt;
    using IwBSplineCurve = Curve.IwBSplineCurve;
    using IwBSplineSurface = Surface.IwBSplineSurface;
    using IwRuledSurfaceCreator = Construction.IwRuledSurfaceCreator;
    using IwAssert = Core.IwAssert;
    using IwExtent1d = Core.IwExtent1d;
    using IwExtent2d = Core.IwExtent2d;
    using IwAxis2Placement = Core.IwAxis2Placement;
    using IwBlendSurface = Construction.IwBlendSurface;
    using IwStatus = Core.IwStatus;
    using IwSrfParamType = Surface.IwSrfParamType;
    using ArrayListUtils = Core.ArrayListUtils;
    using IwFilletSolverType = Core.IwFilletSolverType;

    /// <summary>
    /// ＜summary＞
    /// An abstract handler class
    /// ＜/summary＞
    /// </summary>
    public abstract class IwFilletSurfaceGenerator
    {
        /// <summary>
        /// The circular generator passes this value through to the blend call. In the blend-curve
        /// generator, 0 selects skinning through the cross sections and any other value selects a
        /// sweep along both rails.
        /// </summary>
        public void SetRailUsage(int lRailUsage)
        {
            m_lRailUsage = lRailUsage;
        }

        /// <summary>
        /// Builds one cross-section curve from sP1 to sP2 around sCenter. The UV arguments are
        /// nullable, and the linear version ignores the surfaces, the UVs, the centre and the
        /// tolerance.
        /// </summary>
        public abstract void CreateCrossSection(IwSurface pSurf1, IwSurface pSurf2, IwVector2d? pUV1, IwVector2d? pUV2, IwVector3d sCenter, IwVector3d sP1, IwVector3d sP2, double dApproximationTol, out IwCurve rpCrossSectionCurve);
        /// <summary>
        /// Builds the whole fillet surface from the centre line and the two rails. The result comes
        /// back through rpFilletSurface, which can be null when the build fails.
        /// </summary>
        public abstract void CreateSurface(IwFilletSolver rFilletSolver,
                                 IwBSplineCurve pCenterLine,
                                 IwBSplineCurve pRail1Curve, IwBSplineCurve pRail2Curve,
                                 List<IwTsectPnt> crFilletPoints,
                                 IwSurface pSurf1, IwCurve pUV1,
                                 IwSurface pSurf2, IwCurve pUV2,
                                 out IwBSplineSurface rpFilletSurface);

        public IwFilletSurfaceGenerator()
        {
        }

        public abstract IwFilletSurfaceGeneratorType FilletSurfaceGeneratorType
        {
            get;
        }

        /// <summary>
        /// The default of 1 means the blend-curve generator sweeps along the rails unless
        /// SetRailUsage(0) is called first.
        /// </summary>
        public int m_lRailUsage = 1;
    };

    public class IwLinearCrossSectionFSG : IwFilletSurfaceGenerator
    {
        public IwLinearCrossSectionFSG() : base() { }

        public override void CreateCrossSection(IwSurface pSurf1, IwSurface pSurf2, IwVector2d? pUV1, IwVector2d? pUV2, IwVector3d sCenter, IwVector3d sP1, IwVector3d sP2, double dApproximationTol, out IwCurve rpCrossSectionCurve)
        {
            // The section is a straight segment joining the two rail points; no surface data
            // shapes it.
            rpCrossSectionCurve = IwCurve.CreateLineSegment(3, false, sP1, sP2);
        }

        public override void CreateSurface(IwFilletSolver rFilletSolver,
                                           IwBSplineCurve pCenterLine,
                                           IwBSplineCurve pRail1Curve, IwBSplineCurve pRail2Curve,
                                           List<IwTsectPnt> crFilletPoints,
                                           IwSurface pSurf1, IwCurve pUV1,
                                           IwSurface pSurf2, IwCurve pUV2,
                                           out IwBSplineSurface rpFilletSurface)
        {
            // Only the two rails define the surface: a ruled surface between them in the V
            // direction. The `as` cast yields null if the creator returns a surface that is not a
            // B-spline.
            rpFilletSurface = IwRuledSurfaceCreator.CreateRuledSurface(pRail1Curve, pRail2Curve, IwSrfParamType.VDirection, 1e-10) as IwBSplineSurface;
        }

        public override IwFilletSurfaceGeneratorType FilletSurfaceGeneratorType
        {
            get { return IwFilletSurfaceGeneratorType.Linear; }
        }
    }

    public partial class IwCircularCrossSectionFSG : IwFilletSurfaceGenerator
    {
        private bool m_bApproximateArcs;
        /// <summary>
        /// Stored unchanged and passed as the tolerance-percent-of-radius argument of the circular
        /// blend call.
        /// </summary>
        private double m_dTolPercentRadius;
        private bool m_bMirror;
        private bool m_bComplement;

        /// <summary>
        /// bApproximateArcs is stored in m_bApproximateArcs.
        /// </summary>
        public IwCircularCrossSectionFSG(bool bApproximateArcs, double dTolPercentRadius, bool bMirror, bool bComplement) : base()
        {
            m_bApproximateArcs = bApproximateArcs;
            m_dTolPercentRadius = dTolPercentRadius;
            m_bMirror = bMirror;
            m_bComplement = bComplement;
        }

        public double GetTolPercentRadius() { return m_dTolPercentRadius; }
        public bool GetApproximateArcs() { return m_bApproximateArcs; }

        public override void CreateSurface(IwFilletSolver rFilletSolver,
                                 IwBSplineCurve pCenterLine,
                                 IwBSplineCurve pRail1Curve, IwBSplineCurve pRail2Curve,
                                 List<IwTsectPnt> crFilletPoints,
                                 IwSurface pSurf1, IwCurve pUV1,
                                 IwSurface pSurf2, IwCurve pUV2,
                                 out IwBSplineSurface rpFilletSurface)
        {
            // The solver contributes only its approximation tolerance to the blend call.
            double dApproximationTol = rFilletSolver.ApproximationTol;
            bool bNeedG1Continuity = false; // Assume G0 is sufficient here

            _ = rFilletSolver.SolverType;

            // G1 stays off for every solver type. This differs from IwBlendCurveCrossSectionFSG,
            // which turns G1 on for constant-radius solvers.
            CreateSurfaceFromCurves(pCenterLine, pRail1Curve, pRail2Curve, dApproximationTol, bNeedG1Continuity, pSurf1, pUV1, pSurf2, pUV2, out rpFilletSurface);
        }

        public void CreateSurfaceFromCurves(IwBSplineCurve rCenterLine,
                                                  IwBSplineCurve rRail1Curve, IwBSplineCurve rRail2Curve,
                                                  double dApproximationTol,
                                                  bool bNeedG1Continuity,
                                                  IwSurface pSurf1, IwCurve pUV1,
                                                  IwSurface pSurf2, IwCurve pUV2,
                                                  out IwBSplineSurface rpFilletSurface)
        {
            rpFilletSurface = null;

            // Mirror, complement, arc approximation, tolerance percent and rail usage all come
            // from this instance's fields, so the same curves can give different surfaces on
            // differently built generators.
            IwBlendSurface.CreateCircularFilletFromCurves(rCenterLine, rRail1Curve, rRail2Curve, dApproximationTol,
                                                          m_lRailUsage, bNeedG1Continuity, m_bApproximateArcs,
                                                          m_bComplement, m_bMirror, m_dTolPercentRadius, out rpFilletSurface);
        }

        /// <summary>
        /// Works like CreateSurfaceFromCurves, but also forwards optNewRailCrvs to the blend call,
        /// which can fill it with new rail curves. The returned status is Success on every path,
        /// whatever the blend call produced.
        /// </summary>
        public IwStatus CreateSurfaceFromCurvesWithNewRailCrvs(IwBSplineCurve rCenterLine,
                                                               IwBSplineCurve rRail1Curve, IwBSplineCurve rRail2Curve,
                                                               double dApproximationTol,
                                                               bool bNeedG1Continuity,
                                                               IwSurface pSurf1, IwBSplineCurve pUV1,
                                                               IwSurface pSurf2, IwBSplineCurve pUV2,
                                                               out IwBSplineSurface rpFilletSurface,
                                                               List<IwBSplineCurve> optNewRailCrvs = null)
        {
            IwBlendSurface.CreateCircularFilletFromCurves(rCenterLine, rRail1Curve, rRail2Curve, dApproximationTol,
                                                          m_lRailUsage, bNeedG1Continuity, m_bApproximateArcs,
                                                          m_bComplement, m_bMirror, m_dTolPercentRadius,
                                                          out rpFilletSurface, optNewRailCrvs);

            return IwStatus.Success;
        }

        public override IwFilletSurfaceGeneratorType FilletSurfaceGeneratorType
        {
            get { return IwFilletSurfaceGeneratorType.Circular; }
        }
    }

    public partial class IwBlendCurveCrossSectionFSG : IwFilletSurfaceGenerator
    {
        private int m_lContinuity;
        /// <summary>
        /// Stored and exposed through BlendScale and Continuity; the surface construction below
        /// does not read it.
        /// </summary>
        private double m_dBlendScale;

        public IwBlendCurveCrossSectionFSG(double dBlendScale, int lContinuity) : base()
        {
            m_dBlendScale = dBlendScale;
            m_lContinuity = lContinuity;
        }

        public override void CreateSurface(IwFilletSolver rFilletSolver,
                                 IwBSplineCurve pCenterLine,
                                 IwBSplineCurve pRail1Curve, IwBSplineCurve pRail2Curve,
                                 List<IwTsectPnt> crFilletPoints,
                                 IwSurface pSurf1, IwCurve pUV1,
                                 IwSurface pSurf2, IwCurve pUV2,
                                 out IwBSplineSurface rpFilletSurface)
        {
            double dApproximationTol = rFilletSolver.ApproximationTol;
            bool bNeedG1Continuity = false; // Assume G0 is sufficient here

            // Constant-radius fillets ask the surface builder for G1 continuity; every other
            // solver type keeps G0.
            if (rFilletSolver.SolverType == IwFilletSolverType.ConstantRadius)
                bNeedG1Continuity = true;

            CreateSurfaceFromCurves(pCenterLine, pRail1Curve, pRail2Curve, dApproximationTol, bNeedG1Continuity, pSurf1, pUV1, pSurf2, pUV2, out rpFilletSurface);
        }

        public void CreateSurfaceFromCurves(IwBSplineCurve rCenterLine,
                                                  IwBSplineCurve rRail1Curve, IwBSplineCurve rRail2Curve,
                                                  double dApproximationTol,
                                                  bool bNeedG1Continuity,
                                                  IwSurface pSurf1, IwCurve pUV1,
                                                  IwSurface pSurf2, IwCurve pUV2,
                                                  out IwBSplineSurface rpFilletSurface)
        {
            rpFilletSurface = null;

            // The knots of rail 1 become the sample parameters for the cross sections. Rail 2 is
            // expected to have the same number of knots, so that both rails can be sampled at the
            // same parameters.
            List<double> vParams = new List<double>();
            rRail1Curve.GetKnots(vParams);

            List<double> vRail2Params = new List<double>();
            rRail2Curve.GetKnots(vRail2Params);
            if (vRail2Params.Count != vParams.Count)
                IwAssert.Fails();

            // The capacity is twice the knot count; at most one section is added per knot.
            List<IwBSplineCurve> cross_sections = new List<IwBSplineCurve>(vParams.Count * 2);
            List<double> rCrossSectionParams = new List<double>();
            // With only two knot values there is a single span, so knots are added at one third
            // and two thirds of it. For example, knots [0, 3] become [0, 1, 2, 3]. Both rails get
            // the same insertions so they stay parametrically matched, and only rail 1's knots are
            // read back.
            if (vParams.Count == 2)
            {
                double thirdSpan = (vParams[1] - vParams[0]) / 3.0;
                double firstParam = vParams[0] + thirdSpan;
                double secondParam = firstParam + thirdSpan;
                rRail1Curve.InsertOneKnot(firstParam);
                rRail2Curve.InsertOneKnot(firstParam);
                rRail1Curve.InsertOneKnot(secondParam);
                rRail2Curve.InsertOneKnot(secondParam);
                rRail1Curve.GetKnots(vParams);
            }
            // At least two knot values are assumed. While fewer than four exist, the longest span
            // is halved on both rails. For example, [0, 1, 4] has its longest span 1..4 (index 2),
            // so 2.5 is inserted and the list becomes [0, 1, 2.5, 4]. Because the test is strictly
            // greater-than, a tie goes to the earlier span.
            while (vParams.Count < 4)
            {
                int longestSpan = 0;
                double longestSpanLength = 0.0;
                for (int i = 1; i < vParams.Count; ++i)
                {
                    double spanLength = vParams[i] - vParams[i - 1];
                    if(spanLength > longestSpanLength)
                    {
                        longestSpan = i;
                        longestSpanLength = spanLength;
                    }
                }

                double midParam = (vParams[longestSpan] + vParams[longestSpan-1]) / 2.0;
                rRail1Curve.InsertOneKnot(midParam);
                rRail2Curve.InsertOneKnot(midParam);
                rRail1Curve.GetKnots(vParams);
            }

            // The periodicity of the centre line is tested over rail 1's interval. When it is
            // periodic, the last section reuses the first one so that the surface closes.
            bool bPeriodic = rCenterLine.IsPeriodic(rRail1Curve.NaturalInterval);

            int paramCount = vParams.Count;
            // Each span i is visited with j = 0 (span start) and j = 1 (span end). The start is
            // only sampled for the first span, so every knot is sampled exactly once. For knots
            // [0, 1, 2, 3], span 1 samples 0 and 1, span 2 samples 2 and span 3 samples 3, which
            // gives four sections whose parameters match the knots.
            for (int i = 1; i < paramCount; ++i)
            {
                IwVector3d n0 = new IwVector3d();
                IwVector3d r10 = new IwVector3d();
                IwVector3d r20 = new IwVector3d();
                int min = 0;
                int max = min + 1;
                for (int j = min; j <= max; j++)
                {
                    // With min = 0 the divisor is 1, so the parameter is the span start plus j
                    // times the span length. The two overrides below then pin it exactly to the
                    // knot values, with no rounding.
                    double param = vParams[i - 1] + j * (vParams[i] - vParams[i - 1]) / (min + 1.0);
                    if (j == 0)
                        param = vParams[i - 1];
                    if (j == (min + 1))
                        param = vParams[i];
                    if (j > 0 || i == 1)
                    {
                        rCenterLine.EvaluatePoint(param, out n0);
                        rRail1Curve.EvaluatePoint(param, out r10);
                        rRail2Curve.EvaluatePoint(param, out r20);

                        IwVector2d uv1 = new IwVector2d();
                        IwVector2d uv2 = new IwVector2d();
                        IwVector2d prefUV = new IwVector2d();
                        // UV seeds come from the UV curves only when both are present. The UV
                        // curves are evaluated at the rail parameter, and their x and y give the u
                        // and v. Otherwise uv1 and uv2 stay default vectors, and they are still
                        // passed as non-null values.
                        if (pUV1 != null && pUV2 != null)
                        {
                            IwVector3d pt1 = new IwVector3d();
                            IwVector3d pt2 = new IwVector3d();
                            pUV1.EvaluatePoint(param, out pt1);
                            pUV2.EvaluatePoint(param, out pt2);

                            prefUV = new IwVector2d(pt1.x, pt1.y);
                            IwVector2d prefUV2 = new IwVector2d(pt2.x, pt2.y);
                            uv1 = prefUV;
                            uv2 = prefUV2;
                        }
                        
                        IwCurve cross_section = null;
                        // On the last span only the end knot is sampled, so for a periodic centre
                        // line the final section is a copy of the first instead of a new
                        // computation.
                        if (bPeriodic && i == paramCount - 1)
                            cross_section = new IwBSplineCurve(cross_sections[0]);
                        else
                            CreateCrossSection(pSurf1, pSurf2,
                                                uv1, uv2,
                                                n0, r10, r20,
                                                dApproximationTol,
                                                out cross_section);

                        rCrossSectionParams.Add(param);
                        // Each section is converted to its NURBS form, so the later surface
                        // builders get B-spline curves.
                        cross_sections.Add(cross_section.GetNURBS(true));
                    }
                }
            }

            // This tolerance is shared by the line and arc tests below.
            double dZeroTol = 1e-08;

            IwVector3d start = new IwVector3d();
            IwVector3d end = new IwVector3d();
            // The ruled-surface shortcut is only taken when the centre line is a straight line and
            // has degree 1.
            bool bOneLine = rCenterLine.IsApproxLine(11, dZeroTol, out start, out end);
            if (rCenterLine.Degree != 1 && bOneLine)
                bOneLine = false;

            bool bOneUCurve = false;
            // The shortcut also needs both rails to be lines whose second output lies within 1e-5
            // radians of the centre line's end output. If either rail fails this test, bOneUCurve
            // goes back to false.
            if (bOneLine)
            {
                bOneUCurve = true;
                IwVector3d model_cp = new IwVector3d();
                IwVector3d vector = new IwVector3d();
                rRail1Curve.IsApproxLine(11, dZeroTol, out model_cp, out vector);
                vector.AngleBetweenInRadians(end, out double dAngle);
                if (dAngle > 1.0E-005)
                    bOneUCurve = false;
                rRail2Curve.IsApproxLine(11, dZeroTol, out model_cp, out vector);
                vector.AngleBetweenInRadians(end, out dAngle);
                if (dAngle > 1.0E-005)
                    bOneUCurve = false;
            }

            rpFilletSurface = null;
            if (bOneUCurve)
            {
                // The surface is ruled between the first and last cross sections, so the sections
                // in between are not used. It is then reparameterized to rail 1's interval in one
                // direction and [0, 1] in the other. For example, a rail interval of [2, 5] gives
                // the domain (2, 0)-(5, 1).
                IwBSplineCurve pCurve1 = cross_sections[0];
                IwBSplineCurve pCurve2 = cross_sections[cross_sections.Count - 1];
                rpFilletSurface = IwRuledSurfaceCreator.CreateRuledSurface(pCurve1, pCurve2, IwSrfParamType.UDirection, 1e-10) as IwBSplineSurface;
                IwExtent1d interval = rRail1Curve.NaturalInterval;
                IwVector2d pt0 = new IwVector2d(interval.Min, 0.0);
                IwVector2d pt1 = new IwVector2d(interval.Max, 1.0);
                IwExtent2d domain = new IwExtent2d(pt0, pt1);
                rpFilletSurface.Reparameterize(domain);
            }
            else
            {
                IwAxis2Placement center = new IwAxis2Placement(false);
                // A surface of revolution is used only if the centre line is a degree-2 arc and
                // both rails are degree-2 arcs too. The rails' placements are written into tmpplc
                // and then discarded. Only the centre line's axis and radius feed the revolution.
                bool bOneArc = rCenterLine.IsApproxArc(11, dZeroTol, ref center, out double begin_angle, out double end_angle, out double radius);
                bool bOneRevolve = false;
                if (bOneArc && rCenterLine.Degree == 2)
                {
                    bOneRevolve = true;
                    IwAxis2Placement tmpplc = new IwAxis2Placement(false);
                    double dummy1, dummy2, dummy3;
                    if (!rRail1Curve.IsApproxArc(11, dZeroTol, ref tmpplc, out dummy1, out dummy2, out dummy3)
                        || rRail1Curve.Degree != 2)
                            bOneRevolve = false;
                    if (!rRail2Curve.IsApproxArc(11, dZeroTol, ref tmpplc, out dummy1, out dummy2, out dummy3)
                        || rRail2Curve.Degree != 2)
                            bOneRevolve = false;
                }

                if (bOneRevolve)
                {
                    // The first cross section is revolved about the centre-line arc's axis, and
                    // the surface is then given the same rail-interval-by-[0, 1] domain as the
                    // ruled case.
                    rpFilletSurface = IwBSplineSurface.CreateSurfOfRevolution(cross_sections[0], center.Origin, center.ZAxis, radius);
                    IwExtent1d interval = rRail1Curve.NaturalInterval;
                    IwVector2d pt0 = new IwVector2d(interval.Min, 0.0);
                    IwVector2d pt1 = new IwVector2d(interval.Max, 1.0);
                    IwExtent2d domain = new IwExtent2d(pt0, pt1);
                    rpFilletSurface.Reparameterize(domain);
                }
                else
                {
                    IwBSplineSurface[] dummySurface = new IwBSplineSurface[2];

                    // For closed rails, the last section is unlinked and replaced by a copy of the
                    // first, so the two ends of the surface use identical curves.
                    if (rRail1Curve.IsClosed(rRail1Curve.NaturalInterval) && rRail2Curve.IsClosed(rRail2Curve.NaturalInterval)) // make two cross sections so they match exactly
                    {
                        cross_sections[0].Copy(out IwCurve firstSection);
                        cross_sections[cross_sections.Count - 1].Unlink();
                        ArrayListUtils.RemoveLast(cross_sections);
                        cross_sections.Add(firstSection as IwBSplineCurve);
                    }

                    // Skinning places the sections at rCrossSectionParams, which are the knot
                    // values sampled above. The sweep instead follows both rails. If the sweep
                    // does not return Success, it asserts, sets the surface to null and returns at
                    // once.
                    if (m_lRailUsage == 0)
                    {
                        IwBSplineSurface.CreateSkinnedSurface(cross_sections, true, IwSrfParamType.UDirection, dApproximationTol, null, null, false, rCrossSectionParams, dummySurface, out rpFilletSurface);
                    }
                    else
                    {
                        if (IwBSplineSurface.CreateRailsSweeperSurface(new List<IwBSplineCurve> { rRail1Curve, rRail2Curve }, cross_sections, out rpFilletSurface) != IwStatus.Success)
                        {
                            IwAssert.Fails();
                            rpFilletSurface = null;
                            return;
                        }
                    }

                    // Any auxiliary surfaces that skinning wrote into dummySurface are unlinked.
                    // After the sweep path the entries stay null and are skipped.
                    for (int i = 0; i < 2; ++i)
                    {
                        if (dummySurface[i] != null)
                            dummySurface[i].Unlink();
                    }
                }
            }
        }

        public double BlendScale { get { return m_dBlendScale; } }
        public int Continuity { get { return m_lContinuity; } }

        public override IwFilletSurfaceGeneratorType FilletSurfaceGeneratorType
        {
            get { return IwFilletSurfaceGeneratorType.BlendCurve; }
        }
    }
}
