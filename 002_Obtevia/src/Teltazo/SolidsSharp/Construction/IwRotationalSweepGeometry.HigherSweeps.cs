using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwRotationalSweepGeometry
    {
        /// <summary>
        /// The vertex's path: the arc about the axis through the sweep angle; none for a vertex
        /// on the axis (it does not move).
        /// </summary>
        public override void VertexSweepHigher(IwVertex pOriginalVertex, out IwCurve rpNewCurve, out double rdNewEdgeTolerance)
        {
            rpNewCurve = null;
            rdNewEdgeTolerance = Math.Max(m_dEps, pOriginalVertex.Tolerance);
            IwVector3d p = pOriginalVertex.Point;
            IwGeometryUtilities.LineClosestPoint(m_sBasePt, m_sAxis, p, out double dAxisParam);
            IwVector3d vCentre = m_sBasePt + m_sAxis * dAxisParam;
            IwVector3d vRadial = p - vCentre;
            double dRadius = vRadial.Length();
            if (dRadius < rdNewEdgeTolerance)
            {
                return;
            }
            IwVector3d vX = vRadial * (1.0 / dRadius);
            rpNewCurve = new IwCircle(vCentre, vX, m_sAxis.CrossProduct(vX), 0.0, m_dAngle, dRadius);
        }

        /// <summary>The vertex rotated about the axis by the sweep angle.</summary>
        public override void VertexSweepSame(IwVertex pOriginalVertex, out IwVector3d rPoint, out double rdNewPointTolerance)
        {
            var rotation = new IwAxis2Placement(false);
            rotation.RotateAboutAxisAtPointDegrees(m_dAngle, m_sBasePt, m_sAxis);
            rotation.TransformPoint(pOriginalVertex.Point, out rPoint);
            rdNewPointTolerance = Math.Max(m_dEps, pOriginalVertex.Tolerance);
        }

        /// <summary>
        /// The edge revolved about the axis by the sweep angle (my_create_rot_surf), bounded by
        /// the edge's curve, the vertices' arcs (none for vertices on the axis) and the rotated
        /// curve (see LoadSweptFaceLoop).
        /// </summary>
        public override void EdgeSweepHigher(IwEdge pOriginalEdge, out IwSurface rpNewSurface, out double rdNewFaceTolerance,
            out IwCurve rpStartCurve, out double rdStartCurveTolerance, out IwCurve rpOptionalStartVertexCurve,
            out double rdNewSVEdgeTolerance, out IwCurve rpOptionalEndVertexCurve, out double rdNewEVEdgeTolerance,
            out IwCurve rpOptionalNewEdgeCurve, out double rdNewEdgeTolerance, List<IwCurve> r3DTrimmingCurves,
            List<IwCurve> rUVTrimmingCurves, List<IwOrientationType> rOrients, IwVector3d rsSurfNormalStVtx)
        {
            double dTol = Math.Max(m_dEps, pOriginalEdge.Tolerance);
            rpStartCurve = TrimmedEdgeCurve(pOriginalEdge);
            EdgeSweepSame(pOriginalEdge, out rpOptionalNewEdgeCurve, out rdNewEdgeTolerance);
            IwVertex pStart = pOriginalEdge.StartVertex;
            IwVertex pEnd = pOriginalEdge.GetOtherVertex(pStart);
            VertexSweepHigher(pStart, out rpOptionalStartVertexCurve, out rdNewSVEdgeTolerance);
            VertexSweepHigher(pEnd, out rpOptionalEndVertexCurve, out rdNewEVEdgeTolerance);
            my_create_rot_surf(rpStartCurve, m_sBasePt, m_sAxis, m_dAngle, m_dEps, this, pStart, pEnd, out rpNewSurface, out _);
            // A full turn closes on itself: the rotated curve is the start curve again.
            IwCurve pNewEdge = m_dAngle == 360.0 ? null : rpOptionalNewEdgeCurve;
            LoadSweptFaceLoop(ref rpNewSurface, rpStartCurve, rpOptionalStartVertexCurve, rpOptionalEndVertexCurve, pNewEdge,
                pStart.Point, rsSurfNormalStVtx, dTol, r3DTrimmingCurves, rUVTrimmingCurves, rOrients);
            rdStartCurveTolerance = dTol;
            rdNewFaceTolerance = dTol;
        }
    }
}
