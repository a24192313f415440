using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;


namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// Record of a rounding failure: the stage, a code, the solids concerned and parallel lists of
    /// problem edges, vertices and their problems.
    /// </summary>
    public class IwFilletErrorInfo
    {
        public IwFilletStageType m_eStage;
        public int m_lErrorCode;
        public IwBrep m_pBrep;
        public IwBrep m_pFilletBrep;
        public List<int> m_vProblemEdges;
        public List<int> m_vEdgeProblems;
        public List<int> m_vProblemVertices;
        public List<int> m_vVertexProblems;

        /// <summary>
        /// Lists stay null until filled; a code of 0 and stage None mean nothing recorded.
        /// </summary>
        public IwFilletErrorInfo()
        {
            m_lErrorCode = 0;
            m_pBrep = null;
            m_pFilletBrep = null;
            m_eStage = IwFilletStageType.None;
        }
    }
}
