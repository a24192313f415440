/*
 * Describes a sweep rail: a blend section over a 3D curve, extended with rail rotation, morph and
 * usage settings and two profile intervals. The constructor sets neutral morph defaults and marks
 * the section as owning its geometry. The properties are write-only setters, and the interval
 * getters return what SetProfileIntervals stored.
 */
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwSweepRail : IwBlendSection
    {
        public int m_lRailRotationType;
        public IwVector3d m_vRailRotationAxis;
        public int m_lMorphType;
        public int m_lNumMorphControlPoints;
        public bool m_bMorphFallOff;
        public double m_dMorphStrength;
        public int m_lRailUsage;
        public IwExtent1d m_vMinIvl;
        public IwExtent1d m_vMaxIvl;
        public List<double> m_vProfileIntersections = new List<double>();

        public IwSweepRail(IwBSplineCurve p3DCurve, int lRailRotationType, IwVector3d crRailRotAxis) : 
            base(p3DCurve, null, IwSrfParamType.VDirection, false)
        {
            // The defaults are morph type 0, no control points, usage 0, no fall-off and strength
            // 1.0.
            m_lMorphType = 0;
            m_lNumMorphControlPoints = 0;
            m_lRailUsage = 0;
            m_bMorphFallOff = false;
            m_dMorphStrength = 1.0;
            m_lRailRotationType = lRailRotationType;
            m_vRailRotationAxis = crRailRotAxis;
            m_bOwnsGeometry = true;
        }

        public void SetProfileIntervals(IwExtent1d crMin, IwExtent1d crMax)
        {
            m_vMinIvl = crMin;
            m_vMaxIvl = crMax;
        }

        public void SetRailRotationType(int lRailRotation)
        {
            m_lRailRotationType = lRailRotation;
        }

        /// <summary>
        /// Write-only properties: each one just stores its value in the matching public field.
        /// </summary>
        public int MorphType
        {
            set
            {
                m_lMorphType = value;
            }
        }

        public int NumMorphControlPoints
        {
            set
            {
                m_lNumMorphControlPoints = value;
            }
        }

        public bool MorphFallOff
        {
            set
            {
                m_bMorphFallOff = value;
            }
        }

        public double MorphStrength
        {
            set
            {
                m_dMorphStrength = value;
            }
        }

        public int RailUsage
        {
            set
            {
                m_lRailUsage = value;
            }
        }
        /// <summary>
        /// Forward returns the max interval and backward the min interval; both stay at their
        /// default values until SetProfileIntervals runs.
        /// </summary>
        public IwExtent1d GetForwardInterval()
        {
            return m_vMaxIvl;
        }

        public IwExtent1d GetBackwardInterval()
        {
            return m_vMinIvl;
        }

    }
}
