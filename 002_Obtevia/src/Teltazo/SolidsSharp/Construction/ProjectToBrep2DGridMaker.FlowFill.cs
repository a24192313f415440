using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class ProjectToBrep2DGridMaker
    {
        /// <summary>
        /// Averages the surface normals of the given faces at the point (dropped onto each face's
        /// surface) and unitizes the sum; a face whose surface the point can't be dropped onto is skipped.
        /// </summary>
        public static IwStatus my_get_avg_normal_from_faces(IwVector3d point, List<IwFace> faces, out IwVector3d rNormal)
        {
            rNormal = new IwVector3d();
            for (int i = 0; i < faces.Count; i++)
            {
                IwSurface pSurface = faces[i].Surface;
                if (pSurface == null || !pSurface.DropPoint(point, out IwVector2d uv))
                    continue;
                pSurface.EvaluateNormal(uv, true, true, out IwVector3d _, out IwVector3d normal);
                rNormal += normal;
            }
            if (rNormal.IsZeroVector())
                return IwStatus.Error;
            rNormal.Unitize();
            return IwStatus.Success;
        }

        /// <summary>
        /// Fills the grid outward from the given point and normal at index (lUIdx, lVIdx): each found grid
        /// point looks for its unexplored neighbours (U right/left one X segment along the right vector,
        /// V up/down one Y segment along the up vector) by intersecting the brep with a circle of the
        /// segment length around the point, in the plane of the normal and the direction, and takes the
        /// hit lying farthest along the direction.
        /// </summary>
        private IwStatus FlowFillGrid(IwVector3d point, IwVector3d normal, int lUIdx, int lVIdx, IwVector3d[,] gridPoints, IwVector3d[,] gridNormals)
        {
            if (lUIdx < 0 || lUIdx >= m_lXPointNumber || lVIdx < 0 || lVIdx >= m_lYPointNumber)
                return IwStatus.Error;

            bool[,] usedMap = new bool[m_lXPointNumber, m_lYPointNumber];
            UpdateGrid(lUIdx, lVIdx, point, normal, usedMap, gridPoints, gridNormals);

            Queue<(int u, int v)> toExplore = new Queue<(int u, int v)>();
            toExplore.Enqueue((lUIdx, lVIdx));
            List<IwVector3d> isctPnts = new List<IwVector3d>();
            List<IwVector3d> isctNorms = new List<IwVector3d>();
            while (toExplore.Count > 0)
            {
                (int u, int v) = toExplore.Dequeue();
                GetCircleIntersectDirections(u, v, usedMap, out bool bRight, out bool bLeft, out bool bUp, out bool bDown);
                var directions = new (bool need, int du, int dv, IwVector3d dir, double leng)[]
                {
                    (bRight, 1, 0, m_VVec, m_XSegmentLeng),
                    (bLeft, -1, 0, -m_VVec, m_XSegmentLeng),
                    (bUp, 0, 1, m_UVec, m_YSegmentLeng),
                    (bDown, 0, -1, -m_UVec, m_YSegmentLeng),
                };
                IwVector3d curPoint = gridPoints[u, v];
                IwVector3d curNormal = gridNormals[u, v];
                foreach (var d in directions)
                {
                    if (!d.need || usedMap[u + d.du, v + d.dv])
                        continue;
                    // the direction within the tangent plane at the current point
                    IwVector3d tangent = d.dir - (d.dir * curNormal) * curNormal;
                    if (tangent.IsZeroVector() || curNormal.IsZeroVector())
                        tangent = d.dir;
                    tangent.Unitize();
                    IwVector3d circleNormalAxis = curNormal.IsZeroVector() ? tangent.CrossProduct(m_UVec.CrossProduct(m_VVec)) : curNormal;
                    if (circleNormalAxis.IsZeroVector())
                        continue;
                    circleNormalAxis.Unitize();
                    IwCircle circle = CreateCircleFromPoint(curPoint, tangent, circleNormalAxis, d.leng);
                    GetIntersectPointsNormalsFromCircle(m_projBrep, circle, isctPnts, isctNorms);

                    int iBest = -1;
                    double dBest = 0.0;
                    for (int i = 0; i < isctPnts.Count; i++)
                    {
                        double dAlong = (isctPnts[i] - curPoint) * tangent;
                        if (dAlong > dBest)
                        {
                            dBest = dAlong;
                            iBest = i;
                        }
                    }
                    if (iBest < 0)
                        continue;
                    UpdateGrid(u + d.du, v + d.dv, isctPnts[iBest], isctNorms[iBest], usedMap, gridPoints, gridNormals);
                    toExplore.Enqueue((u + d.du, v + d.dv));
                }
            }
            return IwStatus.Success;
        }
    }
}
