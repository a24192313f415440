/*
 * Pairs a face's optional surface tessellation grid with its optional UV triangulation.
 */
using OblaVio.Tessellation;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal class FaceAuxiliaryData
    {
        public ISurfaceTessellationGrid? Grid;
        public Triangulation2d? UVTriangles;
    }
}
