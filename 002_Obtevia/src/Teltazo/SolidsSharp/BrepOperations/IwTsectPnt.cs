/*
 * Holds one point of an intersection as a list node: a curve parameter, point-vector data on the
 * 3D curve, UV curves and surfaces, plus angle, deviation, point type and spare user doubles. The
 * default constructor zeroes the arrays; the copy constructor fills them and the point type from a
 * source.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <include file='examples.xml' path='IwBrep/IwTsectPnt/IwTsectPnt/class/*' />
    public class IwTsectPnt : IwTListNode
    {
        // One of the points on the intersecton curve. They have different parameter values, but
        // typically equal within the goggels of a geometric tolerance. Indices are for the two
        // PVs (point-vector pairs) describing the intersection in the problem space.
        public double m_dCurveParameter;
        public IwVector3d[] m_v3DCurvePV = new IwVector3d[2];
        public IwVector2d[,] m_vUVCurvePV = new IwVector2d[2, 2];
        /// <summary>
        /// Two separate 3x3 grids, allocated here so both constructors can write elements directly
        /// without allocating.
        /// </summary>
        public IwVector3d[][,] m_vSurfacePV = new IwVector3d[][,]{new IwVector3d[3,3], new IwVector3d[3,3]};

        public double m_dTangentPlaneAngleRad;
        public double m_dDeviation;
        public IwIntersectionPointType m_ePointType;
        /// <summary>
        /// Sets the length of m_adUserDoubles and the bound of both constructors' loops over it.
        /// </summary>
        public static int IW_MAX_USER_DOUBLES = 4;
        public double[] m_adUserDoubles = new double[IW_MAX_USER_DOUBLES];

        public IwTsectPnt()
        {
            for (var i = 0; i < IW_MAX_USER_DOUBLES; i++)
                m_adUserDoubles[i] = 0.0;
            for (var i = 0; i < 2; i++)
            {
                m_v3DCurvePV[i].x = m_v3DCurvePV[i].y = m_v3DCurvePV[i].z = 0.0;
                for (var j = 0; j < 2; j++)
                {
                    m_vUVCurvePV[i, j].x = m_vUVCurvePV[i, j].y = 0.0;
                }

                for (var j = 0; j < 3; j++)
                {
                    for (var k = 0; k < 3; k++)
                    {
                        m_vSurfacePV[i][j, k].x = 0.0;
                        m_vSurfacePV[i][j, k].y = 0.0;
                        m_vSurfacePV[i][j, k].z = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// The arrays are this node's own, created by the field initializers, so entries are copied
        /// in element by element and the source's arrays are not shared.
        /// </summary>
        public IwTsectPnt(IwTsectPnt source)
        {
            for (var i = 0; i < IW_MAX_USER_DOUBLES; i++)
                m_adUserDoubles[i] = source.m_adUserDoubles[i];
            for (var i = 0; i < 2; i++)
            {
                m_v3DCurvePV[i] = source.m_v3DCurvePV[i];
                for (var j = 0; j < 2; j++)
                {
                    m_vUVCurvePV[i, j] = source.m_vUVCurvePV[i, j];
                }

                for (var j = 0; j < 3; j++)
                {
                    for (var k = 0; k < 3; k++)
                    {
                        m_vSurfacePV[i][j, k] = source.m_vSurfacePV[i][j, k];
                    }
                }
            }
            m_ePointType = source.m_ePointType;
        }
    }
}
