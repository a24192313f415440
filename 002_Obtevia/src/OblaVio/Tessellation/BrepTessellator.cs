/*
 * Tessellates a B-rep into per-face triangle meshes. The constructor copies the B-rep, configures
 * a single-threaded triangulator with the chord-height, angle and distance tolerances, and runs
 * its setup phase; if that throws, the triangulator is cleared and enumeration yields nothing.
 * TrianglesPerMaterial returns a lazy sequence that, on each enumeration, creates polygons for
 * each selected face and captures them through the shared callback as a TriangleMeshOutput with
 * the face's colour index. It deletes the face's polygons before moving on. SetFaceIndex limits
 * the sequence to one face.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using Obtevia.Utils;
using static Obtevia.Utils.Std;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OblaVio.Tessellation
{
    public partial class BrepTessellator
    {
        IwBrep _brep;
        int? _faceIndex;
        MeshOutputCallback _callBack;
        double _chordHeightTol;


        IwTriangulator _tess;

        public BrepTessellator(IwBrep brep, double chordHeightTol, double? angleTolDegrees, double? maximum3DDistanceBetweenPoints, bool showSeamEdges)
        {
            _brep = new(brep);
            // Back faces are enabled in every triangle's flag when the B-rep has fewer than two
            // regions.
            _callBack = new MeshOutputCallback(brep.GetRegions().Count < 2);
            _callBack.SetOutputType(IwPolygonOutputType.TriangleMesh);
            _callBack.SetGraphicsFlags(false, false, false);
            _chordHeightTol = chordHeightTol;
            var tessDriver = new IwCurveTessDriver(
                0,
                _chordHeightTol,
                angleTolDegrees ?? 0,
                maximum3DDistanceBetweenPoints ?? 0,
                0.00001,
                false);

            _tess = new IwTriangulator(
                tessDriver,
                new TessellationTolerances(
                    chordHeightTol,
                    (angleTolDegrees != null) ? IwMath.DegreesToRadians(angleTolDegrees.GetValueOrDefault()) : 0,
                    maximum3DDistanceBetweenPoints ?? 0,
                    0,
                    0.001,
                    0
                ),
                showSeamEdges
            );
            // Tessellation runs on one thread, and the parallel options for setup follow that
            // count.
            _tess.NumberThreads = 1;
            var opt = new ParallelOptions() { MaxDegreeOfParallelism = _tess.NumberThreads };

            try
            {
                _tess.Phase1SetupBrepMT(_brep, opt, out bool _);
            }
            catch
            {
                // On a setup failure the triangulator is cleared, which later makes every
                // enumeration empty.
                IwAssert.Fails("Failed tessellation.");
                _tess = null;
            }
        }

        public void SetFaceIndex(int faceIndex)
        {
            _faceIndex = faceIndex;
        }

        public IEnumerable<(TriangleMeshOutput, int?, int)> TrianglesPerMaterial(bool bPerFace)
        {
            return new TriangleEnumerable(this, bPerFace);
        }

        /// <summary>
        /// Receives the triangulator's mesh for one face and keeps it in Output until the next face
        /// overwrites it.
        /// </summary>
        private class MeshOutputCallback : IwPolygonOutputCallback
        {

            (TriangleMeshOutput, int)? _output;
            public (TriangleMeshOutput, int)? Output => _output;
            bool _addBackFaces;
            public MeshOutputCallback(bool addBackFaces)
            {
                _output = null;
                _addBackFaces = addBackFaces;
            }

            public override void OutputMesh(IList<int> rPolygonVertexCounts,
             IList<int> rPolygonVertexIndices, IList<int> rPolygonNormalIndices, IList<int> rPolygonTextureIndices,
              IList<IwVector3d> rPolygon3DPoints, IList<IwVector3d> rSurfaceNormals, IList<IwVector3d> rTexturePoints,
              IwFace pFace, IList<bool> rEdgeVisibility, IList<IwEdgeuse> rEdgeuses = null, IList<IwFace> optPolyFaces = null)
            {
                _output = (
                    new TriangleMeshOutput(
                        new BitArray(rPolygonVertexIndices.Count / 3, _addBackFaces),
                        rPolygonVertexIndices.ToList(),
                        rPolygonNormalIndices.ToList(),
                        new BitArray(rEdgeVisibility.ToArray()),
                        rPolygon3DPoints.ToList(),
                        rSurfaceNormals.ToList()
                    ),
                    ((Face)pFace).GetColorIndexWithParent()
                );
            }
        }

        private class TriangleEnumerable : IEnumerable<(TriangleMeshOutput, int?, int)>
        {
            BrepTessellator _parent;
            readonly bool _bPerFace;


            public TriangleEnumerable(BrepTessellator parent, bool bPerFace)
            {
                _parent = parent;
                _bPerFace = bPerFace;
            }

            /// <summary>
            /// Runs phases two and three for each selected face in turn against the parent's single
            /// triangulator and callback. A non-zero phase-two result skips the face after its
            /// polygons are deleted. The second tuple item is the face index only when per-face
            /// output is requested; the third is the colour index from the face or its parent.
            /// </summary>
            public IEnumerator<(TriangleMeshOutput, int?, int)> GetEnumerator()
            {
                if (_parent._tess == null)
                    yield break;

                var faces = _parent._brep.GetFaces();

                // With a face index set, only that face is processed; otherwise every face is
                // processed in order.
                var facesToProcess = _parent._faceIndex != null ? Enumerate(_parent._faceIndex.Value) : Enumerable.Range(0, faces.Count);

                foreach (var faceIndex in facesToProcess)
                {
                    var face = faces[faceIndex];
                    if ((int)_parent._tess.Phase2CreateFacePolygons(face) != 0)
                    {
                        _parent._tess.Phase3DeleteFacePolygons(face);
                        continue;
                    }

                    if (_parent._tess.OutputFacePolygons(face, _parent._callBack))
                    {
                        if (_parent._callBack.Output != null)
                            yield return (_parent._callBack.Output.Value.Item1, _bPerFace ? faceIndex : (int?)null, _parent._callBack.Output.Value.Item2);
                    }

                    _parent._tess.Phase3DeleteFacePolygons(face);
                }

            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }

    }

    /// <summary>
    /// Line segments stored as index pairs into Points.
    /// </summary>
    public struct EdgeMeshOutput
    {
        public readonly List<int> VertexIndices;
        public readonly List<IwVector3d> Points;
        public EdgeMeshOutput(List<int> vertexIndices, List<IwVector3d> points)
        {
            VertexIndices = vertexIndices;
            Points = points;
        }

        public void Draw()
        {
            // Integer division ignores a trailing unpaired index.
            for (int edgeId = 0, edgeCount = VertexIndices.Count / 2; edgeId < edgeCount; ++edgeId)
            {
                Gfx.DrawLine(Points[VertexIndices[2 * edgeId]], Points[VertexIndices[2 * edgeId + 1]]);
            }
        }
    }
}
