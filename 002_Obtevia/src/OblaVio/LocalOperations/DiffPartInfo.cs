/*
 * Keeps per-face data for a local operation: the original face, its surface, the original edges
 * and vertices, and a list of point extensions. Identity, type, orientation, location, move,
 * bounds and causing ids are held in one LocalOpFaceInfo. Changing orientation or causing ids
 * rebuilds that value from the current one. New extensions are merged into existing ones within a
 * tolerance.
 */
using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Surface;
using OblaVio.SurfaceExtensions;
using System.Linq;
using OblaVio.SurfaceAnalysis;

namespace OblaVio.LocalOperations
{
    public partial class DiffPartInfo
    {
        private LocalOpFaceInfo _faceInfo;
        private readonly List<PointExtension> _extensions;

        /// <summary>
        /// Packs the separate attributes into a LocalOpFaceInfo, passing false as its sixth
        /// argument, and delegates to the main constructor.
        /// </summary>
        public DiffPartInfo(
            int faceId,
            IwFace originalFace,
            IwSurface surface,
            FaceType type,
            FaceOrientation orientation,
            FaceLocation location,
            MoveType move,
            List<FaceBoundById> boundedBy,
            List<int> causingIds)
            :
            this(new LocalOpFaceInfo(faceId, type, orientation, location, move, false, boundedBy, causingIds),
            originalFace,
            surface)
        { }

        /// <summary>All the original edges that constitute this face</summary>
        public HashSet<IwEdge> OriginalEdges { get; set; } = new HashSet<IwEdge>();

        /// <summary>
        /// All original vertices that constitute this face
        /// </summary>
        public HashSet<IwVertex> OriginalVertices { get; set; } = new HashSet<IwVertex>();

        public DiffPartInfo(
            LocalOpFaceInfo faceInfo,
            IwFace originalFace,
            IwSurface surface
        )
        {
            OriginalFace = originalFace;
            Surface = surface;
            _extensions = new List<PointExtension>();
            _faceInfo = faceInfo;
        }

        public int FaceId => _faceInfo.FaceId;

        public IwFace OriginalFace { get; }

        public IwSurface Surface { get; }

        public FaceOrientation Orientation
        {
            get => _faceInfo.Orientation;
            // Rebuilds _faceInfo from the current value, supplying only the new orientation and
            // null in every other slot.
            set => this._faceInfo = new LocalOpFaceInfo(in _faceInfo, null, null, value, null, null, null, null, null);
        }

        public FaceLocation Location => _faceInfo.Location;

        public FaceType Type => _faceInfo.FaceType;

        public MoveType Move => _faceInfo.Move;

        public List<int> CausingIds => _faceInfo.CausingIds;

        /// <summary>
        /// Returns the live list, so callers share the extensions that AddAndCombineExtension
        /// edits.
        /// </summary>
        public List<PointExtension> Extensions => _extensions;

        public List<FaceBoundById> BoundedBy => _faceInfo.BoundedBy;

        public LocalOpFaceInfo LocalOpFaceInfo => new LocalOpFaceInfo(in _faceInfo, null, null, null, null, null, null, null, null);

        public void AddAndCombineExtension(PointExtension extension, double tol)
        {
            bool combined = false;
            int count = _extensions.Count;
            // Only the first extension whose Combine yields a value is replaced. For [A, B], if
            // only B.Combine(E, tol) succeeds, giving C, the list becomes [A, C].
            for (int i = 0; i < count; i++)
            {
                var resultingExtension = _extensions[i].Combine(extension, tol);
                if (resultingExtension is not null)
                {
                    _extensions[i] = resultingExtension.Value;
                    combined = true;
                    break;
                }
            }

            // No existing extension absorbed it, so it is kept as a separate entry.
            if (!combined)
            {
                _extensions.Add(extension);
            }
        }

        public void AddBound(int faceId, SurfaceSide surfaceSide)
        {
            // Appends to the stored BoundedBy list in place without rebuilding _faceInfo, and does
            // not check for duplicates.
            _faceInfo.BoundedBy.Add(new FaceBoundById(faceId, surfaceSide));
        }

        public void AddCausingIds(IEnumerable<int> causingIds)
        {
            // Union drops repeats, so [1, 2] plus [2, 3] gives [1, 2, 3].
            this._faceInfo = new LocalOpFaceInfo(in _faceInfo, null, null, null, null, null, null, null, _faceInfo.CausingIds.Union(causingIds).ToList());
        }
    }

    /// <summary>
    /// The fields are readonly, but the lists they reference can still be changed.
    /// </summary>
    public struct ExtensionsWithFaces
    {
        public readonly List<PointExtension> Extensions;
        public readonly List<IwFace> Faces;

        public ExtensionsWithFaces(List<PointExtension> extensions, List<IwFace> faces)
        {
            Extensions = extensions;
            Faces = faces;
        }
    }
}
