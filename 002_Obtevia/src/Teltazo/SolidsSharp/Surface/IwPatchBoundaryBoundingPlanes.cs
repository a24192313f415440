/*
 * Reports, for each of the four boundary edges of a UV rectangle on a surface, whether that edge
 * lies in a plane, and if so the plane's base point, normal and tolerance. Results live in four
 * Data slots reached through a ref indexer. my_surfparam_to_index maps a direction plus a min or
 * max choice to a slot, and GetBoundingPlane forwards to GetNthBoundingPlane. Planes are computed
 * on the first query, and CreateBoundaryCurveForIndex builds the iso-curve for a slot with the
 * same index layout.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// </summary>
    public partial class IwPatchBoundaryBoundingPlanes
    {
        private IwSurface m_pSurface;
        private IwExtent2d m_sUVDomain;
        /// <summary>
        /// This stays false until the planes are computed, and GetNthBoundingPlane checks it before
        /// reading the slots.
        /// </summary>
        private bool m_bPlanesComputed;

        struct Data
        {
            public IwVector3d BasePoint;
            public IwVector3d NormalVector;
            public double PlaneTolerance;
            public bool IsBoundaryCurvePlanar;
            public bool IsBoundaryCurveDegenerate;
        };
        
        private Data _data0;
        private Data _data1;
        private Data _data2;
        private Data _data3;

        /// <summary>
        /// Returns a reference to the field itself, so reads and writes reach the stored slot
        /// rather than a copy of the struct. Any index outside 0 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private ref Data this[int i]
        {
            get
            {
                switch(i)
                {
                    case 0: return ref _data0;
                    case 1: return ref _data1;
                    case 2: return ref _data2;
                    case 3: return ref _data3;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public IwPatchBoundaryBoundingPlanes()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pSurfaceArg"></param>
        /// <param name="rsUVDomainArg"></param>
        public IwPatchBoundaryBoundingPlanes(IwSurface pSurfaceArg, IwExtent2d rsUVDomainArg)
        {
            // Nothing is computed here; the first plane query does that.
            m_bPlanesComputed = false;
            m_pSurface = pSurfaceArg;
            m_sUVDomain = rsUVDomainArg;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="eSurfParamArg"></param>
        /// <param name="nMinMaxArg"></param>
        /// <param name="rePlaneExistsArg"></param>
        /// <param name="rsBoundaryDegenerateArg"></param>
        /// <param name="rsPlaneBasePointArg"></param>
        /// <param name="rsPlaneNormalArg"></param>
        /// <param name="rdToleranceArg"></param>
        public void GetBoundingPlane(
            IwSrfParamType eSurfParamArg,
            int nMinMaxArg,
            out bool rePlaneExistsArg,
            out bool rsBoundaryDegenerateArg,
            out IwVector3d rsPlaneBasePointArg,
            out IwVector3d rsPlaneNormalArg,
            out double rdToleranceArg)
        {
            int idx = my_surfparam_to_index(eSurfParamArg, nMinMaxArg);
            GetNthBoundingPlane(idx, out rePlaneExistsArg, out rsBoundaryDegenerateArg,
                out rsPlaneBasePointArg, out rsPlaneNormalArg, out rdToleranceArg);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="nIndexArg"></param>
        /// <param name="rePlaneExistsArg"></param>
        /// <param name="rsBoundaryDegenerateArg"></param>
        /// <param name="rsPlaneBasePointArg"></param>
        /// <param name="rsPlaneNormalArg"></param>
        /// <param name="rdToleranceArg"></param>
        public void GetNthBoundingPlane(
            int nIndexArg,
            out bool rePlaneExistsArg,
            out bool rsBoundaryDegenerateArg,
            out IwVector3d rsPlaneBasePointArg,
            out IwVector3d rsPlaneNormalArg,
            out double rdToleranceArg)
        {
            // Every output is set to a neutral value first, so each early return below leaves
            // defined results.
            rsBoundaryDegenerateArg = false;
            rsPlaneBasePointArg = IwVector3d.Zero;
            rsPlaneNormalArg = IwVector3d.Zero;
            rdToleranceArg = 0.0;

            if (!m_bPlanesComputed)
            {
                // When ComputeBoundingPlanes returns true, no plane is reported and the slots are
                // not read.
                if (ComputeBoundingPlanes())
                {
                    rePlaneExistsArg = false;
                    return;
                }
            }


            // A non-planar edge reports no plane but still passes on its degenerate flag. The base
            // point, normal and tolerance stay zero.
            if (!this[nIndexArg].IsBoundaryCurvePlanar)
            {
                rePlaneExistsArg = false;
                rsBoundaryDegenerateArg = this[nIndexArg].IsBoundaryCurveDegenerate;
                return;
            }

            rsPlaneBasePointArg = this[nIndexArg].BasePoint;
            rsPlaneNormalArg = this[nIndexArg].NormalVector;
            rdToleranceArg = this[nIndexArg].PlaneTolerance;
            rePlaneExistsArg = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="pCurveArg"></param>
        public void CreateBoundaryCurveForIndex(int nIndex, out IwCurve pCurveArg)
        {
            // Slots 0 and 3 lie on the domain minimum and slots 1 and 2 on the maximum. Slots 0
            // and 2 take V-direction curves at the y value, and slots 1 and 3 take U-direction
            // curves at the x value, matching my_surfparam_to_index.
            IwVector2d uvp = m_sUVDomain.Max;
            if (nIndex == 0 || nIndex == 3)
                uvp = m_sUVDomain.Min;

            IwSrfParamType eSurfParam = IwSrfParamType.UDirection;

            double dIsoParameter = uvp.x;
            if (nIndex == 0 || nIndex == 2)
            {
                dIsoParameter = uvp.y;
                eSurfParam = IwSrfParamType.VDirection;
            }

            m_pSurface.CreateIsoParametricCurve(eSurfParam,
                dIsoParameter,
                1.7976931348623158e+307,
                out IwCurve pIwCurve);

            IwAssert.NotNull(pIwCurve);
            pCurveArg = pIwCurve;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="eSurfParamArg"></param>
        /// <param name="nMinMaxArg"></param>
        /// <returns></returns>
        public static int my_surfparam_to_index(IwSrfParamType eSurfParamArg, int nMinMaxArg)
        {
            // Any nMinMaxArg other than zero picks the maximum side, and any direction other than
            // VDirection counts as U. Examples: UDirection with 0 gives slot 3, and VDirection
            // with 1 gives slot 2.
            if (eSurfParamArg == IwSrfParamType.VDirection)
            {
                if (nMinMaxArg == 0)
                    return 0;
                else
                    return 2;
            }
            else
            {
                if (nMinMaxArg == 0)
                    return 3;
                else
                    return 1;
            }
        }
    }
}
