/*
 * Default, overridable hooks for tessellation: points map to 3D unchanged, normals and edge ages
 * are zero, every edge counts as short enough, tweaks keep the given points and FindPointNear
 * returns its input at grid indices (0, 0). Lengths go through Get3DPoint, and EdgeChopping relies
 * on IwTessCallback's IsEdgeShortEnough, so overriding those two methods changes how other methods
 * behave. IwTessGridPoint pairs a point with its grid indices, an on-grid flag and a vertex.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public class IwTessGridPoint
    {
        public bool m_bPointOnGrid;
        public int m_lU;
        public int m_lV;
        public IwVector3d m_vPnt;
        public IwPolyVertex m_pVertex;
    };

    public partial class IwTessCallback
    {
        public IwTessCallback()
        {

        }
        public virtual IwVector3d Get3DPoint(IwVector3d crInPoint)
        {
            return crInPoint;
        }
        public virtual double Get3DLength(IwVector3d crStart, IwVector3d crEnd)
        {
            // Both ends are mapped first, so a subclass that overrides only Get3DPoint also
            // changes the length measured here.
            IwVector3d start = Get3DPoint(crStart);
            IwVector3d end = Get3DPoint(crEnd);
            return start.DistanceBetween(end);
        }

        public virtual IwVector3d GetNormal(IwPolyFace pPFace)
        {
            return new IwVector3d(0, 0, 0);
        }

        public virtual int GetAge(IwPolyEdge pEdge)
        {
            return 0;
        }

        public virtual int GetInitialAge(IwPolyEdge pEdge)
        {
            return 0;
        }

        public virtual bool IsEdgeShortEnough(IwVector3d crStartPt, IwVector3d crEndPt, double dRatio)
        {
            return true;
        }

        public virtual void Tweak(
                IwVector3d crStartPt,
                IwVector3d crEndPt,
                IwVector3d crOtherStartPt,
                IwVector3d crOtherEndPt,
                ref IwTessGridPoint rNewEndPoint
            )
        {
            // The end point is kept as given but flagged as off the grid, since no snapping took
            // place.
            rNewEndPoint.m_vPnt = crEndPt;
            rNewEndPoint.m_bPointOnGrid = false;
        }

        public virtual void TweakQuad(
                IwVector3d crStartPt,
                IwTessGridPoint crStartTop,
                IwVector3d crEndPt,
                IwTessGridPoint crEndTop,
                double dAngleStartDeg,
                double dAngleEndDeg,
                out IwVector3d rNewStartTop,
                out IwVector3d rNewEndTop
            )
        {
            rNewStartTop = crStartTop.m_vPnt;
            rNewEndTop = crEndTop.m_vPnt;
        }

        public virtual IwVector3d EdgeChopping(
                double dQuadSize,
                double dOrigSize,
                double dLengthFactor,
                IwVector3d crStart,
                IwVector3d crEdgeVector,
                out double rdFinalSize
            )
        {
            IwVector3d end = new IwVector3d();
            rdFinalSize = dOrigSize;

            // The trial size halves until IsEdgeShortEnough accepts the segment or the size drops
            // below a hundredth of dQuadSize; with the default IsEdgeShortEnough the first pass
            // stops at dOrigSize. Example: dOrigSize 8 and dQuadSize 10 with nothing accepted try
            // 8, 4, 2, 1, 0.5, 0.25, 0.125, then stop at 0.0625, which rdFinalSize reports.
            while (true)
            {
                end = PointAt3DDistInUV(in crStart, in crEdgeVector, rdFinalSize);

                if (IsEdgeShortEnough(crStart, end, dLengthFactor) || (rdFinalSize < dQuadSize / 100)) break;

                rdFinalSize = rdFinalSize / 2;
            }

            return end;
        }

        public virtual IwVector3d FindPointNear(
                IwVector3d crTest,
                out int rlUIndex,
                out int rlVIndex
                )
        {
            rlUIndex = 0;
            rlVIndex = 0;

            return crTest;
        }

        public virtual void Draw() { }
    };
}
