/*
 * Holds the result of a fillet run: the stage reached, an integer error code, the input and fillet
 * breps, and integer lists about problem edges and vertices. All of these are public fields that
 * are read and written directly.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;


namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletErrorInfo
    {
        public IwFilletStageType m_eStage;
        public int m_lErrorCode;
        public IwBrep m_pBrep;
        public IwBrep m_pFilletBrep;
        /// <summary>
        /// All four lists start empty rather than null, so a reader can iterate them without a null
        /// check.
        /// </summary>
        public List<int> m_vProblemEdges = new List<int>();
        public List<int> m_vEdgeProblems = new List<int>();
        public List<int> m_vProblemVertices = new List<int>();
        public List<int> m_vVertexProblems = new List<int>();

        /// <summary>
        /// A code of 0, stage None and empty lists mean nothing recorded.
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
