using System.Collections;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Tessellation
{
    public partial class TriangleMeshOutput
    {
        /// <summary>
        /// An empty mesh, to be filled: one normal per point, no triangle two-sided.
        /// </summary>
        public TriangleMeshOutput()
            : this(null, new List<int>(), null, new BitArray(0), new List<IwVector3d>(), new List<IwVector3d>())
        {
        }
    }

    /// <summary>
    /// Joins bit arrays the way meshes are merged.
    /// </summary>
    internal static class BitArrayExtensions
    {
        /// <summary>
        /// A new bit array with the bits of the first followed by those of the second.
        /// </summary>
        public static BitArray Concat(this BitArray first, BitArray second)
        {
            var result = new BitArray(first.Count + second.Count);
            for (int i = 0; i < first.Count; i++)
                result[i] = first[i];
            for (int i = 0; i < second.Count; i++)
                result[first.Count + i] = second[i];
            return result;
        }
    }
}
