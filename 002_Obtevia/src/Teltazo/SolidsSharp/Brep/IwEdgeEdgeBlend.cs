using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// The parameters of a blend surface between two edges (IwBrep.CreateEdgeEdgeBlend,
    /// BlendClosestEdges): the kind of cross section, how strongly each side follows the tangent
    /// plane of its face, whether the two rails are matched by arc length, and the tolerances of
    /// the surface fit. A new instance is a NullBlend, which creates nothing.
    /// </summary>
    public class IwEdgeEdgeBlend
    {
        /// <summary>
        /// The cross section of the blend between the two edges. The values are those stored in
        /// m_lBlendType.
        /// </summary>
        public enum BlendType
        {
            /// <summary>No blend is made.</summary>
            NullBlend = 0,
            /// <summary>Straight lines from edge to edge (a ruled surface); the faces' tangent
            /// planes are not followed.</summary>
            Ruled = 1,
            /// <summary>Cubic cross sections leaving each face along its tangent plane, the
            /// tangent lengths being the strengths times the distance between the edges.</summary>
            Tangent = 2,
            /// <summary>Cross sections close to circular arcs tangent to both faces: a circular
            /// arc wherever the two tangent directions and the chord allow one.</summary>
            ConstantRadius = 3,
        }

        /// <summary>
        /// One of the BlendType values (kept as an int, as callers assign plain numbers).
        /// </summary>
        public int m_lBlendType;

        /// <summary>
        /// Tangent strength on the first edge for BlendType.Tangent: the cross tangent is this
        /// times the distance between the edge points; 0 or less leaves the first face along the
        /// straight line to the second edge.
        /// </summary>
        public double m_dStrengthEdge1;

        /// <summary>
        /// Tangent strength on the second edge, as m_dStrengthEdge1.
        /// </summary>
        public double m_dStrengthEdge2;

        /// <summary>
        /// When true the two edges are matched by their normalized curve parameters; otherwise
        /// points at equal fractions of arc length are connected.
        /// </summary>
        public bool m_bSkipSyncronizations;

        /// <summary>
        /// How the blend surface is sampled along the edges: at the edges' knots (Knots), at a
        /// fixed number of sections (NumberCurves), or adaptively until the fit is within the
        /// tolerances, starting from the knots (KnotsAddaptive) or from uniform sections.
        /// </summary>
        public IwSurfaceInterpolationType m_eSurfaceInterpolation;

        /// <summary>
        /// Distance tolerance of the surface fit; 0 or less uses the brep's tolerance.
        /// </summary>
        public double m_dApproximationTol;

        /// <summary>
        /// Angle tolerance in degrees between the fitted and the exact cross tangents.
        /// </summary>
        public double m_dAngleTol;

        /// <summary>
        /// A NullBlend with unit strengths, arc-length matching, adaptive sampling, the brep
        /// tolerance and one degree of angle tolerance.
        /// </summary>
        public IwEdgeEdgeBlend()
        {
            m_lBlendType = (int)BlendType.NullBlend;
            m_dStrengthEdge1 = 1.0;
            m_dStrengthEdge2 = 1.0;
            m_bSkipSyncronizations = false;
            m_eSurfaceInterpolation = IwSurfaceInterpolationType.Addaptive;
            m_dApproximationTol = 0.0;
            m_dAngleTol = 1.0;
        }

        /// <summary>
        /// A copy of another blend's parameters.
        /// </summary>
        public IwEdgeEdgeBlend(IwEdgeEdgeBlend other)
        {
            m_lBlendType = other.m_lBlendType;
            m_dStrengthEdge1 = other.m_dStrengthEdge1;
            m_dStrengthEdge2 = other.m_dStrengthEdge2;
            m_bSkipSyncronizations = other.m_bSkipSyncronizations;
            m_eSurfaceInterpolation = other.m_eSurfaceInterpolation;
            m_dApproximationTol = other.m_dApproximationTol;
            m_dAngleTol = other.m_dAngleTol;
        }

        /// <summary>
        /// m_lBlendType as the enum.
        /// </summary>
        public BlendType Type => (BlendType)m_lBlendType;
    }
}
