/*
 * Records a clash between two faces, its type and an optional solver solution, and reads each
 * side's result from that solution. Index 0 means face A's side and any other index means face
 * B's. Every accessor returns null when no solution was stored.
 */
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;

namespace OblaVio.ClashDetection
{
    public readonly struct FaceClashResult
    {
        public readonly Face FaceA;
        public readonly Face FaceB;
        public readonly FaceClashType ClashType;
        public readonly IwSolution? Solution;

        public FaceClashResult(Face faceA, Face faceB, FaceClashType clashType, IwSolution? solution = null)
        {
            this.FaceA = faceA;
            this.FaceB = faceB;
            this.ClashType = clashType;
            this.Solution = solution;
        }

        /// <summary>
        /// Returns null both when there is no solution and when the entry is not an IwTopology.
        /// </summary>
        public IwTopology Get(int idx) => Solution?.m_apObjects[idx] as IwTopology;

        public IwVector3d? GetClosestPoint(int idx)
        {
            if (Solution == null) return null;

            return Solution?.EvaluatePoint(idx, true);
        }

        public IwVector2d? GetClosestUV(int idx)
        {
            if (Solution == null) return null;
            var solution = Solution.Value;
            var entry = solution.m_apObjects[idx];
            switch (entry)
            {
                case IwVertex vertex:
                    {
                        // The vertex's 3D point is projected onto the matching face's surface,
                        // within that face's tolerance, to give its UV.
                        var face = idx == 0 ? this.FaceA.Get<IwFace>() : this.FaceB.Get<IwFace>();
                        return face.Surface.DropPoint(vertex.Point, face.Tolerance);
                    }
                case IwEdge edge:
                    {
                        // get index from solutions first edge parameter start
                        var iStart = solution.m_vStart[idx == 0 ? 0 : solution.m_lNumVariables - 1];
                        // The curve parameter is taken from the first solver variable for side 0
                        // and from the last one otherwise. The point there is then projected onto
                        // the face.
                        var vertex = edge.Curve.EvaluatePoint(iStart);
                        var face = idx == 0 ? this.FaceA.Get<IwFace>() : this.FaceB.Get<IwFace>();
                        return face.Surface.DropPoint(vertex, face.Tolerance);
                    }
                case IwFace _:
                case IwSurface _:
                    {
                        // Here the solution holds UV directly: the first two variables for side 0,
                        // the last two otherwise. With 4 variables, idx 1 reads indices 2 and 3.
                        var idxU = idx == 0 ? 0 : solution.m_lNumVariables - 2;
                        var idxV = idx == 0 ? 1 : solution.m_lNumVariables - 1;
                        var u = solution.m_vStart[idxU];
                        var v = solution.m_vStart[idxV];
                        return new IwVector2d(u, v);
                    }
                default:
                    return null;
            }
        }
    }
}
