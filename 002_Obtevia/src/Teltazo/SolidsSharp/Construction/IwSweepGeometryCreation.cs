/*
 * Defines the geometry a topological sweep builds, leaving each case to subclasses: a vertex
 * becomes a curve or a point, an edge becomes a surface or a curve, and a face becomes a surface.
 * Each abstract method hands its new geometry and tolerance back through out parameters.
 * Subclasses share the analytics flag.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public abstract partial class IwSweepGeometryCreation
    {
        /// <summary>
        /// Set to true by the constructor and overwritten by SetMakeAnalytics; it is internal, so
        /// subclasses read it directly.
        /// </summary>
        internal bool m_bMakeAnalytics;

        public abstract void VertexSweepHigher(IwVertex pOriginalVertex, out IwCurve rpNewCurve,out double rdNewEdgeTolerance);

        public abstract void VertexSweepSame(IwVertex pOriginalVertex, out IwVector3d rPoint, out double rdNewPointTolerance);

        /// <summary>
        /// The three lists and rsSurfNormalStVtx are passed in rather than out, so the caller must
        /// supply the instances.
        /// </summary>
        public abstract void EdgeSweepHigher(IwEdge pOriginalEdge, out IwSurface rpNewSurface, out double rdNewFaceTolerance, out IwCurve rpStartCurve, out double rdStartCurveTolerance, out IwCurve rpOptionalStartVertexCurve, out double rdNewSVEdgeTolerance, out IwCurve rpOptionalEndVertexCurve, out double rdNewEVEdgeTolerance, out IwCurve rpOptionalNewEdgeCurve, out double rdNewEdgeTolerance, List<IwCurve> r3DTrimmingCurves, List<IwCurve> rUVTrimmingCurves,List<IwOrientationType> rOrients,IwVector3d rsSurfNormalStVtx);

        public abstract void EdgeSweepSame(IwEdge pOriginalEdge, out IwCurve rpNewCurve,out double rdNewEdgeTolerance);

        public abstract void FaceSweepSame(IwFace pOriginalFace, out IwSurface rpNewSurface, out double rdNewFaceTolerance);

        public IwSweepGeometryCreation()
        {
            m_bMakeAnalytics = true;
        }

        public void SetMakeAnalytics(bool bMakeAnalytics)
        {
            m_bMakeAnalytics = bMakeAnalytics;
        }

        /// <summary>
        /// The base result is false for any nRepeats; subclasses may override it.
        /// </summary>
        public virtual void IsSweepClosed(int nRepeats, out bool bRet)
        {
            bRet = false;
        }
    }
}
