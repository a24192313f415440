/*
 * Defines the strategy interface for dealing with a fillet that runs into itself, plus two
 * concrete strategies. CreateBlends takes the original, blend and new fillet geometry together
 * with the new surface and its curves. SmoothOutIntersection takes lists of 3D and UV curves.
 * AlgorithmType reports which kind a handler is. Both concrete handlers keep only a step-back
 * distance factor, which comes in through their constructors.
 */
using System.Buffers;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwBSplineCurve = Curve.IwBSplineCurve;
    using IwCurve = Curve.IwCurve;
    using IwBSplineSurface = Surface.IwBSplineSurface;

    /// <summary>
    /// ＜summary＞
    /// An abstract handler class
    /// ＜/summary＞
    /// </summary>
    public abstract class IwSelfIntersectionHandler
    {
        public IwSelfIntersectionHandler() { }

        /// <summary>
        /// The first three arguments are the original, blend and new fillet geometry. The remaining
        /// arguments are the new fillet surface, its centre line, its two rail curves and its two
        /// UV curves.
        /// </summary>
        public abstract void CreateBlends(IwFilletGeom pOrigFilletGeom, IwFilletGeom pBlendFilletGeom, IwFilletGeom pNewFilletGeom, IwBSplineSurface pNewFilletSurface, IwCurve pCenterLine, IwCurve pRailCurve1, IwCurve pRailCurve2, IwCurve pUVCurve1, IwCurve pUVCurve2);
        /// <summary>
        /// The 3D curves and the UV curves on the two surfaces are passed as separate lists.
        /// </summary>
        public abstract void SmoothOutIntersection(IwFilletGeom pFilletGeom, List<IwBSplineCurve> r3DCurves, List<IwBSplineCurve> rUVCurves1, List<IwBSplineCurve> rUVCurves2);

        /// <summary>
        /// Identifies the strategy as either smoothing or blending.
        /// </summary>
        public abstract IwSeltIntersectionHandlingType AlgorithmType
        {
            get;
        }
    };

    public partial class IwMakeCurveBlendSIH : IwSelfIntersectionHandler
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private double m_dStepBackDistFactor;

        public IwMakeCurveBlendSIH(double dStepBackDistFactor) : base()
        {
            m_dStepBackDistFactor = dStepBackDistFactor;
        }

        public override void CreateBlends(IwFilletGeom pOrigFilletGeom, IwFilletGeom pBlendFilletGeom, IwFilletGeom pNewFilletGeom, IwBSplineSurface pNewFilletSurface, IwCurve pCenterLine, IwCurve pRailCurve1, IwCurve pRailCurve2, IwCurve pUVCurve1, IwCurve pUVCurve2)
        {
        }

        public override IwSeltIntersectionHandlingType AlgorithmType
        {
            // The curve-blend handler identifies itself as the smoothing strategy.
            get { return IwSeltIntersectionHandlingType.Smoothing; }
        }
    }

    public partial class IwMakeSurfaceBlendSIH : IwSelfIntersectionHandler
    {
        private double m_dStepBackDistFactor;

        public IwMakeSurfaceBlendSIH(double dStepBackDistFactor) : base()
        {
            m_dStepBackDistFactor = dStepBackDistFactor;
        }

        public override void SmoothOutIntersection(IwFilletGeom pFilletGeom, List<IwBSplineCurve> r3DCurves, List<IwBSplineCurve> rUVCurves1, List<IwBSplineCurve> rUVCurves2)
        {

        }

        public override IwSeltIntersectionHandlingType AlgorithmType
        {
            // The surface-blend handler identifies itself as the blending strategy.
            get { return IwSeltIntersectionHandlingType.Blending; }
        }
    }
}
