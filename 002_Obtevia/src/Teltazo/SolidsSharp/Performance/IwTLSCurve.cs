using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     /// <summary>
     /// Shared state for solvers with a curve on one side: the curve, its parameter interval, and
     /// an optional edge or face owning it.
     /// </summary>
     internal abstract class IwTLSCurve : IwTopoLocalSolver
    {
        internal Curve.IwCurve 		m_pCurve;
        internal IwExtent1d	m_vInterval;
        internal Brep.IwEdge m_pCurveEdge;
        internal Brep.IwFace m_pCurveFace;        
        internal Curve.IwCurve m_pSurfaceCurve;		// If operator is face then this maybe non-null.

        internal IwTLSCurve(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
            {
                m_pCurve = null;
                m_pCurveEdge = null;
                m_pCurveFace = null;
                m_pSurfaceCurve = null;
            }

        // Set information about curve.  Used in DistanceTo code when closing gaps using topology.
	internal void SetCurve(
            Curve.IwCurve		pCurve,
            IwExtent1d	crInterval)
            {
                m_pCurve = pCurve;
                // The interval is stored as given. An edge set through SetCurveEdge can take
                // precedence over it in IwTLSCurveVertex.
                m_vInterval = crInterval;
            }

        // Set information about curve.  Used in DistanceTo code when closing gaps using topology.
	internal void SetCurveEdge(
            Brep.IwEdge		pCurveEdge)
            {
                // When set, IwTLSCurveVertex takes the owner and interval from this edge instead
                // of from SetCurve.
                m_pCurveEdge = pCurveEdge;
            }
    }
}
