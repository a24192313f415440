using System;
using System.Diagnostics.CodeAnalysis;
using Teltazo.SolidsSharp.Core;


namespace Teltazo.SolidsSharp.Polygon
{
    /// <summary>
    /// Arbitrary buffer "array" class that is on an IwPolyVert for
    /// storing associative vertex data, like normals, vectors, tangents,
    /// colors, etc.  It is intended to be flexibly used, but no interpretation of
    /// its data buffers are implied so that developers can store
    /// arbitrary inline data without modifying an IwPolyVert.
    /// </summary>
    /// <remarks>
    /// This CANNOT have multiple values per vert.
    /// Remember that IwPolyVerts are shared at shell edges and borders.
    /// </remarks>
    /// <seealso cref="IwPolyVert"/>
    [Serializable]
    public class IwPolyVertAuxData : IwPolyVertNormal
    {
        #region Public members
        public IwVector3d m_vUVA;
        public IwVector3d m_vColor;
        public IwPolyVertAuxData()
        {
        }


        public IwPolyVertAuxData(IwPolyVertAuxData crPVAuxData)
        {
            // The copy starts with no users; only the stored values are taken from the source, so
            // sharing counts never carry over to the new instance.
            m_lNumUsers = 0;
            m_lLongValue = crPVAuxData.m_lLongValue;
            m_vNormal = crPVAuxData.m_vNormal;
            m_vUVA = crPVAuxData.m_vUVA;
            m_vColor = crPVAuxData.m_vColor;
        }
        #endregion
    }
}
