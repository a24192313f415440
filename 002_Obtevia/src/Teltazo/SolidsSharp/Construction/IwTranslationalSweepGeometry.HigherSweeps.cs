using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwTranslationalSweepGeometry
    {
        /// <summary>The vertex's path: the line from it along the sweep vector.</summary>
        public override void VertexSweepHigher(IwVertex pOriginalVertex, out IwCurve rpNewCurve, out double rdNewEdgeTolerance)
        {
            IwVector3d p = pOriginalVertex.Point;
            rpNewCurve = IwCurve.CreateLineSegment(3, m_bMakeAnalytics, p, p + m_sSweepVector);
            rdNewEdgeTolerance = pOriginalVertex.Tolerance;
        }

        /// <summary>The vertex moved by the sweep vector.</summary>
        public override void VertexSweepSame(IwVertex pOriginalVertex, out IwVector3d rPoint, out double rdNewPointTolerance)
        {
            rPoint = pOriginalVertex.Point + m_sSweepVector;
            rdNewPointTolerance = pOriginalVertex.Tolerance;
        }

        /// <summary>
        /// The edge extruded along the sweep vector: the ruled surface between the edge's curve
        /// and its moved copy (a plane for a line, a cylinder for a circle, NURBS otherwise),
        /// bounded by the curve, the vertices' lines and the moved curve (see LoadSweptFaceLoop).
        /// </summary>
        public override void EdgeSweepHigher(IwEdge pOriginalEdge, out IwSurface rpNewSurface, out double rdNewFaceTolerance,
            out IwCurve rpStartCurve, out double rdStartCurveTolerance, out IwCurve rpOptionalStartVertexCurve,
            out double rdNewSVEdgeTolerance, out IwCurve rpOptionalEndVertexCurve, out double rdNewEVEdgeTolerance,
            out IwCurve rpOptionalNewEdgeCurve, out double rdNewEdgeTolerance, List<IwCurve> r3DTrimmingCurves,
            List<IwCurve> rUVTrimmingCurves, List<IwOrientationType> rOrients, IwVector3d rsSurfNormalStVtx)
        {
            double dTol = pOriginalEdge.Tolerance;
            rpStartCurve = TrimmedEdgeCurve(pOriginalEdge);
            EdgeSweepSame(pOriginalEdge, out rpOptionalNewEdgeCurve, out rdNewEdgeTolerance);
            IwVertex pStart = pOriginalEdge.StartVertex;
            VertexSweepHigher(pStart, out rpOptionalStartVertexCurve, out rdNewSVEdgeTolerance);
            VertexSweepHigher(pOriginalEdge.GetOtherVertex(pStart), out rpOptionalEndVertexCurve, out rdNewEVEdgeTolerance);
            rpNewSurface = IwRuledSurfaceCreator.CreateRuledSurface(rpStartCurve, rpOptionalNewEdgeCurve, IwSrfParamType.VDirection, dTol);
            LoadSweptFaceLoop(ref rpNewSurface, rpStartCurve, rpOptionalStartVertexCurve, rpOptionalEndVertexCurve, rpOptionalNewEdgeCurve,
                pStart.Point, rsSurfNormalStVtx, dTol, r3DTrimmingCurves, rUVTrimmingCurves, rOrients);
            rdStartCurveTolerance = dTol;
            rdNewFaceTolerance = dTol;
        }
    }
}
