/*
 * Holds surface helpers that work on a surface's patch cache: debug drawing of parameter-space
 * curves, classification of a point's local shape, seeding and running local point solves, and
 * curve–curve endpoint solves. The cache helpers start from a tree node, cast its owning tree to
 * IwSurfaceCacheRef, and use that object for the original surface, the patch surface, point
 * validity tests and boundary solves. my_sp_local_solve_ref calls my_load_guesses_ref for start
 * parameters, then refines each guess with LocalPointSolve and filters the results. GetCache
 * lazily fetches one cache holder per surface from the global registrar, and AreAppropriate and
 * ClearCache go through that holder.
 */
namespace Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using static Obtevia.ManagedObjectPool;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Linq;

public abstract partial class IwSurface : IwAObject
{
    /// <summary>
    /// Draws the gap between a curve lying in this surface's parameter space and a 3D curve. Both
    /// are sampled at the same parameter t from crCurve's natural interval, so the colours only
    /// show a real gap where the two curves share a parametrisation.
    /// </summary>
    public void DrawUVCurveGaps(IwCurve crCurve, IwCurve curve3d, double tolerance)
    {
        IwExtent1d curveInterval = crCurve.NaturalInterval;
        Gfx.Black();
        DrawUVCurve(crCurve);
        Gfx.Blue();
        curve3d.Draw(curveInterval, 0.0, 0.04);
        // Takes 51 samples, for i = 0..50 inclusive, so both ends of the interval are included.
        for (int i = 0; i <= 50; i++)
        {
            IwVector3d surfPoint;
            IwVector3d curvePoint;

            double t = curveInterval.Evaluate(i / 50.0);
            crCurve.EvaluatePoint(t, out surfPoint);
            // Only x and y of the parameter curve's point are used, as (u, v). Its z is dropped,
            // and the same variable is then reused for the point on the surface.
            IwVector2d uvPoint = new IwVector2d(surfPoint.x, surfPoint.y);
            EvaluatePoint(uvPoint, out surfPoint);
            curve3d.EvaluatePoint(t, out curvePoint);
            var dist = surfPoint.DistanceBetween(curvePoint);

            // Colour bands for the distance, using tolerance 0.01 as an example: below 0.001
            // green, below 0.01 yellow, below 0.1 cyan, otherwise red. A distance of 0.005 is
            // drawn yellow.
            if (dist < tolerance / 10.0)
                Gfx.Green();
            else if (dist < tolerance)
                Gfx.Yellow();
            else if (dist < tolerance * 10)
                Gfx.Cyan();
            else
                Gfx.Red();
            surfPoint.Draw();
            curvePoint.Draw();
            Gfx.DrawLine(surfPoint, curvePoint);
        }
    }

    /// <summary>
    /// Draws a parameter-space curve as its image on this surface. Each curve point's x and y are
    /// read as (u, v), and the resulting surface points are joined into one polyline.
    /// </summary>
    public void DrawUVCurve(IwCurve crCurve)
    {
        IwExtent1d crCrvDiscoInt = crCurve.NaturalInterval;
        List<IwVector3d> vector = new List<IwVector3d>();
        // 1001 evenly spaced parameters (i / 1000) cover the whole natural interval, both ends
        // included.
        for (int i = 0; i <= 1000; i++)
        {
            IwVector3d point = default;
            crCurve.EvaluatePoint(crCrvDiscoInt.Evaluate(i / 1000.0), out point);
            IwVector2d crUV = new IwVector2d(point.x, point.y);
            EvaluatePoint(crUV, out point);
            vector.Add(point);
        }
        Gfx.DrawPolyLine(vector);
    }

    /// <summary>
    /// Classifies the local shape from the signs of the normal's dot products with the second
    /// derivatives in u and in v. Both zero gives Planar; one zero gives Cylindrical; equal signs
    /// give Elliptical; opposite signs give Hyperbolic. The out values report each sign as On,
    /// Above or Below the surface side. Example: dot products 2 and -3 give Hyperbolic, with DUU
    /// Above and DVV Below.
    /// </summary>
    public static IwLocalSurfaceType ComputeSurfacePointType(IwVector3d crNormal, IwVector3d crDUU, IwVector3d crDVV, out IwSurfaceSideType pOptSurfSideDUU, out IwSurfaceSideType pOptSurfSideDVV)
    {
        pOptSurfSideDUU = IwSurfaceSideType.AboveSurfaceSide;
        pOptSurfSideDVV = IwSurfaceSideType.AboveSurfaceSide;
        // Only the signs of these products matter, and each is tested through DoubleCompare, so
        // values within its zero tolerance count as zero.
        double dNormalDUU = crNormal.Dot(in crDUU);
        double dNormalDVV = crNormal.Dot(in crDVV);
        // The sign tests run in the order zero, positive, non-positive. Once zero and positive
        // have been ruled out, NonPositive means strictly negative.
        if (DoubleCompare.Zero(dNormalDUU))
        {
            pOptSurfSideDUU = IwSurfaceSideType.OnSurfaceSide;
            if (DoubleCompare.Zero(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.OnSurfaceSide;
                return IwLocalSurfaceType.Planar;
            }

            if (DoubleCompare.Positive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.AboveSurfaceSide;
                return IwLocalSurfaceType.Cylindrical;
            }

            if (DoubleCompare.NonPositive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.BelowSurfaceSide;
                return IwLocalSurfaceType.Cylindrical;
            }
        }

        if (DoubleCompare.Positive(dNormalDUU))
        {
            pOptSurfSideDUU = IwSurfaceSideType.AboveSurfaceSide;
            if (DoubleCompare.Zero(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.OnSurfaceSide;
                return IwLocalSurfaceType.Cylindrical;
            }

            if (DoubleCompare.Positive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.AboveSurfaceSide;
                return IwLocalSurfaceType.Elliptical;
            }

            if (DoubleCompare.NonPositive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.BelowSurfaceSide;
                return IwLocalSurfaceType.Hyperbolic;
            }
        }

        if (DoubleCompare.NonPositive(dNormalDUU))
        {
            pOptSurfSideDUU = IwSurfaceSideType.BelowSurfaceSide;
            if (DoubleCompare.Zero(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.OnSurfaceSide;
                return IwLocalSurfaceType.Cylindrical;
            }

            if (DoubleCompare.Positive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.AboveSurfaceSide;
                return IwLocalSurfaceType.Hyperbolic;
            }

            if (DoubleCompare.NonPositive(dNormalDVV))
            {
                pOptSurfSideDVV = IwSurfaceSideType.BelowSurfaceSide;
                return IwLocalSurfaceType.Elliptical;
            }
        }

        // This fallback runs only when none of the sign tests above matched. The outputs keep
        // whatever side values were assigned before that point.
        IwAssert.Message("Possible Problem");
        return IwLocalSurfaceType.Hyperbolic;
    }

    /// <summary>
    /// Returns the surface that owns the cache tree the node belongs to. The node's tree must be
    /// owned by an IwSurfaceCacheRef, or the cast yields null and the assertion fires.
    /// </summary>
    internal static IwSurface my_get_original_surface_ref(IwTreeNodeRef<int> crSurfaceNode)
    {
        IwSurfaceCacheRef owningTree = crSurfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
        IwAssert.NotNull(owningTree);
        return owningTree.Surface;
    }

    /// <summary>
    /// Asks the owning cache whether a (u, v) point is valid. rbValid starts as true, so a test
    /// that returns without clearing it passes.
    /// </summary>
    internal static bool IsPointValidBySurfaceCacheRef(IwTreeNodeRef<int> crSurfaceNode, IwVector2d crUVPoint)
    {
        IwSurfaceCacheRef owningTree = crSurfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
        IwAssert.NotNull(owningTree);

        bool rbValid = true;
        try
        {
            owningTree.PointTest(crUVPoint, out rbValid);
        }
        catch
        {
            // If PointTest throws, the point is treated as valid and the solve goes on rather than
            // failing.
            IwAssert.Message("Possible Problem");
            return true;
        }

        return rbValid;
    }

    /// <summary>
    /// Maps a control-point index pair to a parameter inside the natural UV domain. The index is
    /// scaled by the last index to [0, 1], and the ends are pulled in to 0.01 and 0.99 so the
    /// result never lands exactly on the domain boundary. Example: with 5 control points in u,
    /// index 2 gives 0.5, index 4 gives 0.99 and index 0 gives 0.01.
    /// </summary>
    public static IwVector2d my_get_uv_from_index(IwNurbsSurface pSur, int lUIndex, int lVIndex)
    {
        IwExtent2d sNaturalUVDomain = new IwBSplineSurface(pSur, true).NaturalUVDomain;
        int lLastUIndex = pSur.NumUCtrlPts - 1;
        int lLastVIndex = pSur.NumVCtrlPts - 1;
        double dU = lUIndex / (double)(pSur.NumUCtrlPts - 1);
        double dV = lVIndex / (double)(pSur.NumVCtrlPts - 1);
        if (lUIndex == lLastUIndex)
            dU = 0.99;
        // The zero test runs after the last-index test. If an index is both first and last, it
        // ends up as 0.01.
        if (lUIndex == 0)
            dU = 0.01;
        if (lVIndex == lLastVIndex)
            dV = 0.99;
        if (lVIndex == 0)
            dV = 0.01;
        return sNaturalUVDomain.Evaluate(dU, dV);
    }

    /// <summary>
    /// True only when the index pair is off all four edges of the control net. Any index in the
    /// first or last row or column counts as a boundary point.
    /// </summary>
    public static bool my_is_interior_point(IwNurbsSurface pSur, int lUIndex, int lVIndex)
    {
        return (lUIndex != 0 && lUIndex != pSur.NumUCtrlPts - 1 && lVIndex != 0 && lVIndex != pSur.NumVCtrlPts - 1);
    }

    /// <summary>
    /// Fills sGuesses with start parameters for a local point solve against crTestPnt. It sets
    /// lNumGuesses and rdBestAnswerSq, which is a squared distance. The caller must supply room for
    /// every guess written here: at most two, at slots 0 and 1.
    /// </summary>
    public static void my_load_guesses_ref(IwTreeNodeRef<int> pSurfaceNode, IwPatchRef pPatch, IwExtent2d crUVDomain, IwVector3d crTestPnt, IwSolverOperationType eSolverOperation, Span<IwVector2d> sGuesses, out int lNumGuesses, out double rdBestAnswerSq)
    {
        // Scratch storage on the stack for up to 10 extrema. Each index table is viewed as 10 rows
        // of (u index, v index).
        Span<int> alBestMinIndex = stackalloc int[20];
        Span2d<int> lBestMinIndex = new Span2d<int>(alBestMinIndex, 10, 2);
        Span<int> alBestMaxIndex = stackalloc int[20];
        Span2d<int> lBestMaxIndex = new Span2d<int>(alBestMaxIndex, 10, 2);
        Span<double> dBestMaxNetMin = stackalloc double[10];
        Span<double> dBestMinNetMin = stackalloc double[10];

        IwSurface pOriginalSurface = my_get_original_surface_ref(pSurfaceNode);

        IwSurfaceCacheRef owningTree = pSurfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
        IwAssert.NotNull(owningTree);

        // The patch's surface is the one sampled for guesses below. pOriginalSurface, the cache
        // owner's surface, is used only for the final tangent-plane guess.
        IwSurface pSurface = pPatch.GetSurface(owningTree);

        lNumGuesses = 0;
        rdBestAnswerSq = 0.0;

        switch (eSolverOperation)
        {
            // For these operations, the guess comes from projecting the test point onto the
            // tangent plane twice. The first projection starts at the domain midpoint, the second
            // at the clamped first result. Each result is clamped back into crUVDomain.
            case IwSolverOperationType.Intersect:
            case IwSolverOperationType.Minimize:
            case IwSolverOperationType.Normalize:
                {
                    IwVector2d sMidUV = crUVDomain.Mid;
                    IwVector3d sTestPnt = crTestPnt;
                    pSurface.DropPointToTangentPlane(sMidUV, bProjectToCurves: true, bConnectUDirFirst: true, sTestPnt, out IwVector2d rParamPos);
                    IwVector2d sGuessUV = crUVDomain.ClampPoint2d(in rParamPos);
                    pSurface.DropPointToTangentPlane(sGuessUV, bProjectToCurves: true, bConnectUDirFirst: true, sTestPnt, out rParamPos);
                    sGuessUV = crUVDomain.ClampPoint2d(in rParamPos);
                    sGuesses[0] = sGuessUV;
                    pSurface.EvaluatePoint(sGuessUV, out IwVector3d rPoint);
                    // The squared distance from the guessed surface point to the test point is
                    // reported as the current best answer.
                    rdBestAnswerSq = rPoint.DistanceBetweenSquared(in crTestPnt);
                    lNumGuesses = 1;
                    break;
                }
            default:
                {
                    // Analytic patches are seeded from the corner of crUVDomain that lies farthest
                    // from the test point. The best value starts at 0, so any corner with a
                    // positive distance replaces it.
                    if (pPatch is IwAnalyticPatchRef)
                    {
                        lNumGuesses = 1;
                        // Steps of 1.0 from 0.0 to 1.0 visit exactly the four corners (0,0),
                        // (1,0), (0,1) and (1,1) of the normalised domain.
                        for (double dU = 0.0; dU <= 1.0; dU += 1.0)
                        {
                            for (double dV = 0.0; dV <= 1.0; dV += 1.0)
                            {
                                IwVector2d sCornerUV = crUVDomain.Evaluate(dU, dV);
                                pSurface.EvaluatePoint(sCornerUV, out IwVector3d sCornerPoint);
                                double dDistSq = sCornerPoint.DistanceBetweenSquared(in crTestPnt);
                                if (dDistSq > rdBestAnswerSq)
                                {
                                    rdBestAnswerSq = dDistSq;
                                    sGuesses[0] = sCornerUV;
                                }
                            }
                        }

                        break;
                    }

                    // Other patches are seeded from extreme points of their spline control net,
                    // asking find_net_extrema for the two best of each kind. Only the first row of
                    // each index table is used below.
                    IwNurbsSurface spRepresentation = pSurface.GetSplineRepresentation().NurbPointer;
                    int lNumExtrema = 2;
                    IwNURBSRef.find_net_extrema(spRepresentation, crTestPnt, lNumExtrema, dBestMaxNetMin, lBestMinIndex, dBestMinNetMin, lBestMaxIndex, out int rlValidMaxCount, out int rlValidMinCount);
                    // Control-net indices become parameters through my_get_uv_from_index and are
                    // then clamped to this patch's domain. Each added guess advances lNumGuesses.
                    if (eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Intersect || eSolverOperation == IwSolverOperationType.Normalize)
                    {
                        IwVector2d sMinUV = my_get_uv_from_index(spRepresentation, lBestMinIndex[0, 0], lBestMinIndex[0, 1]);
                        sGuesses[lNumGuesses] = crUVDomain.ClampPoint2d(in sMinUV);
                        lNumGuesses++;
                    }

                    if (eSolverOperation == IwSolverOperationType.Maximize || eSolverOperation == IwSolverOperationType.Normalize)
                    {
                        IwVector2d sMaxUV = my_get_uv_from_index(spRepresentation, lBestMaxIndex[0, 0], lBestMaxIndex[0, 1]);
                        sGuesses[lNumGuesses] = crUVDomain.ClampPoint2d(in sMaxUV);
                        lNumGuesses++;
                    }

                    // Decrementing the count discards whichever guess was stored last, so a
                    // removal here affects the slot at index lNumGuesses - 1.
                    if (eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Normalize)
                    {
                        if (!my_is_interior_point(spRepresentation, lBestMinIndex[0, 0], lBestMinIndex[0, 1]) && my_is_local_minimum_point(spRepresentation, crTestPnt, lBestMinIndex[0, 0], lBestMinIndex[0, 1]))
                        {
                            lNumGuesses--;
                        }
                    }

                    if (eSolverOperation == IwSolverOperationType.Maximize || eSolverOperation == IwSolverOperationType.Normalize)
                    {
                        if (!my_is_interior_point(spRepresentation, lBestMaxIndex[0, 0], lBestMaxIndex[0, 1]))
                        {
                            lNumGuesses--;
                        }
                    }

                    // With no guesses left, the best answer stays at 0.
                    if (lNumGuesses == 0)
                    {
                        break;
                    }

                    // The reported best answer comes from the control-net distance that
                    // find_net_extrema wrote, not from evaluating the surface.
                    if (eSolverOperation == IwSolverOperationType.Minimize)
                        rdBestAnswerSq = dBestMinNetMin[0];

                    if (eSolverOperation == IwSolverOperationType.Maximize)
                        rdBestAnswerSq = dBestMaxNetMin[0];

                    // This replaces every earlier guess with one tangent-plane projection on the
                    // original surface, using two projections as in the first case. The count
                    // drops back to 1.
                    if (eSolverOperation == IwSolverOperationType.Intersect || eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Normalize)
                    {
                        IwVector2d sMidUV = crUVDomain.Mid;
                        pOriginalSurface.DropPointToTangentPlane(sMidUV, bProjectToCurves: true, bConnectUDirFirst: true, crTestPnt, out IwVector2d rParamPos);
                        IwVector2d sGuessUV = crUVDomain.ClampPoint2d(in rParamPos);
                        pOriginalSurface.DropPointToTangentPlane(sGuessUV, bProjectToCurves: true, bConnectUDirFirst: true, crTestPnt, out rParamPos);
                        sGuessUV = crUVDomain.ClampPoint2d(in rParamPos);
                        sGuesses[0] = sGuessUV;
                        lNumGuesses = 1;
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Solves for points on one cache patch that minimise, maximise, intersect or normalise against
    /// crPoint. Accepted (u, v) solutions are appended to rSolutions, and the patch boundary can be
    /// solved as a fallback. The aeUConts and aeVConts pairs are passed only to the boundary solve.
    /// </summary>
    public static void my_sp_local_solve_ref(IwTreeNodeRef<int> pSurfaceNode, 
        IwPatchRef pPatch, 
        IwExtent2d crUVDomain, 
        IwContinuityPair aeUConts, 
        IwContinuityPair aeVConts, 
        IwVector3d crPoint, 
        double d3dTolerance, 
        IwSolverOperationType eSolverOperation, 
        bool bSolveForSurface, 
        bool bProcessBoundaryCurves, 
        List<IwSolution> rSolutions)
    {
        IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Maximize || eSolverOperation == IwSolverOperationType.Intersect || eSolverOperation == IwSolverOperationType.Normalize);

        // Anything the caller left in rSolutions is discarded.
        rSolutions.Clear();

        IwSurfaceCacheRef owningTree = pSurfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
        IwAssert.NotNull(owningTree);

        // pSurface is the cache owner's full surface and pSurfaceCache is this patch's surface.
        // The solver chooses between them depending on the subdivision mode.
        IwSurface pSurface = owningTree.Surface;
        IwSurface pSurfaceCache = pPatch.GetSurface(owningTree);

        IwSolverOperationType eLocalSolverOperation = eSolverOperation;

        if (bSolveForSurface)
        {
            Span<IwVector2d> alGuesses = stackalloc IwVector2d[10];

            // The best-answer output is ignored here. Only the guess positions are used.
            my_load_guesses_ref(pSurfaceNode, pPatch, crUVDomain, crPoint, eSolverOperation, alGuesses, out int lNumGuesses, out double _);

            for (int i = 0; i < lNumGuesses; i++)
            {
                bool rbSolved = false;
                IwSolution rSolution = default;
                try
                {
                        // Without approximated subdivision the patch's own surface is solved.
                        // Otherwise the owner's surface is solved, still restricted to crUVDomain.
                        if (!owningTree.UsingApproximatedSubdivision())
                        {
                            pSurfaceCache.LocalPointSolve(crUVDomain, eLocalSolverOperation, crPoint, alGuesses[i], out rbSolved, ref rSolution);
                        }
                        else
                        {
                            pSurface.LocalPointSolve(crUVDomain, eLocalSolverOperation, crPoint, alGuesses[i], out rbSolved, ref rSolution);
                        }
                }
                catch
                {
                    // A guess whose solve throws is skipped, and the remaining guesses are still
                    // tried.
                    continue;
                }

                // An intersection counts only if its solution value is within d3dTolerance.
                // Example: with tolerance 0.001, a value of 0.002 is rejected.
                if (rbSolved && eSolverOperation == IwSolverOperationType.Intersect && rSolution.m_vStart.m_dSolutionValue > d3dTolerance)
                {
                    rbSolved = false;
                }

                if (rbSolved)
                {
                    // Solutions that land exactly on an edge of the patch domain must also pass
                    // the convergence test on the full surface. An edge hit can come from the
                    // solver stopping at the clamp rather than at a true extremum.
                    if (IwMath.AreSame(rSolution.m_vStart[0], crUVDomain.Min.x)
                        || IwMath.AreSame(rSolution.m_vStart[0], crUVDomain.Max.x)
                        || IwMath.AreSame(rSolution.m_vStart[1], crUVDomain.Min.y) 
                        || IwMath.AreSame(rSolution.m_vStart[1], crUVDomain.Max.y))
                    {
                        IwVector2d crUVPoint = new IwVector2d(rSolution.m_vStart[0], rSolution.m_vStart[1]);
                        if (!my_pass_sp_convergence_test(pSurface, crUVPoint, crPoint))
                        {
                            continue;
                        }
                    }
                    
                    // Marks the solution as two-variable, (u, v), before storing it.
                    rSolution.m_lNumVariables = 2;
                    rSolutions.Add(rSolution);
                    // For intersection the first accepted point is enough, so the boundary solve
                    // is skipped.
                    if (eSolverOperation == IwSolverOperationType.Intersect)
                    {
                        return;
                    }
                }
            }
        }

        // A minimum found inside the patch ends the search, unless the cache is an
        // IwTrimSrfCacheRef. Trimmed caches also check the boundary.
        if (eSolverOperation == IwSolverOperationType.Minimize && rSolutions.Count > 0 && owningTree is not IwTrimSrfCacheRef)
        {
            return;
        }

        if (bProcessBoundaryCurves && owningTree.SolvePointOnPatchBoundary(pSurfaceNode.m_pData, in crPoint, eSolverOperation, in aeUConts, in aeVConts, out IwVector2d rUVSolve, out double rdDeviation))
        {
            IwSolution rBoundarySolution = default;
            // A boundary intersection farther than the tolerance ends the call without adding
            // anything. Any interior solutions already stored are kept.
            if (eSolverOperation == IwSolverOperationType.Intersect && DoubleCompare.Greater(rdDeviation, d3dTolerance))
            {
                return;
            }

            // The boundary result is stored as a single-value (u, v) solution, with its deviation
            // as the solution value.
            rBoundarySolution.m_vStart[0] = rUVSolve.x;
            rBoundarySolution.m_vStart[1] = rUVSolve.y;
            rBoundarySolution.m_vStart.m_dSolutionValue = rdDeviation;
            rBoundarySolution.m_lNumVariables = 2;
            rBoundarySolution.m_eSolutionType = IwSolutionType.SingleValue;
            rSolutions.Add(rBoundarySolution);
        }
    }

    /// <summary>
    /// Finds local minima or maxima of the distance between two curve pieces. It solves from each
    /// eligible endpoint of one curve onto the other, then runs one curve–curve solve. Each stored
    /// solution holds the curve1 parameter in m_vStart[0] and the curve2 parameter in m_vStart[1].
    /// Endpoint results come first in rSolutions, followed by the curve–curve result.
    /// </summary>
    public static void my_cc_local_solve(IwCurve crCurve1, IwExtent1d crInterval1, IwContinuityPair aeConts1, IwCurve crCurve2, IwExtent1d crInterval2, IwContinuityPair aeConts2, IwSolverOperationType eSolverOperation, double d3dTolerance, List<IwSolution> rSolutions)
    {
        rSolutions.Clear();
        IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Maximize);
        bool rbSolved = false;
        IwVector3d rPoint = default;
        // The start of curve1 is tested when its continuity is at most GeometricContinuity1. The
        // end uses the MathContinuity0 threshold.
        if (aeConts1[0] <= IwContinuityType.GeometricContinuity1)
        {
            crCurve1.EvaluatePoint(crInterval1.Min, out rPoint);
            IwSolution rStartSolution1 = default;
            // Every point solve is seeded at the middle of the target interval, and the three
            // optional arguments are passed as null.
            crCurve2.LocalPointSolve(crInterval2, eSolverOperation, rPoint, null, null, null, crInterval2.Evaluate(0.5), out rbSolved, ref rStartSolution1);
            if (rbSolved)
            {
                rStartSolution1.m_lNumVariables = 2;
                // The point solve returned a curve2 parameter in slot 0. It is moved to slot 1,
                // and slot 0 is filled with curve1's endpoint parameter.
                rStartSolution1.m_vStart[1] = rStartSolution1.m_vStart[0];
                rStartSolution1.m_vStart[0] = crInterval1.Min;
                rSolutions.Add(rStartSolution1);
            }
        }

        if (aeConts1[1] <= IwContinuityType.MathContinuity0)
        {
            crCurve1.EvaluatePoint(crInterval1.Max, out rPoint);
            IwSolution rEndSolution1 = default;
            crCurve2.LocalPointSolve(crInterval2, eSolverOperation, rPoint, null, null, null, crInterval2.Evaluate(0.5), out rbSolved, ref rEndSolution1);
            if (rbSolved)
            {
                rEndSolution1.m_lNumVariables = 2;
                rEndSolution1.m_vStart[1] = rEndSolution1.m_vStart[0];
                rEndSolution1.m_vStart[0] = crInterval1.Max;
                rSolutions.Add(rEndSolution1);
            }
        }

        if (aeConts2[0] <= IwContinuityType.GeometricContinuity1)
        {
            crCurve2.EvaluatePoint(crInterval2.Min, out rPoint);
            IwSolution rStartSolution2 = default;
            crCurve1.LocalPointSolve(crInterval1, eSolverOperation, rPoint, null, null, null, crInterval1.Evaluate(0.5), out rbSolved, ref rStartSolution2);
            if (rbSolved)
            {
                rStartSolution2.m_lNumVariables = 2;
                // Here the solve ran on curve1, so slot 0 already holds the curve1 parameter. Only
                // slot 1 is set, to curve2's endpoint.
                rStartSolution2.m_vStart[1] = crInterval2.Min;
                rSolutions.Add(rStartSolution2);
            }
        }

        if (aeConts2[1] <= IwContinuityType.MathContinuity0)
        {
            crCurve2.EvaluatePoint(crInterval2.Max, out rPoint);
            IwSolution rEndSolution2 = default;
            crCurve1.LocalPointSolve(crInterval1, eSolverOperation, rPoint, null, null, null, crInterval1.Evaluate(0.5), out rbSolved, ref rEndSolution2);
            if (rbSolved)
            {
                rEndSolution2.m_lNumVariables = 2;
                rEndSolution2.m_vStart[1] = crInterval2.Max;
                rSolutions.Add(rEndSolution2);
            }
        }

        IwSolverOperationType crSolverOperation = eSolverOperation;
        IwSolution rCurveSolution = default;
        // The joint solve is seeded at both interval midpoints and reports both parameters itself.
        crCurve1.LocalCurveSolve(crInterval1, crCurve2, crInterval2, crSolverOperation, d3dTolerance, null, null, crInterval1.Evaluate(0.5), crInterval2.Evaluate(0.5), out rbSolved, ref rCurveSolution);
        if (rbSolved)
        {
            rCurveSolution.m_lNumVariables = 2;
            rSolutions.Add(rCurveSolution);
        }

    }

    /// <summary>
    /// Intersects crSurface with an iso-parameter curve of crCurveSurface at dIsoParameter in
    /// direction eSurfParam. It also flags a tangency when the curve's tangent at the hit is within
    /// 0.01 radian of perpendicular to the surface normal.
    /// </summary>
    private void my_local_intersect_srf_bndry_crv(IwSurface crSurface, IwExtent2d crUVDomain, IwSurface crCurveSurface, IwExtent2d sExtent, IwSrfParamType eSurfParam, double dIsoParameter, double d3DTolerance, IwVector2d rGuessUV, double dGuessT, IwVector3d? cpOptPlaneNormal, out bool rbFoundSolution, ref IwVector2d rUVFound, out double rdTFound, out double rdDeviation, out bool rbTangency)
    {
        rbTangency = false;
        rbFoundSolution = false;
        rdDeviation = 0.0;
        rdTFound = 0.0;
        using Checkout rhIsoCurve = IwIsoCurve.PooledCreate(crCurveSurface, eSurfParam, dIsoParameter, true, out IwIsoCurve ppoHandle);
        // The iso curve comes from a pool and is held by the Checkout handle until the method
        // exits. A degenerate iso curve reports no solution, with all outputs at their zero
        // defaults.
        if (ppoHandle.IsDegenerate())
        {
            return;
        }

        // When a plane normal is given, the intersection is skipped if the iso curve's tangent at
        // the guess is parallel to that normal, using the 2.0 tolerance passed to IsParallelTo.
        if (cpOptPlaneNormal.HasValue)
        {
            Span<IwVector3d> sDer = stackalloc IwVector3d[2];
            ppoHandle.Evaluate(dGuessT, 1, bFromLeft: true, sDer);
            // sDer[1] is the first derivative, meaning the tangent. sDer[0] holds the point.
            if (sDer[1].IsParallelTo(cpOptPlaneNormal.Value, 2.0))
            {
                return;
            }
        }

        // rUVFound is passed by ref, so it keeps the caller's value unless the solve writes it.
        crSurface.LocalCurveIntersect(crUVDomain, ppoHandle, ppoHandle.NaturalInterval, d3DTolerance, rGuessUV, dGuessT, out rbFoundSolution, ref rUVFound, out rdTFound, out rdDeviation);
        if (rbFoundSolution)
        {
            Span<IwVector3d> sDer2 = stackalloc IwVector3d[2];
            ppoHandle.Evaluate(rdTFound, 1, true, sDer2);
            IwVector3d rNormal = default;
            crSurface.EvaluateNormal(in rUVFound, true, true, out rNormal);
            sDer2[1].AngleBetweenInRadians(in rNormal, out var rdAngle);
            // An angle near π/2 means the curve runs along the surface's tangent plane at the hit.
            // Example: an angle of 1.565 differs from 1.5708 by about 0.006, so the hit is flagged
            // as a tangency.
            if (Math.Abs(rdAngle - Math.PI / 2.0) < 0.01)
            {
                rbTangency = true;
            }
        }
    }

    /// <summary>
    /// Lists the grid neighbours of a control point in the order u-1, u+1, v-1, v+1, skipping any
    /// that fall off the net. The count is 2 at a corner, 3 on an edge and 4 inside, so both arrays
    /// need room for 4.
    /// </summary>
    private void my_find_my_neighbors(IwNurbsSurface pSur, 
        int lUIndex, 
        int lVIndex, 
        int[] lUIndices, 
        int[] lVIndices, 
        out int rlNumNeighbors)
    {
        rlNumNeighbors = 0;
        if (lUIndex > 0)
        {
            lUIndices[rlNumNeighbors] = lUIndex - 1;
            lVIndices[rlNumNeighbors++] = lVIndex;
        }

        if (lUIndex < pSur.NumUCtrlPts - 1)
        {
            lUIndices[rlNumNeighbors] = lUIndex + 1;
            lVIndices[rlNumNeighbors++] = lVIndex;
        }

        if (lVIndex > 0)
        {
            lVIndices[rlNumNeighbors] = lVIndex - 1;
            lUIndices[rlNumNeighbors++] = lUIndex;
        }

        if (lVIndex < pSur.NumVCtrlPts - 1)
        {
            lVIndices[rlNumNeighbors] = lVIndex + 1;
            lUIndices[rlNumNeighbors++] = lUIndex;
        }
    }


    /// <summary>
    /// No fields are added beyond the base ones, so writing and reading stay symmetric by only
    /// calling the base.
    /// </summary>
    public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
    {
        base.WriteFields(writer, opts);
        
    }
    public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
    {
        base.ReadFields(reader, opts);
    }




    /// <summary>
    /// Gets the parameters to create a surface cache
    /// </summary>
    public void GetCacheBuildParameters(out IwExtent2d sUVDomain, out double dChordHeightTol, out double dAngleTol)
    {
        // Determine chord-height tolerance
        sUVDomain = NaturalUVDomain;

        // The five samples are the domain's min corner, midpoint and max corner, plus two points
        // near the other corners, at (0.9, 0.1) and (0.1, 0.9).
        EvaluatePoint(sUVDomain.Min, out IwVector3d p1);
        EvaluatePoint(sUVDomain.Mid, out IwVector3d pMid);
        EvaluatePoint(sUVDomain.Evaluate(0.9, 0.1), out IwVector3d p2);
        EvaluatePoint(sUVDomain.Evaluate(0.1, 0.9), out IwVector3d p3);
        EvaluatePoint(sUVDomain.Max, out IwVector3d p4);

        // Half the sum of the four distances from the midpoint to the other samples estimates the
        // surface's diagonal size. Example: four distances of 10 give 20.
        double diagDist = 0.5 * (p1.DistanceBetween(pMid) + pMid.DistanceBetween(p4) + pMid.DistanceBetween(p2) + pMid.DistanceBetween(p3));

        // Continuing the example, a size of 20 gives a chord-height tolerance of 0.5. The
        // low-degree branch below would give about 1.33 instead.
        dChordHeightTol = diagDist / 40.0;

        dAngleTol = IwMath.IW_SURF_CACHE_ANGLE_TOL;
        // The looser tolerances apply only when both degrees are at most 2.
        if (GetDegree(IwSrfParamType.UDirection) <= 2 && GetDegree(IwSrfParamType.VDirection) <= 2)
        {
            // This surface is simple.  Loosen the angle tolerance and the chord height tolerance
            // to allow easier subdivision and keep the cache smaller.
            dChordHeightTol = diagDist / 15.0;
            dAngleTol = 2.0 * IwMath.IW_SURF_CACHE_ANGLE_TOL;
        }
    }


    /// <summary>
    /// Returns this surface's cache, building it only when createIfNotExist is true.
    /// </summary>
    public IwSurfaceCacheRef? GetCache(bool createIfNotExist = true)
    {
        // A set ExtensionCacheCalculator takes over completely, and the registrar is never
        // consulted.
        if(ExtensionCacheCalculator != null)
        {
            return ExtensionCacheCalculator(createIfNotExist);
        }
        // The holder is fetched once and kept in _cacheHolder, so later calls and ClearCache reuse
        // the same holder.
        _cacheHolder ??= GlobalCache.Instance().SurfaceCacheRegistrar.GetCacheHolder(new IwSurface.SurfaceCacheBuilder(this));
        return _cacheHolder.GetCache(createIfNotExist);
    }

    /// <summary>
    /// Releases the surface cache (only if you are sure nobody else is using it)
    /// </summary>
    public void ClearCache()
    {
        // Does nothing if GetCache has never obtained a holder.
        _cacheHolder?.ClearCache();
    }


    /// <summary>
    /// True when every solution's (u, v) passes the cache's point test, and also when the list is
    /// empty or no cache is available. The first failing point returns false.
    /// </summary>
    private bool AreAppropriate(List<IwSolution> solutions)
    {
        // GetCache is called with its default, so this call can build the cache.
        var cache = this.GetCache();
        if(cache == null)
        {
            return true;
        }

        for (int i = 0; i < solutions.Count; i++)
        {
            IwVector2d vector = new IwVector2d(solutions[i].m_vStart[0], solutions[i].m_vStart[1]);
            // Only the first two start values are tested, as (u, v).
            cache.PointTest(vector, out var rbValid);
            if (!rbValid)
            {
                return false;
            }
        }
        return true;
    }
}
