using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Solely for internal Iw use, not to be used by the customer. Supports call callbacks on a retangular
    /// grid traversal
    /// </summary>
    /// <typeparam name="TYPE"></typeparam>
    public class IwBoxedNode<TYPE>
    {
        /// <summary>
        /// This pairs an object with a bounding box.
        /// </summary>
        public IwExtent3d m_sBBox;
        public TYPE m_pObject;
    }
}
