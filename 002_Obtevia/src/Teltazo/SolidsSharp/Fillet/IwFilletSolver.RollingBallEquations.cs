using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// The rolling-ball equations every solver shares. The unknowns are laid out as
    /// LoadInitialValues lays them out: the rail surface's (u, v) at rlSurf1Offset, the other
    /// surface's (u, v) at rlSurf2Offset (appended after the columns used so far when no second
    /// surface is given), then the solver's own extra unknowns (offset distance, law parameter).
    /// The first three equations make the two offset points coincide (the ball's centre); a
    /// solver adds one equation per extra unknown.
    /// </summary>
    public abstract partial class IwFilletSolver
    {
        /// <summary>
        /// Both sides of the ball at one set of unknowns: side 0 is the rail's surface, side 1 the
        /// other one. Centre = offset point, Contact = base surface point (the rail point),
        /// OffsetDir = derivative of the centre with respect to the radius (orientation times the
        /// offset surface's unit normal).
        /// </summary>
        protected struct IwFilletSide
        {
            public int m_lSurfaceIndex;
            public IwVector2d m_vUV;
            public IwVector3d m_vCentre, m_vCentreU, m_vCentreV;
            public IwVector3d m_vContact, m_vContactU, m_vContactV;
            public IwVector3d m_vOffsetDir;
        }

        /// <summary>
        /// Resolves the columns of the other surface's (u, v) and of the solver's extra unknowns,
        /// appending them after the columns used so far.
        /// </summary>
        protected static void ResolveFilletColumns(ref int rlNumParameters, IwSurface rpSurface2, ref int rlSurf2Offset,
            int lNumExtras, out int rlExtraColumn)
        {
            if (rpSurface2 == null)
            {
                rlSurf2Offset = rlNumParameters;
                rlNumParameters += 2;
            }
            rlExtraColumn = rlNumParameters;
            rlNumParameters += lNumExtras;
        }

        /// <summary>
        /// Evaluates one side: the offset surface with its current offset distance and its base
        /// surface, to first order.
        /// </summary>
        protected IwFilletSide EvaluateFilletSide(int lSurfaceIndex, IwVector2d crUV)
        {
            IwFilletSide side = new IwFilletSide();
            side.m_lSurfaceIndex = lSurfaceIndex;
            side.m_vUV = crUV;
            IwOffsetSurface pOffset = m_pSurfaces[lSurfaceIndex];
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
            Span2d<IwVector3d> aDerivs = new Span2d<IwVector3d>(aBuffer, 2, 2);
            pOffset.Evaluate(crUV, 1, 1, true, true, true, aDerivs);
            side.m_vCentre = aDerivs[0, 0];
            side.m_vCentreU = aDerivs[1, 0];
            side.m_vCentreV = aDerivs[0, 1];
            aBuffer.Clear();
            pOffset.BaseSurface.Evaluate(crUV, 1, 1, true, true, true, aDerivs);
            side.m_vContact = aDerivs[0, 0];
            side.m_vContactU = aDerivs[1, 0];
            side.m_vContactV = aDerivs[0, 1];

            // The offset surface moves along its own normal by its signed distance; where the
            // distance is zero the base normal stands for it.
            double dDistance = pOffset.OffsetDistance;
            IwVector3d vNormal;
            if (Math.Abs(dDistance) > 1.0e-12)
            {
                vNormal = (side.m_vCentre - side.m_vContact) * (1.0 / dDistance);
            }
            else
            {
                vNormal = side.m_vContactU.CrossProduct(side.m_vContactV);
                double dLength = vNormal.Length();
                vNormal = dLength > 0.0 ? vNormal * (1.0 / dLength) : IwVector3d.Zero;
            }
            side.m_vOffsetDir = vNormal * m_dOrientations[lSurfaceIndex];
            return side;
        }

        /// <summary>
        /// Clears the given rows of the residual and the Jacobian.
        /// </summary>
        protected static void ClearFilletRows(int lFirstRow, int lNumRows, List<double> rF, RefMatrix pOptJacobian)
        {
            for (int i = lFirstRow; i < lFirstRow + lNumRows; i++)
            {
                rF[i] = 0.0;
                if (!pOptJacobian.IsEmpty)
                {
                    for (int j = 0; j < pOptJacobian.NumberOfColumns; j++)
                    {
                        pOptJacobian[i, j] = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the three centre rows (rail side's centre minus the other side's centre) and
        /// their derivatives with respect to both (u, v) pairs.
        /// </summary>
        protected static void LoadCentreRows(int lRow, in IwFilletSide crRail, int lRailColumn, in IwFilletSide crOther,
            int lOtherColumn, List<double> rF, RefMatrix pOptJacobian)
        {
            IwVector3d vDifference = crRail.m_vCentre - crOther.m_vCentre;
            for (int i = 0; i < 3; i++)
            {
                rF[lRow + i] = vDifference[i];
                if (!pOptJacobian.IsEmpty)
                {
                    pOptJacobian[lRow + i, lRailColumn] = crRail.m_vCentreU[i];
                    pOptJacobian[lRow + i, lRailColumn + 1] = crRail.m_vCentreV[i];
                    pOptJacobian[lRow + i, lOtherColumn] = -crOther.m_vCentreU[i];
                    pOptJacobian[lRow + i, lOtherColumn + 1] = -crOther.m_vCentreV[i];
                }
            }
        }

        /// <summary>
        /// Whether the written rows are zero within the conversion tolerance, scaled by the size
        /// of the point.
        /// </summary>
        protected bool FilletRowsSatisfied(int lFirstRow, int lNumRows, List<double> rF, in IwVector3d crScalePoint)
        {
            double dTol = m_dConversionTol * (1.0 + crScalePoint.MaxDimension);
            for (int i = lFirstRow; i < lFirstRow + lNumRows; i++)
            {
                if (Math.Abs(rF[i]) > dTol)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the offsets (and any other state) that the unknowns stand for, by loading the
        /// equations once without a Jacobian.
        /// </summary>
        protected void ApplyFilletUnknowns(List<double> crX)
        {
            int lRows = 0;
            int lParams = 4;
            int lSurf1 = 0;
            int lSurf2 = 2;
            var rF = new List<double>(crX.Count + 1);
            for (int i = 0; i <= crX.Count; i++)
            {
                rF.Add(0.0);
            }
            LoadJacobian(ref lRows, ref lParams, 0, m_pSurfaces[0], ref lSurf1, m_pSurfaces[1], ref lSurf2, crX, rF,
                RefMatrix.Empty, out _);
        }

        /// <summary>
        /// The unknown vector's tangent along the solution curve: the null vector of the
        /// solver's equations (one fewer than unknowns), normalised so that the rail side's
        /// tangential motion has a unit component along crReference. False when the equations
        /// are singular there.
        /// </summary>
        protected bool ComputeFilletNullVector(List<double> crX, IwVector3d crReference, List<double> rNullVector)
        {
            int n = crX.Count;
            double[] aJacobian = new double[n * n];
            RefMatrix pJacobian = new RefMatrix(new Span2d<double>(aJacobian, n, n));
            var rF = new List<double>(n);
            for (int i = 0; i < n; i++)
            {
                rF.Add(0.0);
            }
            int lRows = 0;
            int lParams = 4;
            int lSurf1 = 0;
            int lSurf2 = 2;
            LoadJacobian(ref lRows, ref lParams, 0, m_pSurfaces[0], ref lSurf1, m_pSurfaces[1], ref lSurf2, crX, rF,
                pJacobian, out _);
            if (lRows != n - 1)
            {
                return false;
            }
            IwFilletSide rail = EvaluateFilletSide(0, new IwVector2d(crX[0], crX[1]));
            for (int j = 0; j < n; j++)
            {
                pJacobian[n - 1, j] = 0.0;
            }
            pJacobian[n - 1, 0] = rail.m_vCentreU.Dot(crReference);
            pJacobian[n - 1, 1] = rail.m_vCentreV.Dot(crReference);
            var rhs = new List<double>(n);
            for (int i = 0; i < n; i++)
            {
                rhs.Add(i == n - 1 ? 1.0 : 0.0);
            }
            rNullVector.Clear();
            for (int i = 0; i < n; i++)
            {
                rNullVector.Add(0.0);
            }
            try
            {
                return pJacobian.SolveLinearSystem(rhs, rNullVector) == 0;
            }
            catch (ArithmeticException)
            {
                return false;
            }
        }

        /// <summary>
        /// The ball centre at the unknowns (the offsets set from them).
        /// </summary>
        protected IwVector3d FilletCentreAt(List<double> crX)
        {
            ApplyFilletUnknowns(crX);
            m_pSurfaces[0].EvaluatePoint(new IwVector2d(crX[0], crX[1]), out IwVector3d vCentre);
            return vCentre;
        }

        /// <summary>
        /// Fills the point of the fillet's centre curve at the given UV pair (surface 0, surface
        /// 1) for the fillet intersection: the unknowns are solved in the plane through the
        /// current centre normal to the previous point's tangent (or to the centre curve's own
        /// direction when there is no previous point, oriented by dTraceDirection), then both
        /// offset surfaces are evaluated to second order into m_vSurfacePV (unit normals in
        /// [2, 2]), the centre becomes the 3D point, the solver's extra unknowns the user doubles,
        /// and the unit tangent of the centre curve with its UV images (per unit length) comes
        /// from the null vector of the equations. Throws when no solution is found or the
        /// equations are singular there.
        /// </summary>
        public void ComputePointValues(Span<IwVector2d> aUVValues, IwExtent2d crUVDomain1, IwExtent2d crUVDomain2,
            double dTraceDirection, IwTsectPnt rTsectPnt, IwTsectPnt? pOptPreviousPnt)
        {
            int n = GetJacobianSize();
            var intervals = new List<IwExtent1d>(n)
            {
                new IwExtent1d(crUVDomain1.Min.x, crUVDomain1.Max.x),
                new IwExtent1d(crUVDomain1.Min.y, crUVDomain1.Max.y),
                new IwExtent1d(crUVDomain2.Min.x, crUVDomain2.Max.x),
                new IwExtent1d(crUVDomain2.Min.y, crUVDomain2.Max.y),
            };
            var periodic = new List<bool>(n) { false, false, false, false };
            var guess = new List<double>(n) { aUVValues[0].x, aUVValues[0].y, aUVValues[1].x, aUVValues[1].y };
            IwSurface pSurface2 = m_pSurfaces[1];
            int lSurface2Index = 2;
            LoadInitialValues(4, 0, m_pSurfaces[0], 0, ref pSurface2, ref lSurface2Index, intervals, periodic, guess);
            IwVector3d vDirection;
            if (pOptPreviousPnt != null && !pOptPreviousPnt.m_v3DCurvePV[1].IsZeroVector())
            {
                vDirection = pOptPreviousPnt.m_v3DCurvePV[1];
            }
            else
            {
                ApplyFilletUnknowns(guess);
                IwFilletSide s0 = EvaluateFilletSide(0, aUVValues[0]);
                IwFilletSide s1 = EvaluateFilletSide(1, aUVValues[1]);
                vDirection = s0.m_vOffsetDir.CrossProduct(s1.m_vOffsetDir);
                if (vDirection.Length() < 1.0e-10)
                {
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                }
                vDirection = vDirection.Unit();
                if (dTraceDirection < 0.0)
                {
                    vDirection = -vDirection;
                }
            }
            IwVector3d vCentre = FilletCentreAt(guess);

            var results = new List<double>(n);
            IwFilletSphereSolveENFO pFun = new IwFilletSphereSolveENFO(vDirection, -vCentre.Dot(vDirection), this);
            IwLocalSolveNd pSolver = new IwLocalSolveNd(pFun, intervals, periodic);
            pSolver.SetDesiredAccuracy(1.0e-20);
            pSolver.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 8);
            pSolver.SetMaximumItterations(30);
            double dAccuracy = 0.01 * m_dApproximationTol;
            pSolver.SolveIt(guess, dAccuracy, out bool bFound, results);
            if (!bFound)
            {
                pFun.SetPlaneAdjusts(true);
                pSolver.SolveIt(guess, dAccuracy, out bFound, results);
            }
            if (!bFound)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            FillFilletPoint(results, vDirection, rTsectPnt);
            aUVValues[0] = rTsectPnt.m_vUVCurvePV[0, 0];
            aUVValues[1] = rTsectPnt.m_vUVCurvePV[1, 0];
        }

        /// <summary>
        /// Fills the intersection point from solved unknowns (see ComputePointValues); the tangent
        /// points along crReference.
        /// </summary>
        public void FillFilletPoint(List<double> crX, IwVector3d crReference, IwTsectPnt rTsectPnt)
        {
            for (int i = 4; i < crX.Count && i - 4 < IwTsectPnt.IW_MAX_USER_DOUBLES; i++)
            {
                rTsectPnt.m_adUserDoubles[i - 4] = crX[i];
            }
            ApplyFilletUnknowns(crX);

            Span<IwVector3d> aBuffer = stackalloc IwVector3d[9];
            Span<IwVector3d> aCentres = stackalloc IwVector3d[2];
            for (int i = 0; i < 2; i++)
            {
                IwVector2d uv = new IwVector2d(crX[2 * i], crX[2 * i + 1]);
                aBuffer.Clear();
                Span2d<IwVector3d> aDerivs = new Span2d<IwVector3d>(aBuffer, 3, 3);
                m_pSurfaces[i].Evaluate(uv, 2, 2, true, true, true, aDerivs);
                IwVector3d[,] aPV = rTsectPnt.m_vSurfacePV[i];
                for (int a = 0; a <= 2; a++)
                {
                    for (int b = 0; b <= 2; b++)
                    {
                        aPV[a, b] = a + b <= 2 ? aDerivs[a, b] : IwVector3d.Zero;
                    }
                }
                IwVector3d vNormal = aPV[1, 0].CrossProduct(aPV[0, 1]);
                double dLength = vNormal.Length();
                aPV[2, 2] = dLength > 0.0 ? vNormal * (1.0 / dLength) : IwVector3d.Zero;
                rTsectPnt.m_vUVCurvePV[i, 0] = uv;
                aCentres[i] = aPV[0, 0];
            }
            rTsectPnt.m_v3DCurvePV[0] = (aCentres[0] + aCentres[1]) * 0.5;
            rTsectPnt.m_dDeviation = aCentres[0].DistanceBetween(aCentres[1]);
            IwVector3d n0 = rTsectPnt.m_vSurfacePV[0][2, 2];
            IwVector3d n1 = rTsectPnt.m_vSurfacePV[1][2, 2];
            rTsectPnt.m_dTangentPlaneAngleRad = n0.IsZeroVector() || n1.IsZeroVector()
                ? 0.0 : Math.Acos(Math.Min(1.0, Math.Abs(n0.Dot(n1))));

            // The tangent: move the unknowns a little along the null vector and see where the
            // centre goes (central difference, so the offsets' change along the curve counts).
            var z = new List<double>(crX.Count);
            if (!ComputeFilletNullVector(crX, crReference, z))
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            double dZLength = 0.0;
            double dXSize = 1.0;
            for (int i = 0; i < z.Count; i++)
            {
                dZLength = Math.Max(dZLength, Math.Abs(z[i]));
                dXSize = Math.Max(dXSize, Math.Abs(crX[i]));
            }
            if (dZLength == 0.0)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            double h = 1.0e-6 * dXSize / dZLength;
            var xPlus = new List<double>(crX);
            var xMinus = new List<double>(crX);
            for (int i = 0; i < z.Count; i++)
            {
                xPlus[i] += h * z[i];
                xMinus[i] -= h * z[i];
            }
            IwVector3d vTangent = (FilletCentreAt(xPlus) - FilletCentreAt(xMinus)) * (0.5 / h);
            ApplyFilletUnknowns(crX);
            double dTangentLength = vTangent.Length();
            if (dTangentLength < 1.0e-14)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            double dScale = 1.0 / dTangentLength;
            rTsectPnt.m_v3DCurvePV[1] = vTangent * dScale;
            rTsectPnt.m_vUVCurvePV[0, 1] = new IwVector2d(z[0] * dScale, z[1] * dScale);
            rTsectPnt.m_vUVCurvePV[1, 1] = new IwVector2d(z[2] * dScale, z[3] * dScale);
            rTsectPnt.m_ePointType = IwIntersectionPointType.IW_IP_CROSSING;
        }
    }
}
