using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;

namespace OblaVio.Tessellation
{
    /// <summary>
    /// The <c>Tessellator</c> constructs a triangular mesh approximating a <c>Brep</c>'s single or multiple trimmed surfaces.
    /// </summary>
    public class Tessellator
    {
        private bool _bPerFace;
        private BrepTessellator? _brepTess;
        private PolyBrepTessellator? _polyBrepTess;

        private Obtevia.TessellationReplay? _replay;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="brepVar">
        /// The Brep to be represented as a triangular mesh.
        /// </param>
        /// <param name="chordHeightTol">
        /// The desired chord-height tolerance, i.e. the maximum allowed distance between points on a curve (or surface)
        /// and the corresponding line segments approximating the curve (or surface).
        /// </param>
        public Tessellator(Brep brepVar, double chordHeightTol, double? angleTolDegrees = null,
            double? maximum3DDistanceBetweenPoints = null, bool bPerFace = false, Face? faceVar = null,
            bool showSeamEdges = false)
        {
            _replay = Obtevia.ReplayFactory.MakeReplay(Obtevia.TessellationReplay.Name, Obtevia.QLogLevel.Debug,
                    Obtevia.QLogArea.SolidsAll) as
                Obtevia.TessellationReplay;
            _replay?.SetTolerance(chordHeightTol);
            _replay?.SetBrep(brepVar);

            _bPerFace = bPerFace;
            IwAObject brep = brepVar.Get();
            // Exactly one tessellator is created according to the underlying model kind; for any
            // other kind both stay null and later calls throw on the null-forgiving access.
            if (brep is IwBrep)
            {
                _brepTess = new BrepTessellator(brepVar.Get<IwBrep>(), chordHeightTol, angleTolDegrees,
                    maximum3DDistanceBetweenPoints, showSeamEdges);
                _polyBrepTess = null;
            }
            else if (brep is IwPolyBrep)
            {
                _polyBrepTess = new PolyBrepTessellator(brepVar.Get<IwPolyBrep>());
                _brepTess = null;
            }

            if (faceVar.HasValue)
            {
                // The face must belong to this Brep; its position in the face list selects the
                // face to tessellate.
                int faceIndex = brepVar.GetFaces().IndexOf(faceVar.Value);
                if (faceIndex < 0)
                {
                    throw new ArgumentException("Face is not found in Brep");
                }

                _brepTess?.SetFaceIndex(faceIndex);
                _polyBrepTess?.SetFaceIndex(faceIndex);
            }
        }

        public IEnumerable<(TriangleMeshOutput meshOut, int? polygonIndex, int
            materialIndex)> TrianglesPerMaterial()
        {
            try
            {
                var meshes = _brepTess != null ? _brepTess.TrianglesPerMaterial(_bPerFace) : _polyBrepTess!.TrianglesPerMaterial(_bPerFace);
                // The meshes can be enumerated once only (a second pass over a brep gives none), so
                // with a replay active they are listed and the replay records that same list.
                if (_replay != null)
                {
                    meshes = meshes.ToList();
                    _replay.SetResult(meshes);
                }
                return meshes;
            }
            finally
            {
                // The replay is disposed after the first call, so only one result is recorded per
                // instance.
                _replay?.Dispose();
            }
        }

        public EdgeMeshOutput Edges()
        {
            if (_brepTess != null)
            {
                return _brepTess.Edges();
            }

            return _polyBrepTess!.Edges();
        }
    }
}
