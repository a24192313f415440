/*
 * Decides ancestry by numeric id alone: a child counts as a kind of a parent when its id falls
 * within the parent's range.
 */
using System.Runtime.CompilerServices;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>Note: right-edge endpoint (exclusive)</summary>
        public static bool IsAKindOf(this IfcClassId childClassId, IfcClassId parentClassId)
        {
            var (left, right) = ClassIdBounds.GetRange(parentClassId);
            var cid = (ushort)childClassId;
            return left <= cid && cid < right;
        }
    }
}
