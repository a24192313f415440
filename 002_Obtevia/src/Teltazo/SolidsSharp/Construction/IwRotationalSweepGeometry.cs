/*
 * Carries edges and faces around an axis through a base point by a sweep angle in degrees.
 * EdgeSweepSame first asks my_check_edge_on_axis whether the edge lies on the axis, and that check
 * uses my_check_edge_vertices_on_axis for the distances from the end points to the axis. An edge
 * on the axis, or any edge in an exact 360-degree sweep, keeps its trimmed copy; other edges are
 * rotated by the sweep angle. FaceSweepSame rotates a copy of the face surface the same way, and
 * my_create_rot_surf builds the surface of revolution traced by a curve. The constructor sets the
 * base point, axis, angle and tolerance, and every instance method reads them.
 */
using System;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    //****************************************************************************
    //**** IwRotationalSweepGeometry
    //****************************************************************************
    public partial class IwRotationalSweepGeometry : IwSweepGeometryCreation
    {
        private IwVector3d m_sBasePt;
        private IwVector3d m_sAxis;
        /// <summary>
        /// Sweep angle in degrees. The constructor requires it to lie in [0, 360]. It must also
        /// equal 0 or 360 exactly, or lie more than 0.0001 from both.
        /// </summary>
        private double m_dAngle;
        /// <summary>
        /// Distance tolerance. The edge methods use the larger of this value and the edge or B-rep
        /// tolerance.
        /// </summary>
        private double m_dEps;

        public IwRotationalSweepGeometry(IwVector3d crCenter, IwVector3d crAxis, double dAngle, double dEps)
        {
            m_sBasePt = crCenter;
            m_sAxis = crAxis;
            m_dAngle = dAngle;
            m_dEps = dEps;

            // From here on m_sAxis is a unit direction, so later uses depend only on the direction
            // of crAxis.
            m_sAxis.Unitize();

            IwAssert.IsTrue((0.0 <= dAngle) && (dAngle <= 360.0));
            // Values near the ends are rejected unless they equal the ends exactly. For example,
            // 359.99995 fails the second check, while 360.0 skips it.
            double d = 0.0001;
            if (dAngle != 0.0)
            {
                IwAssert.IsTrue((dAngle > d));
            }
            if (dAngle != 360.0)
            {
                IwAssert.IsTrue((Math.Abs(360.0 - dAngle) > d));
            }
        }

        /// <summary>
        /// Compares an edge's two end points with the axis line. An end counts as on the axis when
        /// its distance from the axis is under dEps. For line edges only, bParallel is set when
        /// both ends are equally far from the axis. bPerp is set when both ends project to the same
        /// axis parameter, which means the line lies in a plane across the axis. For curved edges
        /// those two flags stay false.
        /// </summary>
        public static void my_check_edge_vertices_on_axis(
          IwVector3d rBasePt, IwVector3d rAxis,
          IwEdge pEdge, bool bEdgeIsLine, double dEps,
          out bool bStartOn, out bool bEndOn, out bool bParallel, out bool bPerp)
        {
            IwVertex pStartVtx = pEdge.StartVertex;
            IwVertex pEndVtx = pEdge.GetOtherVertex(pStartVtx);
            IwVector3d vStartPoint = pStartVtx.Point;
            IwVector3d vEndPoint = pEndVtx.Point;
            IwGeometryUtilities.LinePointDistance(rBasePt, rAxis, vStartPoint, out double dDistStart);
            IwGeometryUtilities.LinePointDistance(rBasePt, rAxis, vEndPoint, out double dDistEnd);
            bStartOn = false;
            bEndOn = false;
            bParallel = false;
            bPerp = false;
            if (dDistStart < dEps)
            {
                bStartOn = true;
            }
            if (dDistEnd < dEps)
            {
                bEndOn = true;
            }
            if (bEdgeIsLine)
            {
                if (Math.Abs(dDistStart - dDistEnd) < dEps)
                {
                    bParallel = true;
                }
                IwGeometryUtilities.LineClosestPoint(rBasePt, rAxis, vStartPoint, out double dParamStart);
                IwGeometryUtilities.LineClosestPoint(rBasePt, rAxis, vEndPoint, out double dParamEnd);
                // Example: ends projecting to axis parameters 2.0 and 2.00001, with dEps 0.001,
                // give bPerp even if their distances from the axis differ.
                if (Math.Abs(dParamStart - dParamEnd) < dEps)
                {
                    bPerp = true;
                }
            }
        }

        /// <summary>
        /// Sets bOnEdge when the whole edge lies along the axis. Both ends must be within dEps of
        /// it. A line edge then qualifies at once. A curved edge is intersected with the axis line
        /// over the axis parameter span between its ends, and it qualifies only on a single range
        /// solution that covers that span to within dEps.
        /// </summary>
        public static void my_check_edge_on_axis(
          IwVector3d rBasePt, IwVector3d rAxis,
          IwEdge pEdge, bool bEdgeIsLine, double dEps, out bool bOnEdge)
        {
            bOnEdge = false;
            IwCurve pCurve = pEdge.Curve;
            my_check_edge_vertices_on_axis(
                rBasePt, rAxis, pEdge, bEdgeIsLine, dEps,
                out bool bStartOn, out bool bEndOn, out bool bParallel, out bool bPerp);
            // An edge with an end off the axis cannot lie on it, so the intersection is skipped.
            if (!bStartOn || !bEndOn)
            {
                bOnEdge = false;
                return;
            }
            // A straight edge with both ends on the axis lies along it entirely.
            if (bEdgeIsLine)
            {
                if (bStartOn && bEndOn)
                {
                    bOnEdge = true;
                }
                else
                {
                    bOnEdge = false;
                }
                return;
            }
            IwVertex pStartVtx = pEdge.Vertex;
            IwVertex pEndVtx = pEdge.GetOtherVertex(pStartVtx);
            IwVector3d vStartPoint = pStartVtx.Point;
            IwVector3d vEndPoint = pEndVtx.Point;
            IwGeometryUtilities.LineClosestPoint(rBasePt, rAxis, vStartPoint, out double dStartPointParam);
            IwGeometryUtilities.LineClosestPoint(rBasePt, rAxis, vEndPoint, out double dEndPointParam);
            // Ordering the parameters keeps the extent minimum first, whichever way the edge runs
            // along the axis.
            if (dEndPointParam < dStartPointParam)
            {
                Obtevia.Utils.Std.Swap(ref dEndPointParam, ref dStartPointParam);
            }
            var axisLine = new IwLine(rBasePt, rAxis, 3);

            using var solutions = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var list);

            pEdge.Curve.GlobalCurveIntersect(
                pEdge.Interval, axisLine,
                new IwExtent1d(dStartPointParam, dEndPointParam), dEps, list
            );

            int nNumberSolns = list.Count;
            if (nNumberSolns == 0)
            {
                bOnEdge = false;
                return;
            }
            //just go with one here
            if (nNumberSolns > 1)
            {
                bOnEdge = false;
                return;
            }
            // A single-value solution means the curve meets the axis at a point instead of running
            // along it.
            if (list[0].m_eSolutionType == IwSolutionType.SingleValue)
            {
                bOnEdge = false;
                return;
            }
            IwAssert.IsTrue(list[0].m_eSolutionType == IwSolutionType.RangeOfValues);
            (double retdStartOverlap, double retdEndOverlap) = (list[0].m_vStart[1], list[0].m_vEnd[1]);
            // The overlap read from index 1 of the solution's start and end must reach both end
            // parameters, widened by dEps. Otherwise the method returns with bOnEdge still false.
            if ((retdStartOverlap > dStartPointParam + dEps) || (retdEndOverlap < dEndPointParam - dEps))
            {
                IwAssert.Fails();
                IwAssert.Fails();
                return;
            }
            bOnEdge = true;
        }

        /// <summary>
        /// Converts the curve to a B-spline and revolves it dAngle degrees about the axis into a
        /// B-spline surface. It reports the U direction as the parameter type of the start trim
        /// curve.
        /// </summary>
        public static void my_create_rot_surf(
          IwCurve pCurve, IwVector3d rBasePt, IwVector3d rAxis, double dAngle, double dEps, IwRotationalSweepGeometry pGeomCreator,
          IwVertex pStartVtx, IwVertex pEndVtx,
          out IwSurface pNewSurf, out IwSrfParamType eStartTrimCurveParam)
        {
            IwBSplineCurve crv = pCurve.GetNURBS(true);
            IwAssert.NotNull(crv);
            pNewSurf = IwBSplineSurface.CreateSurfOfRevolution(crv, rBasePt, rAxis, dAngle, false);
            eStartTrimCurveParam = IwSrfParamType.UDirection;
        }

        /// <summary>
        /// Yields the copy of an edge at the end of the sweep: the curve is copied and trimmed to
        /// the edge interval, then rotated when rotation moves it. The line test uses the larger of
        /// the sweep and B-rep tolerances. The axis test uses the larger of the sweep and edge
        /// tolerances.
        /// </summary>
        public override void EdgeSweepSame(IwEdge pOriginalEdge, out IwCurve rpNewCurve, out double rdNewEdgeTolerance)
        {
            IwCurve pOriginalCurve = pOriginalEdge.Curve;
            IwExtent1d sIntersect = pOriginalEdge.Interval;
            double dTol = pOriginalEdge.Tolerance;
            double dBRepEps = pOriginalEdge.Brep.Tolerance;
            double dTestEps = Math.Max(m_dEps, dBRepEps);

            bool bLine = pOriginalCurve.IsApproxLine((int)IwCurveTypeTolerance.StrictSame, dTestEps, out var _, out var _);

            my_check_edge_on_axis(
                m_sBasePt, m_sAxis, pOriginalEdge, bLine, Math.Max(m_dEps, dTol), out bool bOnAxis);

            pOriginalCurve.Copy(out IwCurve pNewCurve);
            var interval = sIntersect;
            pNewCurve.Trim(ref interval);
            // Rotation about the axis leaves an on-axis edge in place, so the trimmed copy is
            // returned as is, with a tolerance of at least m_dEps.
            if (bOnAxis)
            {
                rpNewCurve = pNewCurve;
                rdNewEdgeTolerance = Math.Max(m_dEps, dTol);
                return;
            }
            // A full turn brings the edge back to its start, so no rotation is applied.
            if (m_dAngle == 360.0)
            {
                rpNewCurve = pNewCurve;
                rdNewEdgeTolerance = Math.Max(m_dEps, dTol);
                return;
            }
            // The placement becomes a rotation of m_dAngle degrees about the axis through the base
            // point; for example, 90 carries the curve a quarter turn.
            IwAxis2Placement vec = new IwAxis2Placement(false);
            vec.RotateAboutAxisAtPointDegrees(m_dAngle, m_sBasePt, m_sAxis);
            pNewCurve.Transform(vec);
            rpNewCurve = pNewCurve;
            rdNewEdgeTolerance = dTol;
        }

        /// <summary>
        /// Returns a copy of the face surface, with its analytics, rotated by the sweep angle. For
        /// an angle within 1e-10 of 360, where the end face would coincide with the start, it
        /// returns a null surface and zero tolerance.
        /// </summary>
        public override void FaceSweepSame(IwFace pOriginalFace, out IwSurface rpNewSurface, out double rdNewFaceTolerance)
        {
            rpNewSurface = null;
            rdNewFaceTolerance = 0.0;
            if (Math.Abs(m_dAngle - 360.0) < 1.0E-10)
            {
                return;
            }
            double dTol = pOriginalFace.Tolerance;
            pOriginalFace.Surface.CopyAndAddAnalytics(out IwSurface pNewSurf);
            IwAssert.NotNull(pNewSurf);
            IwAxis2Placement vec = new IwAxis2Placement(false);
            vec.RotateAboutAxisAtPointDegrees(m_dAngle, m_sBasePt, m_sAxis);
            pNewSurf.Transform(vec, null);
            rpNewSurface = pNewSurf;
            rdNewFaceTolerance = dTol;
        }

        /// <summary>
        /// Reports closed when nRepeats times the angle lands within 1e-10 of 360. For example, 4
        /// repeats of 90 give 360 and true, while 3 give 270 and false. Totals above that window
        /// trip an assertion.
        /// </summary>
        public override void IsSweepClosed(int nRepeats, out bool bRet)
        {
            double dRepeats = nRepeats;
            bRet = false;
            if ((359.9999999999 < dRepeats * m_dAngle) && (dRepeats * m_dAngle < 360.0000000001))
            {
                bRet = true;
            }
            if (dRepeats * m_dAngle > 360.0000000001)
            {
                IwAssert.Fails();
            }
        }
    }
}
