using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// The variable-radius solver's set-up and equations. The extra unknown is the parameter t
    /// of the reference curve (the filleted edge, or a given centre curve): the radius is the
    /// law's value r(t), the ball's centre lies on both offset surfaces at r(t) and in the plane
    /// normal to the reference curve at t. The law parameter is the point's first user double
    /// (SetupOffsetValues).
    /// </summary>
    public partial class IwVariableRadiusFS
    {
        /// <summary>
        /// Solver of the fillet along an edge: the edgeuse and its radial partner give the two
        /// faces, the offset sides are chosen as for constant radius (binormals sampled at the
        /// edge's middle), the law runs over the edge's interval and the offset surfaces start at
        /// dDefaultRadius (each point sets the law's radius before it is used).
        /// </summary>
        public IwVariableRadiusFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance,
            double dDefaultRadius, IwEdgeuse pEdgeuse, IwLawCurve rLaw, bool bLawOrientation)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            m_rLaw = rLaw;
            m_bLawOrientation = bLawOrientation;
            IwAssert.NotNull(pEdgeuse);
            m_pEdgeuses[0] = pEdgeuse;
            m_pEdgeuses[1] = pEdgeuse.Radial;
            IwEdge pEdge = pEdgeuse.Edge;
            m_pOriginal = pEdge.Curve;
            m_vLawInterval = pEdge.Interval;

            double dMiddle = pEdge.Interval.Evaluate(0.5);
            m_pEdgeuses[0].EvaluateBinormal(dMiddle, false, out _, out IwVector3d vBinormal0, out _, out IwVector3d vNormal0);
            m_pEdgeuses[1].EvaluateBinormal(dMiddle, false, out _, out IwVector3d vBinormal1, out _, out IwVector3d vNormal1);
            if (m_pEdgeuses[0].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                vNormal0 = -vNormal0;
            }
            if (m_pEdgeuses[1].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                vNormal1 = -vNormal1;
            }
            // Each face is offset towards the other face's side of the edge; faces tangent along
            // the edge give no side, and the solver is left without edgeuses (unusable).
            double dSide0 = vBinormal1.Dot(vNormal0);
            double dSide1 = vBinormal0.Dot(vNormal1);
            if (Math.Abs(dSide0) < 0.00001 || Math.Abs(dSide1) < 0.00001)
            {
                m_pEdgeuses[0] = null;
                m_pEdgeuses[1] = null;
                IwAssert.Message("Possible Problem");
                return;
            }
            m_dOrientations[0] = dSide0 < 0.0 ? -1.0 : 1.0;
            m_dOrientations[1] = dSide1 < 0.0 ? -1.0 : 1.0;
            CreateOffsetSurfaces(m_pEdgeuses[0].Loopuse.Faceuse.Face.Surface, m_pEdgeuses[1].Loopuse.Faceuse.Face.Surface,
                dDefaultRadius);
        }

        /// <summary>
        /// Solver between two surfaces with given offset sides (the signs of the orientations)
        /// along a centre curve, which carries the law's parameter.
        /// </summary>
        public IwVariableRadiusFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance,
            IwSurface pSurface, IwSurface pSurface2, double dOffsetOrientation, double dOffsetOrientation2,
            IwCurve pCenterCurve, IwLawCurve rFilletLaw, bool bLawOrientation)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            m_rLaw = rFilletLaw;
            m_bLawOrientation = bLawOrientation;
            m_pOriginal = pCenterCurve;
            m_vLawInterval = pCenterCurve.NaturalInterval;
            m_dOrientations[0] = dOffsetOrientation < 0.0 ? -1.0 : 1.0;
            m_dOrientations[1] = dOffsetOrientation2 < 0.0 ? -1.0 : 1.0;
            CreateOffsetSurfaces(pSurface, pSurface2, GetFilletRadius(m_vLawInterval.Evaluate(0.5)));
        }

        private void CreateOffsetSurfaces(IwSurface pSurface, IwSurface pSurface2, double dRadius)
        {
            m_pSurfaces[0] = new IwOffsetSurface(dRadius * m_dOrientations[0], pSurface);
            m_pSurfaces[1] = new IwOffsetSurface(dRadius * m_dOrientations[1], pSurface2);
            m_pSurfaces[0].SetAllowExtension(true);
            m_pSurfaces[1].SetAllowExtension(true);
        }

        /// <summary>
        /// Appends the other surface's (u, v) when no second surface is given (the closest point
        /// on its offset surface to the rail side's centre, started from the other edgeuse's trim
        /// curve where there is one), then the law parameter: the reference curve's parameter
        /// closest to that centre, its interval widened by the extension factor. The offsets are
        /// set to the law's radius there.
        /// </summary>
        public override void LoadInitialValues(int rlNumVariables, int lRailIndex, IwSurface crSurface1, int lSurface1Index,
            ref IwSurface rpSurface2, ref int rlSurface2Index, IList<IwExtent1d> rIntervals, List<bool> rPeriodicities,
            List<double> rGuessT)
        {
            IwVector2d vGuessUV = new IwVector2d(rGuessT[lSurface1Index], rGuessT[lSurface1Index + 1]);
            crSurface1.EvaluatePoint(vGuessUV, out IwVector3d vCentre);
            if (rpSurface2 == null)
            {
                int lOther = 1 - lRailIndex;
                rpSurface2 = m_pSurfaces[lOther];
                IwVector2d vOtherUV = GuessOtherSurfaceUV(lOther, vCentre);
                IwExtent2d cvDom = m_pSurfaces[lOther].BaseSurface.NaturalUVDomain;
                IwVector2d vExtend = m_dSurfaceExtensionFactor * cvDom.DiagonalVector;
                rIntervals.Add(new IwExtent1d(cvDom.Min.x - vExtend.x, cvDom.Max.x + vExtend.x));
                rIntervals.Add(new IwExtent1d(cvDom.Min.y - vExtend.y, cvDom.Max.y + vExtend.y));
                rPeriodicities.Add(false);
                rPeriodicities.Add(false);
                rlSurface2Index = rGuessT.Count;
                rGuessT.Add(vOtherUV.x);
                rGuessT.Add(vOtherUV.y);
            }

            IwCurve pCurve = m_pExtended ?? m_pOriginal;
            IwExtent1d vInterval = pCurve.NaturalInterval;
            double t = vInterval.Evaluate(0.5);
            using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions))
            {
                pCurve.GlobalPointSolve(vInterval, IwSolverOperationType.Minimize, vCentre, m_dApproximationTol, null, null,
                    IwSolutionRequestedType.Single, solutions);
                if (solutions.Count > 0)
                {
                    t = solutions[0].m_vStart[0];
                }
            }
            rIntervals.Add(m_vLawInterval.GetExpanded(m_dSurfaceExtensionFactor * m_vLawInterval.Length));
            rPeriodicities.Add(false);
            rGuessT.Add(t);
            double dRadius = GetFilletRadius(t);
            m_pSurfaces[0].SetOffsetDistance(dRadius * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(dRadius * m_dOrientations[1]);
        }

        /// <summary>
        /// The (u, v) on the given side's offset surface closest to the point: a local solve
        /// from the side's edgeuse trim curve at the edge point nearest the point, or a global
        /// solve over the surface when there is no edgeuse or the local solve fails.
        /// </summary>
        private IwVector2d GuessOtherSurfaceUV(int lSide, IwVector3d crPoint)
        {
            IwOffsetSurface pSurface = m_pSurfaces[lSide];
            IwEdgeuse pEdgeuse = m_pEdgeuses[lSide];
            using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions))
            {
                if (pEdgeuse != null && pEdgeuse.UVTrimCurve != null)
                {
                    IwExtent1d vEdgeInterval = pEdgeuse.Edge.Interval;
                    pEdgeuse.Edge.Curve.GlobalPointSolve(vEdgeInterval, IwSolverOperationType.Minimize, crPoint, m_dApproximationTol,
                        null, null, IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count > 0)
                    {
                        pEdgeuse.UVTrimCurve.EvaluatePoint(solutions[0].m_vStart[0], out IwVector3d vUV);
                        IwSolution solution = default;
                        pSurface.LocalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, crPoint,
                            new IwVector2d(vUV.x, vUV.y), out bool bFound, ref solution);
                        if (bFound)
                        {
                            return new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                        }
                        return new IwVector2d(vUV.x, vUV.y);
                    }
                }
                pSurface.GlobalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, crPoint, 1.0e-20, null,
                    IwSolutionRequestedType.Single, solutions);
                if (solutions.Count == 0)
                {
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                }
                return new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
            }
        }

        /// <summary>
        /// Four equations in the two (u, v) pairs and the law parameter t (appended after the
        /// other surface's (u, v)): the offset surfaces at r(t) meet in the centre (three rows),
        /// and the centre lies in the plane normal to the reference curve at t ((centre - C(t))
        /// · C'(t) = 0).
        /// </summary>
        public override void LoadJacobian(ref int rlNumEquations, ref int rlNumParameters, int lRailIndex, IwSurface rpSurface1,
            ref int rlSurf1Offset, IwSurface rpSurface2, ref int rlSurf2Offset, List<double> crX, List<double> rF,
            RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            ResolveFilletColumns(ref rlNumParameters, rpSurface2, ref rlSurf2Offset, 1, out int lLawColumn);
            double t = crX[lLawColumn];
            Span<double> aLaw = stackalloc double[3];
            m_rLaw.Evaluate(t, m_vLawInterval, m_bLawOrientation, aLaw);
            m_pSurfaces[0].SetOffsetDistance(aLaw[0] * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(aLaw[0] * m_dOrientations[1]);
            Span<IwVector3d> aCurve = stackalloc IwVector3d[3];
            EvaluateBaseCurve(t, 2, aCurve);

            int lRow = rlNumEquations;
            ClearFilletRows(lRow, 4, rF, pOptJacobian);
            IwFilletSide rail = EvaluateFilletSide(lRailIndex, new IwVector2d(crX[rlSurf1Offset], crX[rlSurf1Offset + 1]));
            IwFilletSide other = EvaluateFilletSide(1 - lRailIndex, new IwVector2d(crX[rlSurf2Offset], crX[rlSurf2Offset + 1]));
            LoadCentreRows(lRow, rail, rlSurf1Offset, other, rlSurf2Offset, rF, pOptJacobian);

            IwVector3d vFromCurve = rail.m_vCentre - aCurve[0];
            rF[lRow + 3] = vFromCurve.Dot(aCurve[1]);
            if (!pOptJacobian.IsEmpty)
            {
                IwVector3d vRadiusDerivative = (rail.m_vOffsetDir - other.m_vOffsetDir) * aLaw[1];
                for (int i = 0; i < 3; i++)
                {
                    pOptJacobian[lRow + i, lLawColumn] = vRadiusDerivative[i];
                }
                pOptJacobian[lRow + 3, rlSurf1Offset] = rail.m_vCentreU.Dot(aCurve[1]);
                pOptJacobian[lRow + 3, rlSurf1Offset + 1] = rail.m_vCentreV.Dot(aCurve[1]);
                pOptJacobian[lRow + 3, lLawColumn] = (rail.m_vOffsetDir * aLaw[1]).Dot(aCurve[1])
                    - aCurve[1].Dot(aCurve[1]) + vFromCurve.Dot(aCurve[2]);
            }
            rlNumEquations += 4;
            rbFoundAnswer = FilletRowsSatisfied(lRow, 4, rF, rail.m_vCentre);
        }

        /// <summary>
        /// The variable-radius fillet is traced along its reference curve through the rail
        /// vertices (ReCalcFilletGeom), then the cross-section edges of the geom are computed.
        /// Throws when no fillet surface results.
        /// </summary>
        public override void CalcFilletGeom()
        {
            ReCalcFilletGeom(false, GetMarchDirection(), m_pOriginal);
            IwFilletGeom pFilletGeom = m_vFilletGeoms[0];
            if (pFilletGeom.FilletSurface == null)
            {
                m_eStatus = IwFilStatus.SolverNotConverge;
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            var edges = new List<IwFilletEdge>();
            pFilletGeom.GetFilletEdges(edges);
            foreach (IwFilletEdge pEdge in edges)
            {
                if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION)
                {
                    pEdge.CalcCrossSection(null);
                }
            }
            pFilletGeom.SetStatus(IwFilStatus.Processed);
            m_eStatus = IwFilStatus.Processed;
        }
    }
}
