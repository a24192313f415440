/*
 * Queues point constraints, assembles point-derivative penalties into KC and the right-hand sides,
 * and builds the energy matrix K. The partial-derivative assembly methods read the thread-static
 * weights that SetGlobalWeights set at one uv point, so that call must come first with enough
 * derivatives. CalculateKMatrix builds basis tables at every Gauss point of every knot span, fills
 * K through CalculateKElement, and frees the tables at the end.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwVariationalSurface
    {
	#region Add Point Constraint

	/// <summary>
	/// The four derivative adders only queue a typed constraint at a uv point with its target
	/// vector and weight; nothing is assembled until a solve.
	/// </summary>
	public void AddDUUPointConstraint(IwVector2d uvOfPoint, IwVector3d duuVector, double constraintWeight)
	{
		var cst = new IwVSPointConstraint
                (
                    uvOfPoint,
                    IwPointConstraintType.UUPartial,
				    duuVector,
                    constraintWeight);

		_pointConstraints.Add(cst);
    }

    public void AddDVPointConstraint(IwVector2d uvOfPoint, IwVector3d dvVector, double constraintWeight)
    {
		var cst = new IwVSPointConstraint
                (
                    uvOfPoint,
                    IwPointConstraintType.VPartial,
				    dvVector,
                    constraintWeight);

		_pointConstraints.Add(cst);
	}

    public void AddDUPointConstraint(IwVector2d uvOfPoint, IwVector3d duVector, double constraintWeight)
    {
		var cst = new IwVSPointConstraint
                (
                    uvOfPoint,
                    IwPointConstraintType.UPartial,
				    duVector,
                    constraintWeight);

		_pointConstraints.Add(cst);
	}

    public void AddDVVPointConstraint(IwVector2d uvOfPoint, IwVector3d dvvVector, double constraintWeight)
    {
		var cst = new IwVSPointConstraint
                (
                    uvOfPoint,
                    IwPointConstraintType.VVPartial,
				    dvvVector,
                    constraintWeight);

		_pointConstraints.Add(cst);
	}

    /// <summary>
    /// Uses the given uv, or the closest point on the projection surface when none is given; if
    /// that search fails, the method asserts and returns without adding anything. A normal
    /// constraint at the same uv is added only when a normal is given with a positive weight. It
    /// goes into the same list as the position constraint.
    /// </summary>
    public void AddPointWithOptionalNormalConstraint(IwVector3d point, IwVector2d? uvOfPoint, double pointWeight, IwVector3d? normalVector, double normalWeight, bool AddToSpecialPointConstraint = false)
    {
        bool checkValid;
        double dist;
        IwVector2d uvPointUsed;

        if (uvOfPoint.HasValue)
        {
            uvPointUsed = uvOfPoint.Value;
        }
        else
        {
            ProjectionSurface.ClosestPoint(
                point,
                out checkValid,
                out dist,
				out uvPointUsed);

            if(!checkValid)
            {
                IwAssert.Fails();
                return;
            }//if(!check...
        }//if(uvOfPoint.HasValue...

		var cst = new IwVSPointConstraint
            (
                uvPointUsed,
                point,
                pointWeight
            );

        if(!AddToSpecialPointConstraint)
        {
			this._pointConstraints.Add(cst);
		}
        else
        {
            this._specialPointConstraints.Add(cst);
		}

		if(normalVector.HasValue
          && normalWeight > 0.0)
        {
            var cst2 = new IwVSPointConstraint
                (
                    uvPointUsed,
                    IwPointConstraintType.SurfaceNormal,
                    normalVector.Value,
                    normalWeight
                );
            if (!AddToSpecialPointConstraint)
            {
                _pointConstraints.Add(cst2);
            }
            else
            {
                _specialPointConstraints.Add(cst2);
            }
        }
    }

    #endregion

    /// <summary>
    /// Adds the least-squares penalty that pulls the surface's d/du at the stored uv toward
    /// duPartial. The row weight of control point (i, j) is U1[i] * V0[j]. The right-hand side
    /// gains 2 * penalty * weight * target * that row weight, and KC gains the product of the row
    /// and column weights. Example: U1 = -3, 3 at u indices 4, 5, V0 = 1 at v index 2 and six v
    /// points give unknowns 26 and 32, so KC[26, 32] gains -18 * weight * penalty.
    /// </summary>
    public void AddDuPartialConstraintToKAndRHS(IwVector3d duPartial, double weight)
    {
        var curvePenaltyValue = m_curvePenaltyValue;

		// Loop bounds come from U0 and V0. GetDeborWeights builds every derivative array from the
		// same start index, so this window also fits U1 and V1. The end index is exclusive here.
		int uStart = s_GlobWeights_U0.GetStartIter();
		int uEnd   = s_GlobWeights_U0.GetEndIter();

		int vStart = s_GlobWeights_V0.GetStartIter();
		int vEnd   = s_GlobWeights_V0.GetEndIter();

		// U functions with a zero derivative weight contribute nothing and are skipped before the
		// inner loops.
		for (int i = uStart; i <  uEnd; ++i)
        {
            var col1Val = s_GlobWeights_U1[i];
            if (col1Val == 0.0)
            {
                continue;
            }

            for (int j = vStart; j < vEnd; ++j)
            {
                var col2Val = s_GlobWeights_V0[j];

                if (col2Val == 0.0)
                {
                    continue;
                }

                // Window indices are control-point indices, encoded as u * m_numPointsV + v.
                var index = i * m_numPointsV + j;
                rhs_x[index] += weight * 2.0 * curvePenaltyValue * duPartial.x * col1Val * col2Val;
                rhs_y[index] += weight * 2.0 * curvePenaltyValue * duPartial.y * col1Val * col2Val;
                rhs_z[index] += weight * 2.0 * curvePenaltyValue * duPartial.z * col1Val * col2Val;

                // The inner loops take the outer product of the same window with itself, so each
                // call adds a symmetric block to KC.
                for (int k = uStart; k < uEnd; ++k)
                {
                    var col3Val = s_GlobWeights_U1[k];
                    if (col3Val == 0.0)
                    {
                        continue;
                    }

                    for (int l = vStart; l < vEnd; ++l)
                    {
                        var col4Val = s_GlobWeights_V0[l];
                        if (col4Val == 0.0)
                        {
                            continue;
                        }
                        var index2 = k * m_numPointsV + l;
                        KC[index, index2] += 
                            weight *
                            2.0 *
                            curvePenaltyValue * 
                            col1Val *
                            col2Val *
                            col3Val *
                            col4Val;
                    }//for(int l = v0...
                }//for(int k = u0...

           }//for(int j = v0...

        }//for(int i = u0...

	}//AddDuPartialConstraintToKAndRHS

    /// <summary>
    /// Same as the d/du version with the derivative moved to v, so the row weight is U0[i] * V1[j].
    /// </summary>
    public void AddDvPartialConstraintToKAndRHS(IwVector3d dvPartial, double weight)

    {
        var curvePenaltyValue = m_curvePenaltyValue;

		int uStart = s_GlobWeights_U0.GetStartIter();
		int uEnd   = s_GlobWeights_U0.GetEndIter();

		int vStart = s_GlobWeights_V0.GetStartIter();
		int vEnd   = s_GlobWeights_V0.GetEndIter();

		for (int i = uStart; i <  uEnd; ++i)
        {
            var col1Val = s_GlobWeights_U0[i];
            if (col1Val == 0.0)
            {
                continue;
            }

            for (int j = vStart; j < vEnd; ++j)
            {
                var col2Val = s_GlobWeights_V1[j];

                if (col2Val == 0.0)
                {
                    continue;
                }

                var index = i * m_numPointsV + j;
                rhs_x[index] += weight * 2.0 * curvePenaltyValue * dvPartial.x * col1Val * col2Val;
                rhs_y[index] += weight * 2.0 * curvePenaltyValue * dvPartial.y * col1Val * col2Val;
                rhs_z[index] += weight * 2.0 * curvePenaltyValue * dvPartial.z * col1Val * col2Val;

                for (int k = uStart; k < uEnd; ++k)
                {
                    var col3Val = s_GlobWeights_U0[k];
                    if (col3Val == 0.0)
                    {
                        continue;
                    }

                    for (int l = vStart; l < vEnd; ++l)
                    {
                        var col4Val = s_GlobWeights_V1[l];
                        if (col4Val == 0.0)
                        {
                            continue;
                        }
                        var index2 = k * m_numPointsV + l;
                        KC[index, index2] += 
                            weight *
                            2.0 *
                            curvePenaltyValue *
                            col1Val * 
                            col2Val * 
                            col3Val * 
                            col4Val;
                    }//for(int l = v0...
                }//for(int k = u0...
           }//for(int j = v0...
        }//for(int i = u0...

	}//AddDvPartialConstraintToKAndRHS

    
    /// <summary>
    /// Second-derivative version in u with row weight U2[i] * V0[j]; SetGlobalWeights must have
    /// been called with at least two derivatives.
    /// </summary>
    public void AddDuuPartialConstraintToKAndRHS(IwVector3d duPartial, double weight)
    {
        double curvePenaltyValue = m_curvePenaltyValue;

		int uStart = s_GlobWeights_U0.GetStartIter();
		int uEnd   = s_GlobWeights_U0.GetEndIter();

		int vStart = s_GlobWeights_V0.GetStartIter();
		int vEnd   = s_GlobWeights_V0.GetEndIter();

        for (int i = uStart; i < uEnd; ++i)
        {
            var col1Val = s_GlobWeights_U2[i];
            if (col1Val == 0.0)
            {
                continue;
            }

            for (int j = vStart; j < vEnd; ++j)
            {
                var col2Val = s_GlobWeights_V0[j];
                
                if (col2Val == 0.0)
                {
                    continue;
                }

                var index = i * m_numPointsV + j;
                rhs_x[index] += weight * 2.0 * curvePenaltyValue * duPartial.x * col1Val * col2Val;
                rhs_y[index] += weight * 2.0 * curvePenaltyValue * duPartial.y * col1Val * col2Val;
                rhs_z[index] += weight * 2.0 * curvePenaltyValue * duPartial.z * col1Val * col2Val;

                for (int k = uStart; k < uEnd; ++k)
                {
                    var col3Val = s_GlobWeights_U2[k];
                    
                    if (col3Val == 0.0)
                    {
                        continue;
                    }

                    for (int l = vStart; l < vEnd; ++l)
                    {
                        var col4Val = s_GlobWeights_V0[l];
                        if (col4Val == 0.0)
                        {
                            continue;
                        }
                        var index2 = k * m_numPointsV + l;
                        KC[index, index2] += 
                            weight *
                            2.0 *
                            curvePenaltyValue *
                            col1Val *
                            col2Val *
                            col3Val *
                            col4Val;
                    }//for(int l = v0...
				}//for(int k = u0...
			}//for(int j = v0...
		}//for(int i = u0...
	}//AddDuuPartialConstraintToKAndRHS
    
    /// <summary>
    /// Second-derivative version in v with row weight U0[i] * V2[j]; it also needs at least two
    /// derivatives from SetGlobalWeights.
    /// </summary>
    public void AddDvvPartialConstraintToKAndRHS(IwVector3d dvPartial, double weight)
    {
        var curvePenaltyValue = m_curvePenaltyValue;

		int uStart = s_GlobWeights_U0.GetStartIter();
		int uEnd   = s_GlobWeights_U0.GetEndIter();

		int vStart = s_GlobWeights_V0.GetStartIter();
		int vEnd   = s_GlobWeights_V0.GetEndIter();
        for (int i = uStart; i < uEnd; ++i)
        {
            var col1Val = s_GlobWeights_U0[i];
            if (col1Val == 0.0)
            {
                continue;
            }

            for (int j =  vStart; j < vEnd; ++j)
            {
                var col2Val = s_GlobWeights_V2[j];
                if (col2Val == 0.0)
                {
                    continue;
                }

                var index = i * m_numPointsV + j;
                rhs_x[index] += weight * 2.0 * curvePenaltyValue * dvPartial.x * col1Val * col2Val;
                rhs_y[index] += weight * 2.0 * curvePenaltyValue * dvPartial.y * col1Val * col2Val;
                rhs_z[index] += weight * 2.0 * curvePenaltyValue * dvPartial.z * col1Val * col2Val;

                for (int k = uStart; k < uEnd; ++k)
                {
                    var col3Val = s_GlobWeights_U0[k];
                    if (col3Val == 0.0)
                    {
                        continue;
                    }

                    for (int l =  vStart; l < vEnd; ++l)
                    {
                        var col4Val = s_GlobWeights_V2[l];
                        if (col4Val == 0.0)
                        {
                            continue;
                        }
                        var index2 = k * m_numPointsV + l;
                        KC[index, index2] += 
                            weight *
                            2.0 *
                            curvePenaltyValue * 
                            col1Val *
                            col2Val *
                            col3Val *
                            col4Val;
                    }//for(int l = v0...
                }//for(int k = u0...
            } //for(int j = v0...
        }//for(int i = u0...
	}//AddDvvPartialConstraintToKAndRHS
    
    /// <summary>
    /// Every point gets its uv from the closest point on the projection surface. A non-empty
    /// weights list is indexed by point, so it needs at least as many entries as there are points;
    /// a null or empty list gives weight 1.
    /// </summary>
    public void AddPointConstraints(List<IwVector3d> points, List<double> weights)
    {
		for (int i = 0; i < points.Count; ++i)
		{
			if (weights is { Count: > 0 })
			{
				AddPointWithOptionalNormalConstraint(points[i], null, weights[i], null, 0, false);
			}
			else
			{
				AddPointWithOptionalNormalConstraint(points[i], null, 1.0, null, 0, false);
			}
		}//for(int i = 0...
	}//AddPointConstraints

    /// <summary>
    /// The tables are rebuilt from scratch on every CalculateKMatrix call, so dropping them loses
    /// nothing.
    /// </summary>
    public void CleanupPrecomputedDeboorGaussPoints()
    {
        precomputedDeboorGaussPointsU = null;
		precomputedDeboorGaussPointsV = null;
    }//CleanupPrecomputedDeboorGaussPoints

    /// <summary>
    /// For each knot span and Gauss point, maps the node x in [-1, 1] to the parameter lo * (1 - x)
    /// / 2 + hi * (1 + x) / 2. It stores the basis values and their first three derivatives there.
    /// On the span from 2 to 3 with the 3-point rule, x = 0 gives 2.5 and x = sqrt(0.6) gives about
    /// 2.887.
    /// </summary>
    public void PrecomputeDeboorGaussPoints()
    {
        CleanupPrecomputedDeboorGaussPoints();
        // Table bounds: one slot per knot span (knot count - 1), one per Gauss point, and four
        // derivative orders.
        Span<int> arrayBoundsU = stackalloc int[]{_knotsU.Count - 1, NumQuadraturePoints, 4};

        precomputedDeboorGaussPointsU = new IwSparseArray<double>[arrayBoundsU[0], arrayBoundsU[1], arrayBoundsU[2]];

        Span<int> arrayBoundsV = stackalloc int[]{_knotsV.Count - 1, NumQuadraturePoints, 4};

        precomputedDeboorGaussPointsV = new IwSparseArray<double>[arrayBoundsV[0], arrayBoundsV[1], arrayBoundsV[2]];

        for (int span = 0; span < arrayBoundsU[0]; ++span)
        {
            var row1 = _knotsU[span];
            var row2 = _knotsU[span + 1];
            for (int jj = 0; jj < arrayBoundsU[1]; ++jj) //for (int jj = 0...
            {
                // (1 - x) / 2 and (1 + x) / 2 are linear blend weights, so x = -1 lands on the
                // span's start and x = 1 on its end.
                double param = row1 * (1.0 - m_quadraturePoints[jj]) / 2.0 + row2 * (1.0 + m_quadraturePoints[jj]) / 2.0;
				
                GetDeborWeights(
                    param,
					IwSrfParamType.UDirection,
                    3,
                    true,
                    out IwSparseArray<double> deborU0Row,
					out IwSparseArray<double> deborU1Row,
					out IwSparseArray<double> deborU2Row,
					out IwSparseArray<double> deborU3Row);

                precomputedDeboorGaussPointsU[span, jj, 0] = deborU0Row;
                precomputedDeboorGaussPointsU[span, jj, 1] = deborU1Row;
                precomputedDeboorGaussPointsU[span, jj, 2] = deborU2Row;
                precomputedDeboorGaussPointsU[span, jj, 3] = deborU3Row;
            }//for(int jj = 0...
        }//for(int span = 0...

        for (int span = 0; span < arrayBoundsV[0]; ++span)
        {
            var column1 = _knotsV[span];
            var column2 = _knotsV[span + 1];

            for (int jjj = 0; jjj < arrayBoundsV[1]; ++jjj) //for (int jjj = 0...
            {
                double param = column1 * (1.0 - m_quadraturePoints[jjj]) / 2.0 + column2 * (1.0 + m_quadraturePoints[jjj]) / 2.0;
				
                GetDeborWeights(
                    param,
					IwSrfParamType.VDirection,
					3,
                    true,
                    out IwSparseArray<double> deborV0Column,
					out IwSparseArray<double> deborV1Column,
					out IwSparseArray<double> deborV2Column,
					out var thirdderivcolumn);

                precomputedDeboorGaussPointsV[span, jjj, 0] = deborV0Column;
                precomputedDeboorGaussPointsV[span, jjj, 1] = deborV1Column;
                precomputedDeboorGaussPointsV[span, jjj, 2] = deborV2Column;
                precomputedDeboorGaussPointsV[span, jjj, 3] = thirdderivcolumn;
            }//for(int jjj = 0...
        }//for(int span = 0...
    }//PrecomputeDeboorGaussPoints

    /// <summary>
    /// Reads the tables built by PrecomputeDeboorGaussPoints; any direction other than U reads the
    /// V table. Before precomputing or after cleanup the tables are null, and indexing them throws.
    /// </summary>
    public void RetrievePrecomputedDeboorGaussPoints(int span, 
                                                    IwSrfParamType surfaceParameter,
                                                     int gaussPoint,
                                                     out IwSparseArray<double> deborPoints, 
                                                     out IwSparseArray<double> deborFirstDeriv,
                                                     out IwSparseArray<double> deborSecondDeriv,
                                                     out IwSparseArray<double> deborThirdDeriv)
    {
        if ((IwSrfParamType.UDirection == surfaceParameter))
        {
            deborPoints = precomputedDeboorGaussPointsU[span, gaussPoint, 0];
            deborFirstDeriv = precomputedDeboorGaussPointsU[span, gaussPoint, 1];
            deborSecondDeriv = precomputedDeboorGaussPointsU[span, gaussPoint, 2];
            deborThirdDeriv = precomputedDeboorGaussPointsU[span, gaussPoint, 3];
        }//if (UDirection)
        else
        {
            deborPoints = precomputedDeboorGaussPointsV[span, gaussPoint, 0];
            deborFirstDeriv = precomputedDeboorGaussPointsV[span, gaussPoint, 1];
            deborSecondDeriv = precomputedDeboorGaussPointsV[span, gaussPoint, 2];
            deborThirdDeriv = precomputedDeboorGaussPointsV[span, gaussPoint, 3];
        }
    }//RetrievePrecomputedDeboorGaussPoints


    /// <summary>
    /// Fills the diagonal and lower triangle from CalculateKElement, then mirrors them into the
    /// upper triangle, since K[i, j] and K[j, i] integrate the same product. Every entry is
    /// overwritten, so K needs no clearing between solves. NaN or infinite entries are reported by
    /// assertion.
    /// </summary>
    public void CalculateKMatrix()
    {
        PrecomputeDeboorGaussPoints();

        for (int i = 0; i < m_numPointsTotal; i++)
        {
            for (int j = 0; j < m_numPointsTotal; j++)
            {
                if (j > i)
                    continue; // The stiffness matrix is symetric
                double ret = CalculateKElement(i, j);
                if (Double.IsNaN(ret))
                {
					IwAssert.Fails();
				}//if(IsNaN...

                if (Double.IsInfinity(ret))
                {
					IwAssert.Fails();
				}//if(IsInfinity...

                K[i, j] = ret;
            }//for(int j = 0...
        }//for(int i = 0...

        for (int i = 0; i < m_numPointsTotal; i++)
        {
            for (int j = 0; j < m_numPointsTotal; j++)
            {
                if (j <= i)
                    continue; // The stiffness matrix is symetric
                K[i, j] = K[j, i];
            }//for(int j = 0...
        }//for(int i = 0...
        // The tables are released here, so they exist only during this call.
        CleanupPrecomputedDeboorGaussPoints();
    }//CalculateKMatrix()
    }//class
}//namespace
