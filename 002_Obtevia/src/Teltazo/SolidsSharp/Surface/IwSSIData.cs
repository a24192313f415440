/*
 * Bundles five result lists: 3D curves, two sets of UV curves, curve types and deviations. Each
 * list is created empty, so callers can append without null checks.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// </summary>
    public class IwSSIData
    {
        /// <summary>
        /// 
        /// </summary>
        public List<IwCurve> m_v3DCurves;

        /// <summary>
        /// 
        /// </summary>
        public List<IwCurve> m_vUVCurves1;

        /// <summary>
        /// 
        /// </summary>
        public List<IwCurve> m_vUVCurves2;

        /// <summary>
        /// 
        /// </summary>
        public List<IwTsectCurveType> m_vCurveTypes;

        /// <summary>
        /// 
        /// </summary>
        public List<double> m_vDeviations;

        /// <summary>
        /// 
        /// </summary>
        public IwSSIData()
        {
            // Nothing here ties the list lengths together; any correspondence between entries is
            // left to the code that fills them.
            m_v3DCurves = new List<IwCurve>();
            m_vUVCurves1 = new List<IwCurve>();
            m_vUVCurves2 = new List<IwCurve>();
            m_vCurveTypes = new List<IwTsectCurveType>();
            m_vDeviations = new List<double>();
        }
    }
}
