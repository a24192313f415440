using System.Text;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// </summary>
    public struct IwAuxDataRef
    {
        /// <summary>
        /// 
        /// </summary>
        public int m_lPatchIndex;

        /// <summary>
        /// 
        /// </summary>
        public IwSrfParamType m_eSplitDir;

        /// <summary>
        /// 
        /// </summary>
        public bool m_bIsMarked;

        /// <summary>
        /// 
        /// </summary>
        public IwNodeClassType m_eNodeClass;

        /// <summary>
        /// 
        /// </summary>
        public IwAObject m_pFace;

        /// <summary>
        /// Actual surface node
        /// Needed to store the actual surface because it would change
        /// by reference if the tree was refined.
        /// </summary>
        public IwSurface m_pSurface;

        /// <summary>
        /// 
        /// </summary>
        public bool m_bChordHeightSatisfied;

        /// <summary>
        /// 
        /// </summary>
        public bool m_bAngleTolSatisfied;

        /// <summary>
        /// 
        /// </summary>
        public IwExtent2d m_sUVDomain;

        /// <summary>
        /// 
        /// </summary>
        public int m_lVertexList;

        /// <summary>
        /// 
        /// </summary>
        public int m_lCurveList;

        /// <summary>
        /// 
        /// </summary>
        public int m_lUserInt;

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var builder = new StringBuilder();

            // Only the patch index and surface are printed; other fields are left out.
            builder.AppendFormat("PatchIndex = {0}  ", m_lPatchIndex);

            if (m_pSurface != null)
            {
                var srfStr = m_pSurface.ToString();
                builder.AppendLine(srfStr);
            }

            return builder.ToString();
        }
    }
}
