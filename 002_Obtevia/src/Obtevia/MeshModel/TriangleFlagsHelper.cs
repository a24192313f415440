/*
 * Packs five triangle switches into one TriangleFlags value, giving each edge and the occlusion
 * switch its own bit.
 */
using System;
using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Flags associated to a triangle
    /// </summary>
    public static class TriangleFlagsHelper
    {
        /// <summary>
        /// Bits are 1, 2, 4 and 8 in argument order, so edge12 plus triOccluded sets 1 and 8;
        /// multiple ORs in the enum's own Multiple or None value.
        /// </summary>
        public static TriangleFlags Create(bool edge12, bool edge23, bool edge31, bool triOccluded, bool multiple) => (TriangleFlags)((edge12 ? 1 : 0) | (edge23 ? 2 : 0) | (edge31 ? 4 : 0) | (triOccluded ? 8 : 0) | (byte)(multiple ? TriangleFlags.Multiple : TriangleFlags.None));
    }
}
