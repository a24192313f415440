using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet {

public partial class IwFilletExecutive
{
    /// <summary>
    /// The edgeuse a fillet solver of the edge is built on: the use on the solid's side (the
    /// mate when the primary use borders the infinite region), taken in the same orientation
    /// (its radial otherwise). Null for an edge that is not manifold, or whose two faces meet at
    /// less than dMinBlendAngle (radians, the angle between their normals at the edge's middle:
    /// they are tangent there and there is nothing to fillet).
    /// </summary>
    public static IwEdgeuse? GetFilletEdgeuse(IwEdge pEdge, double dMinBlendAngle)
    {
        if (pEdge == null || !pEdge.IsManifold())
        {
            return null;
        }
        IwEdgeuse pEdgeuse = pEdge.PrimaryEdgeuse;
        if (pEdgeuse.Shell.Region == pEdgeuse.Shell.Brep.InfiniteRegion)
        {
            pEdgeuse = pEdgeuse.Mate;
        }
        if (pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
        {
            pEdgeuse = pEdgeuse.Radial;
        }
        double t = pEdge.Interval.Evaluate(0.5);
        pEdgeuse.EvaluateBinormal(t, false, out _, out _, out _, out IwVector3d vNormal0);
        pEdgeuse.Radial.EvaluateBinormal(t, false, out _, out _, out _, out IwVector3d vNormal1);
        if (vNormal0.AngleBetweenInRadians(vNormal1) < dMinBlendAngle)
        {
            return null;
        }
        return pEdgeuse;
    }

    /// <summary>
    /// At a blending corner, a fillet that is shorter along its rails than it is wide (its
    /// rail end vertices, all computed) is turned into a blend patch (IW_FG_BLENDS, its rails
    /// rail-to-rail interpolations on their faces), which the corner's neighbours then blend
    /// across. rbWasTested tells whether the geom was converted.
    /// </summary>
    public void TestAndConvertFilletGeom(IwFilletGeom pFilletGeom, out bool rbWasTested)
    {
        rbWasTested = false;
        if (pFilletGeom.FilletGeomType != IwFilletGeomType.IW_FG_DEFAULT)
        {
            return;
        }
        var ends = new IwFilletVertex[2, 2];
        for (int i = 0; i < 2; i++)
        {
            if (pFilletGeom.GetRail(i) == null)
            {
                return;
            }
            for (int j = 0; j < 2; j++)
            {
                ends[i, j] = pFilletGeom.GetRailVertex(i, j)!;
                if (!ends[i, j].IsProcessed())
                {
                    return;
                }
            }
        }
        double dLength = Math.Max(ends[0, 0].Point.DistanceBetween(ends[0, 1].Point), ends[1, 0].Point.DistanceBetween(ends[1, 1].Point));
        double dWidth = Math.Min(ends[0, 0].Point.DistanceBetween(ends[1, 0].Point), ends[0, 1].Point.DistanceBetween(ends[1, 1].Point));
        if (dLength >= dWidth)
        {
            return;
        }
        pFilletGeom.FilletGeomType = IwFilletGeomType.IW_FG_BLENDS;
        for (int i = 0; i < 2; i++)
        {
            pFilletGeom.GetRail(i)!.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
        }
        rbWasTested = true;
    }

    /// <summary>
    /// Fillets a loop (chain) of edges in one go with one value: a constant-radius or
    /// constant-distance solver (lSolverType as FilletShapeType) on each edge that can be
    /// filleted, all with the cross section of lCrossSectionType (as FilletCrossSectionType:
    /// circular, approximated arc, chamfer, or blend curves of G1/G2/G3 kind scaled by
    /// dBlendScale); then the corners (blended for IW_BT_BLEND, bevelled otherwise) and the
    /// fillets are made.
    /// </summary>
    public IwStatus EdgeLoopFilleting(List<IwEdge> rEdges, double dValue, int lSolverType, IwBoundaryTrimmingType eTrimType,
        int lCrossSectionType, double dTolerance, double dBlendScale)
    {
        IwFilletSurfaceGenerator pFSG;
        switch ((FilletCrossSectionType)lCrossSectionType)
        {
            case FilletCrossSectionType.Circular:
            case FilletCrossSectionType.CircularArc:
                pFSG = new IwCircularCrossSectionFSG(false, 100.0 * dTolerance, false, false);
                break;
            case FilletCrossSectionType.ApproxArc:
                pFSG = new IwCircularCrossSectionFSG(true, 100.0 * dTolerance, false, false);
                break;
            case FilletCrossSectionType.Chamfer:
                pFSG = new IwLinearCrossSectionFSG();
                break;
            case FilletCrossSectionType.G1Continuity:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 1);
                break;
            case FilletCrossSectionType.G2Continuity:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 2);
                break;
            default:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 3);
                break;
        }
        double dMinBlendAngle = IwMath.DegreesToRadians(1.0);
        foreach (IwEdge pEdge in rEdges)
        {
            IwEdgeuse? pEdgeuse = GetFilletEdgeuse(pEdge, dMinBlendAngle);
            if (pEdgeuse == null)
            {
                continue;
            }
            IwFilletSolver pSolver = (FilletShapeType)lSolverType == FilletShapeType.ConstantDistance
                ? new IwConstantDistanceFS(dTolerance, IwMath.DegreesToRadians(30.0), dMinBlendAngle, dValue, pEdgeuse)
                : new IwConstantRadiusFS(dTolerance, IwMath.DegreesToRadians(30.0), dMinBlendAngle, dValue, pEdgeuse);
            pSolver.SetFilletSurfaceGenerator(pFSG);
            LoadFilletSolver(pSolver);
        }
        CreateFilletCorners(eTrimType != IwBoundaryTrimmingType.IW_BT_BLEND, null);
        return DoFilleting(null);
    }
}
}
