using System;

namespace Obtevia.MeshModel {
    /// <summary>
    /// Fits in one byte; 16 is the highest bit used, leaving 32, 64 and 128 unassigned.
    /// </summary>
    [Flags]
    public enum TriangleFlags : byte {
        None = 0,
        Edge12 = 1,
        Edge23 = 2,
        Edge31 = 4,
        Occluded = 8,
        Multiple = 16,
        /// <summary>
        /// AllEdges is 7, the three edge bits; it excludes Occluded and Multiple.
        /// </summary>
        AllEdges = Edge12 | Edge23 | Edge31
    }

    /// <summary>
    /// Describes the coordinate type used in the mesh data structure.
    /// </summary>
    public enum CoordinateType : byte {
        /// <summary>
        /// Coordinate data is represented by uint8.
        /// </summary>
        Byte = 0,

        /// <summary>
        /// Coordinate data is represented by uint16.
        /// </summary>
        UShort = 1,

        /// <summary>
        /// Coordinate data is represented by uint32.
        /// </summary>
        Uint = 2,

        /// <summary>
        /// Coordinate data is represented by float.
        /// </summary>
        Float = 3
    }
}
