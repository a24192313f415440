using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdgeuse
    {
        /// <summary>
        /// Draws the edge's curve over its interval and the start point of this use, so the
        /// direction of the use shows.
        /// </summary>
        public override void Draw()
        {
            var pEdge = Edge;
            if (pEdge == null)
                return;
            pEdge.Draw();
            var pStart = Orientation == IwOrientationType.OppositeOrientation ? pEdge.EndVertex : pEdge.StartVertex;
            pStart?.Draw();
        }
    
		/// <summary>
		/// The unit binormal of the edgeuse at the edge curve parameter: the in-face direction
		/// perpendicular to the edge, pointing into the face (faceuse normal × edgeuse tangent),
		/// with the point on the face, the edgeuse tangent (along the use's direction), the
		/// faceuse normal (the surface normal, reversed for an opposite faceuse) and the UV point.
		/// The UV point comes from the trim curve, or with bUse3DOnly (or no trim curve) from
		/// dropping the edge point on the surface.
		/// </summary>
		public void EvaluateBinormal(double dParameter, bool bUse3DOnly, out IwVector3d rBinormalPoint,
			out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent, out IwVector3d pOptEdgeuseFaceNormal,
			out IwVector2d rUVPoint)
		{
			var pEdge = Edge;
			Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
			// From the side of the edge: a curve shared with the piece before the edge's start may
			// have a corner there.
			pEdge.Curve.Evaluate(dParameter, 1, dParameter > pEdge.Interval.Min, aDerivs);
			IwVector3d vTangent = aDerivs[1];
			if (Orientation == IwOrientationType.OppositeOrientation)
				vTangent = -vTangent;
			vTangent.Unitize();
			rBinormalPoint = aDerivs[0];
			rUVPoint = default;
			var pFace = Face;
			var pSurface = pFace?.Surface;
			pOptEdgeuseTangent = vTangent;
			if (pSurface == null)
			{
				rBinormalVector = default;
				pOptEdgeuseFaceNormal = default;
				return;
			}
			var pUVCurve = UVTrimCurve;
			if (!bUse3DOnly && pUVCurve != null)
				pUVCurve.EvaluatePoint(dParameter, out rUVPoint);
			else if (!pSurface.DropPoint(aDerivs[0], out rUVPoint))
				rUVPoint = pFace.UVDomain.Mid;
			pSurface.EvaluateNormal(rUVPoint, true, true, out IwVector3d vSurfacePoint, out IwVector3d vNormal);
			if (bUse3DOnly)
				rBinormalPoint = vSurfacePoint;
			if (Faceuse?.Orientation == IwOrientationType.OppositeOrientation)
				vNormal = -vNormal;
			vNormal.Unitize();
			pOptEdgeuseFaceNormal = vNormal;
			rBinormalVector = vNormal.CrossProduct(vTangent);
			rBinormalVector.Unitize();
		}

		/// <summary>
		/// The point dStepOffDistance into the face from the edge at the parameter, measured in the
		/// plane normal to the edge (a point of the surface at that distance, found by Newton from
		/// the binormal step), with the binormal, tangent and faceuse normal of the edge point.
		/// pOptSurface steps on another surface than the face's, pOptStartUV seeds the search.
		/// Returns 0 when the stepped point was found on the surface, 1 when the straight binormal
		/// step is returned instead.
		/// </summary>
		public int EvaluateBinormalStepOff(double dParameter, double dStepOffDistance, out IwVector3d rBinormalPoint,
			out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent, out IwVector3d pOptEdgeuseFaceNormal,
			IwSurface pOptSurface, IwVector2d? pOptStartUV)
		{
			EvaluateBinormal(dParameter, false, out IwVector3d vEdgePoint, out rBinormalVector, out pOptEdgeuseTangent,
				out pOptEdgeuseFaceNormal, out IwVector2d vUV);
			IwVector3d vStraight = vEdgePoint + rBinormalVector * dStepOffDistance;
			rBinormalPoint = vStraight;
			if (dStepOffDistance == 0.0)
			{
				rBinormalPoint = vEdgePoint;
				return 0;
			}
			var pSurface = pOptSurface ?? Face?.Surface;
			if (pSurface == null)
				return 1;
			IwVector2d vGuess = pOptStartUV ?? (pSurface.DropPoint(vStraight, out IwVector2d vDropped) ? vDropped : vUV);
			var pFunction = new IwFindStepOffENFO(dStepOffDistance, vEdgePoint, pOptEdgeuseTangent, pSurface);
			var sDomain = pSurface.NaturalUVDomain;
			var aIntervals = new List<IwExtent1d> { sDomain.GetXInterval(), sDomain.GetYInterval() };
			var aPeriodic = new List<bool> { pSurface.PeriodicUVDomain.IsPeriodicU, pSurface.PeriodicUVDomain.IsPeriodicV };
			var pSolver = new IwLocalSolveNd(pFunction, aIntervals, aPeriodic);
			var aSolution = new List<double>(2);
			pSolver.SolveIt(new List<double> { vGuess.x, vGuess.y }, 1e-3 * Math.Max(Edge.Tolerance, 1e-12), out bool bFound, aSolution);
			if (!bFound || aSolution.Count < 2)
				return 1;
			pSurface.EvaluatePoint(new IwVector2d(aSolution[0], aSolution[1]), out IwVector3d vStepped);
			// The answer must lie on the face side of the edge.
			if ((vStepped - vEdgePoint).Dot(rBinormalVector) <= 0.0)
				return 1;
			rBinormalPoint = vStepped;
			return 0;
		}

		private partial class IwFindStepOffENFO
		{
			/// <summary>
			/// For x = (u, v): F0 = (S - P)·n keeps the surface point in the plane through the edge
			/// point P normal to the edge, F1 = |S - P|² - d² puts it at the step-off distance.
			/// </summary>
			public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
			{
				rbFoundAnswer = false;
				m_crSurface.Evaluate1stDerivatives(new IwVector2d(crX[0], crX[1]), true, true, out IwVector3d vPoint,
					out IwVector3d vDU, out IwVector3d vDV);
				IwVector3d w = vPoint - m_crPoint;
				if (rF.Count < 2)
					ArrayListUtils.SetSize(rF, 2);
				rF[0] = w.Dot(m_crPlaneNormal);
				rF[1] = w.Dot(w) - m_dStepOffDist * m_dStepOffDist;
				if (!pOptJacobian.IsEmpty)
				{
					pOptJacobian[0, 0] = vDU.Dot(m_crPlaneNormal);
					pOptJacobian[0, 1] = vDV.Dot(m_crPlaneNormal);
					pOptJacobian[1, 0] = 2.0 * w.Dot(vDU);
					pOptJacobian[1, 1] = 2.0 * w.Dot(vDV);
				}
				return false;
			}
		}
	}
}
