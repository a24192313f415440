/*
 * Gives the Brep, Face, Vertex and Edge wrapper types one set of operations that works whether the
 * wrapped object is an exact IwBrep family object or a polygonal IwPolyBrep family object. Each
 * method pattern-matches on the runtime type returned by Get() and forwards to the matching
 * library call. Unknown types mostly give an empty, zero or default result; a few throw. The
 * sampling part turns a face into point/normal pairs. SampleFace tries a grid in the face's UV
 * space clipped by a boundary polygon built from edge samples, tops up any shortfall along the
 * grid runs, and falls back to plain surface sampling when the grid yields too few points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace OblaVio.BrepVariants
{
    public static partial class VariantExtensions
    {
        #region General Brep Functions
        public static Brep Clone(this Brep brep)
        {
            // An empty input gives a new empty Brep rather than a copy of the same wrapper.
            if (brep.IsEmpty()) return Brep.Empty();

            if (brep.Is<IwBrep>())
                return new Brep(new IwBrep(brep.Get<IwBrep>()));

            // Any non-empty Brep that is not an IwBrep is read as an IwPolyBrep here, so this
            // assumes only these two kinds are ever wrapped.
            return new Brep(new IwPolyBrep(brep.Get<IwPolyBrep>(), true));
        }

        /// <summary>
        /// Both mapping dictionaries are passed through unchanged, so a caller can relate original
        /// objects to their copies in either direction. The library result is converted back to
        /// Brep by the return statement. Any other underlying type returns default.
        /// </summary>
        public static Brep DeepCopy(this Brep brep, bool copyAttributes = true,
            Dictionary<IwObject, IwObject> optForwardMapping = null,
            Dictionary<IwObject, IwObject> optBackMapping = null)
        {
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.DeepCopy(copyAttributes, optForwardMapping, optBackMapping);
                case IwPolyBrep polyBrep:
                    return polyBrep.DeepCopy(copyAttributes, optForwardMapping, optBackMapping);
                default:
                    return default;
            }
        }

        public static void SetTolerance(this Brep brep, double tol)
        {
            // Both kinds receive true as the second argument. Unknown types are left untouched
            // without error.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    iwBrep.SetTolerance(tol, true);
                    break;
                case IwPolyBrep polyBrep:
                    polyBrep.SetTolerance(tol, true);
                    break;
            }
        }

        public static double GetTolerance(this Brep brep)
        {
            // Returns 0.0 when the underlying type is neither kind, so a zero result may mean "no
            // geometry" rather than "zero tolerance".
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.Tolerance;
                case IwPolyBrep polyBrep:
                    return polyBrep.Tolerance;
                default:
                    return 0.0;
            }
        }

        public static IwExtent3d? CalculateBoundingBox(this Brep brep)
        {
            // The exact brep uses the library's default options, while the polygonal brep is asked
            // for a box with true passed as its only flag. Unknown types give null.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.CalculateBoundingBox();
                case IwPolyBrep polyBrep:
                    return polyBrep.CalculateBoundingBox(true);
                default:
                    return default;
            }
        }

        public static IwExtent3d? CalculateBoundingBox(this Brep brep, bool tightBBox, bool skipFaces, bool withTolerance)
        {
            // The polygonal variant takes only withTolerance, so tightBBox and skipFaces have no
            // effect on an IwPolyBrep.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.CalculateBoundingBox(tightBBox, skipFaces, withTolerance);
                case IwPolyBrep polyBrep:
                    return polyBrep.CalculateBoundingBox(withTolerance);
                default:
                    return default;
            }
        }

        public static IwPseudoBox? CalculatePseudoBox(this Brep brep, bool tightBBox, bool skipFaces, bool withTolerance)
        {
            // As with the bounding box, tightBBox and skipFaces are ignored for the polygonal
            // variant.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.CalculatePseudoBox(tightBBox, skipFaces, withTolerance);
                case IwPolyBrep polyBrep:
                    return polyBrep.CalculatePseudoBox(withTolerance);
                default:
                    return default;
            }
        }

        public static IwPseudoBox? CalculatePseudoBox(this Brep brep, bool tightBBox, bool skipFaces, bool withTolerance,
            in IwBasis basis)
        {
            // The basis is passed by readonly reference to both variants and sets the frame the
            // pseudo box is aligned to. For polygonal breps only withTolerance is forwarded.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.CalculatePseudoBox(tightBBox, skipFaces, withTolerance, in basis);
                case IwPolyBrep polyBrep:
                    return polyBrep.CalculatePseudoBox(withTolerance, in basis);
                default:
                    return default;
            }
        }

        public static IwBrepCache GetCache(this Brep brep, bool createIfNotExist = true)
        {
            // Returns null for unknown types, so callers must check the result even when
            // createIfNotExist is true.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.GetCache(createIfNotExist);
                case IwPolyBrep polyBrep:
                    return polyBrep.GetCache(createIfNotExist);
                default:
                    return null;
            }
        }

        public static int FacesCount(this Brep brep)
        {
            // Zero for unknown types, which matches EnumerateFaces yielding nothing for them.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.FacesCount();
                case IwPolyBrep polyBrep:
                    return polyBrep.FacesCount();
                default:
                    return 0;
            }
        }

        public static IEnumerable<Face> EnumerateFaces(this Brep brep)
        {
            // The cast to Face runs lazily as the sequence is enumerated. Enumeration order is
            // what EnumerateFacesWithIndices and GetFace use as face indices.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateFaces().Select(face => (Face) face);
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateFaces().Select(face => (Face)face);
                default:
                    return new List<Face>();
            }
        }
        /// <summary>
        /// Indices are zero-based positions in EnumerateFaces order. Because this is an iterator,
        /// nothing is read from the brep until the caller starts enumerating.
        /// </summary>
        public static IEnumerable<(Face face, int index)> EnumerateFacesWithIndices(this Brep brep)
        {
            var counter = 0;
            foreach (var face in brep.EnumerateFaces())
                yield return (face, counter++);
        }

        public static List<Face> GetFaces(this Brep brep)
        {
            // Every element is wrapped in a new Face. For polygonal breps the list comes from
            // GetPolyFaces instead of EnumerateFaces.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateFaces().Select(f => new Face(f)).ToList();
                case IwPolyBrep polyBrep:
                    return polyBrep.GetPolyFaces().Select(f => new Face(f)).ToList();
                default:
                    return new List<Face>();
            }
        }
        /// <summary>
        /// Each requested index is looked up directly in the library's face collection. The output
        /// follows the order of faceIndices, and a repeated index gives the same face twice.
        /// </summary>
        public static List<Face> GetFaces(this Brep brep, IList<int> faceIndices)
        {
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    var faces = iwBrep.GetFaces();
                    return faceIndices.Select(i => new Face(faces[i])).ToList();
                case IwPolyBrep polyBrep:
                    var polyFaces = polyBrep.GetPolyFaces();
                    return faceIndices.Select(i => new Face(polyFaces[i])).ToList();
                default:
                    return new List<Face>();
            }
        }

        public static Face GetFace(this Brep brep, int faceIndex)
        {
            // Walks the enumeration up to the index on every call, so calling this in a loop over
            // all faces costs quadratic time. An index past the end throws from ElementAt.
            return brep.EnumerateFaces().ElementAt(faceIndex);
        }

        public static IEnumerable<Face> EnumerateFaces(this Vertex startVertex)
        {
            // Faces around a vertex come from the exact or polygonal vertex enumerator. Any other
            // vertex type yields an empty list.
            switch (startVertex.Get())
            {
                case IwVertex iwBrep:
                    return iwBrep.EnumerateFaces().Select(face => (Face) face);
                case IwPolyVertex polyBrep:
                    return polyBrep.EnumeratePolyFaces().Select(face => (Face) face);
                default:
                    return new List<Face>();
            }
        }

        public static IEnumerable<Edge> EnumerateEdges(this Vertex startVertex)
        {
            // Same dispatch as the face version, but over the edges incident to the vertex.
            switch (startVertex.Get())
            {
                case IwVertex iwBrep:
                    return iwBrep.EnumerateEdges().Select(edge => (Edge) edge);
                case IwPolyVertex polyBrep:
                    return polyBrep.EnumeratePolyEdges().Select(edge => (Edge)edge);
                default:
                    return new List<Edge>();
            }
        }

        public static IEnumerable<Edge> EnumerateEdges(this Brep brep)
        {
            // Polygonal breps enumerate unique edges, so an edge shared by two faces appears once;
            // this keeps the sequence consistent with EdgesCount.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateEdges().Select(edge => (Edge) edge);
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateUniqueEdges().Select(edge => (Edge)edge);
                default:
                    return new List<Edge>();
            }
        }
        /// <summary>
        /// Indices are positions in EnumerateEdges order and are produced lazily.
        /// </summary>
        public static IEnumerable<(Edge edge, int index)> EnumerateEdgesWithIndices(this Brep brep)
        {
            var counter = 0;
            foreach (var edge in brep.EnumerateEdges())
                yield return (edge, counter++);
        }

        public static List<Edge> GetEdges(this Brep brep)
        {
            // Materialises EnumerateEdges once so callers can index it repeatedly.
            return brep.EnumerateEdges().ToList();
        }

        public static List<Edge> GetEdges(this Brep brep, IList<int> edgeIndices)
        {
            // The full edge list is built once, then each index picks from it. An out-of-range
            // index throws ArgumentOutOfRangeException from the List indexer.
            var allEdges = brep.GetEdges();

            return edgeIndices.Select(i => allEdges[i]).ToList();
        }

        public static List<Edge> GetEdges(this Face face)
        {
            // Edges are taken from the face's own loops and each is wrapped in a new Edge. Unknown
            // face types give an empty list.
            switch (face.Get())
            {
                case IwFace iwBrep:
                    return iwBrep.EnumerateEdges().Select(e => new Edge(e)).ToList();
                case IwPolyFace polyBrep:
                    return polyBrep.EnumerateEdges().Select(e => new Edge(e)).ToList();
                default:
                    return new List<Edge>();
            }
        }

        public static int EdgesCount(this Brep brep)
        {
            // Polygonal breps count unique edges, matching what EnumerateEdges yields for them.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EdgesCount();
                case IwPolyBrep polyBrep:
                    return polyBrep.UniqueEdgesCount();
                default:
                    return 0;
            }
        }

        public static Edge GetEdge(this Brep brep, int edgeIndex)
        {
            // Linear in edgeIndex for each call, because the enumeration is walked from the start.
            return brep.EnumerateEdges().ElementAt(edgeIndex);
        }

        public static List<Vertex> GetVertices(this Brep brep)
        {
            // Unlike EnumerateVertices, an unknown brep type yields an empty list here instead of
            // throwing.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateVertices().Select(v => new Vertex(v)).ToList();
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateVertices().Select(v => new Vertex(v)).ToList();
                default:
                    return new List<Vertex>();
            }
        }

        public static List<Vertex> GetVertices(this Brep brep, IList<int> vertexIndices)
        {
            // Builds the whole vertex list once. An index outside it throws
            // ArgumentOutOfRangeException.
            var allVertices = brep.GetVertices();

            return vertexIndices.Select(i => allVertices[i]).ToList();
        }
        /// <summary>
        /// Indices follow EnumerateVertices order. An unsupported brep type throws
        /// NotImplementedException only once enumeration begins, because this method is an
        /// iterator.
        /// </summary>
        public static IEnumerable<(Vertex vertex, int index)> EnumerateVerticesWithIndices(this Brep brep)
        {
            var counter = 0;
            foreach (var vertex in brep.EnumerateVertices())
                yield return (vertex, counter++);
        }
        public static IEnumerable<Vertex> EnumerateVertices(this Brep brep)
        {
            // Throws at call time for unknown types, because this method returns a sequence
            // directly rather than yielding.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateVertices().Select(vertex => (Vertex)vertex);
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateVertices().Select(vertex => (Vertex)vertex);
                default:
                    throw new NotImplementedException();
            }
        }

        public static int VerticesCount(this Brep brep)
        {
            // Zero for unknown types, even though EnumerateVertices throws for them.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.VerticesCount();
                case IwPolyBrep polyBrep:
                    return polyBrep.VerticesCount();
                default:
                    return 0;
            }
        }

        public static Vertex GetVertex(this Brep brep, int vertexIndex)
        {
            return brep.EnumerateVertices().ElementAt(vertexIndex);
        }

        public static List<IwVector3d> GetVertexPositions(this Brep brep)
        {
            // Both variants project each vertex to its Point. Unknown types trip the assertion and
            // then fall back to an empty list.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.EnumerateVertices().Select(v => v.Point).ToList();
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateVertices().Select(v => v.Point).ToList();
                default:
                    IwAssert.IsTrue(false);
                    return new List<IwVector3d>();
            }
        }

        public static void Transform(this Brep brep, TransformSRT transformation)
        {
            // Mutates the underlying geometry in place, so every holder of the same Brep sees the
            // change. Unknown types are not transformed.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    iwBrep.Transform(transformation);
                    brep = iwBrep;
                    break;
                case IwPolyBrep polyBrep:
                    polyBrep.Transform(transformation);
                    brep = polyBrep;
                    break;
            }
        }

        public static Brep GetTransformedClone(this Brep brep, TransformSRT transformation)
        {
            // Transforming a clone leaves the original geometry unchanged.
            var result = brep.Clone();
            result.Transform(transformation);

            return result;
        }

        public static IwBrep GetRegularBrep(this Brep brep, bool forceClone = false)
        {
            // A polygonal brep is translated into a new IwBrep. An existing IwBrep is returned as
            // the same instance unless forceClone is set, so without forceClone any change to the
            // result also changes the source. Any other type raises IwException.
            return brep.Get() switch
            {
                IwPolyBrep iwPolyBrep => iwPolyBrep.TranslateToBrep(),
                IwBrep iwBrep => forceClone ? new IwBrep(iwBrep) : iwBrep,
                _ => throw new IwException("incorrect type")
            };
        }

        #endregion

        #region General Face Functions
        public static IwExtent3d? CalculateBoundingBox(this Face face)
        {
            // Both face kinds receive true as their single flag. Unknown types return null.
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.CalculateBoundingBox(true);
                case IwPolyFace polyFace:
                    return polyFace.CalculateBoundingBox(true);
                default:
                    return default;
            }
        }

        public static IwPseudoBox? CalculatePseudoBox(this Face face, bool tightBBox, bool computeEdgesAndVertices, bool withTolerance)
        {
            // The polygonal face uses only withTolerance; tightBBox and computeEdgesAndVertices
            // matter only for exact faces.
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.CalculatePseudoBox(tightBBox, computeEdgesAndVertices, withTolerance);
                case IwPolyFace polyFace:
                    return polyFace.CalculatePseudoBox(withTolerance);
                default:
                    return default;
            }
        }

        public static IwPseudoBox? CalculatePseudoBox(this Face face, bool tightBBox, bool computeEdgesAndVertices, bool withTolerance,
            in IwBasis basis)
        {
            // The basis sets the frame of the pseudo box; the polygonal face again ignores the
            // first two flags.
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.CalculatePseudoBox(tightBBox, computeEdgesAndVertices, withTolerance, in basis);
                case IwPolyFace polyFace:
                    return polyFace.CalculatePseudoBox(withTolerance, in basis);
                default:
                    return default;
            }
        }

        public static double GetTolerance(this Face face)
        {
            // 0.0 for unknown face types.
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.Tolerance;
                case IwPolyFace polyFace:
                    return polyFace.Tolerance;
                default:
                    return 0.0;
            }
        }
        #endregion

        #region General Vertex Functions

        public static double GetTolerance(this Vertex v)
        {
            // 0.0 for unknown vertex types.
            switch (v.Get())
            {
                case IwVertex iwVertex:
                    return iwVertex.Tolerance;
                case IwPolyVertex polyVertex:
                    return polyVertex.Tolerance;
                default:
                    return 0.0;
            }
        }

        #endregion

        #region Face Area

        /// <summary>
        /// Polygonal faces report their area directly. Exact faces are handled only when planar,
        /// otherwise the result is null. The outer loop is sampled into a pooled list and its
        /// polygon area is taken. Each inner loop reuses that list and its area is subtracted, so
        /// an outer area of 10 with one hole of 2 gives 8. The absolute value keeps the result
        /// non-negative whatever sign the outer loop's area has.
        /// </summary>
        public static double? ApproximateArea(this Face face, int numberOfSamplePoints)
        {
            if (face.Get() is IwPolyFace polyFace)
                return polyFace.CalculateFaceArea();

            if (!face.IsPlanar())
                return null;

            // The list is checked out of a pool with capacity numberOfSamplePoints × 16 and is
            // returned when the using block ends, so it must not escape this block.
            using (ObjectPool.CheckoutList<IwVector3d>(numberOfSamplePoints * 16, out var loopSampling))
            {
                var faceUse = face.Get<IwFace>().UpwardFaceuse;
                BrepSampling.SampleLoopUse(faceUse.OuterLoopuse, numberOfSamplePoints, loopSampling);
                var doubleArea = CalculatePolygonArea(loopSampling);

                foreach (var innerLoopUse in faceUse.InnerLoopuses)
                {
                    BrepSampling.SampleLoopUse(innerLoopUse, numberOfSamplePoints, loopSampling);
                    doubleArea -= CalculatePolygonArea(loopSampling);
                }

                return Math.Abs(doubleArea);
            }
        }

        /// <summary>
        /// Holds the u and v step sizes and the count used for both the column and row loops of
        /// SampleFaceUniformly. An all-zero instance makes those loops run zero times.
        /// </summary>
        private struct FaceSamplingParams
        {
            private readonly double _uStep;
            private readonly double _vStep;
            private readonly int _numberOfFaceSamples;

            public FaceSamplingParams(double uStep, double vStep, int numberOfFaceSamples)
            {
                _uStep = uStep;
                _vStep = vStep;
                _numberOfFaceSamples = numberOfFaceSamples;
            }

            public double UStep => _uStep;
            public double VStep => _vStep;
            public double NumberOfSamples => _numberOfFaceSamples;
        }

        #endregion

        #region Face Parametrization and Sampling
        public static IwExtent2d GetFaceDomain(this Face face)
        {
            // Exact faces report their stored UVDomain. Polygonal faces use the natural domain of
            // a pooled surface, which goes back to the pool when the using statement ends. Other
            // types throw ArgumentException.
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.UVDomain;
                case IwPolyFace _:
                    using (face.GetPooledSurface(true, out var surface))
                        return surface.NaturalUVDomain;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// The grid result is accepted when it holds at least half of n² points, using integer
        /// division: for n = 5 the threshold is 25 / 2 = 12. Otherwise the face is resampled with
        /// SampleFaceInaccurate.
        /// </summary>
        public static List<(IwVector3d point, IwVector3d normal)> SampleFace(this Face face, int samplesPerDimension)
        {
            var uniformSampling = face.SampleFaceUniformly(samplesPerDimension);

            return uniformSampling.Count >= samplesPerDimension * samplesPerDimension / 2
                ? uniformSampling
                : face.SampleFaceInaccurate(samplesPerDimension);
        }

        public static IEnumerable<IList<Vertex>> GetShellVertices(this Brep brep)
        {
            // Yields one fresh list per shell, holding that shell's vertices wrapped as Vertex
            // objects. Because this is an iterator, the ArgumentException for unknown types
            // appears only when enumeration starts.
            switch (brep.Get())
            {
                case IwBrep polyBrep:
                {
                    foreach (var shell in polyBrep.EnumerateShells())
                    {
                        var vertices = new List<Vertex>(32);
                        foreach (var v in shell.EnumerateVertices())
                            vertices.Add(new Vertex(v));
                        yield return vertices;
                    }
                    yield break;
                }
                case IwPolyBrep polyBrep:
                {
                    foreach (var shell in polyBrep.EnumerateShells())
                    {
                        var vertices = new List<Vertex>(32);
                        foreach (var v in shell.EnumerateVertices())
                            vertices.Add(new Vertex(v));
                        yield return vertices;
                    }
                    yield break;
                }
                default:
                    throw new ArgumentException();
            }
        }
        #endregion

        #region Orientation
        public static void Reverse(this Brep brep)
        {
            // An exact brep with a region count other than one flips the void flag of every
            // region. With exactly one region it swaps the UV parameters of faces instead.
            // Polygonal breps use the library's ReverseOrientation. Unknown types throw.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    if (iwBrep.RegionsCount() != 1)
                    {
                        foreach (var region in iwBrep.EnumerateRegions())
                            region.IsVoidRegion = !region.IsVoidRegion;
                    }
                    else
                    {
                        foreach (var face in iwBrep.EnumerateFaces())
                        {
                            // Only a face recorded as the owner of its surface calls SwapUV; faces
                            // whose surface is owned elsewhere are skipped.
                            if (ReferenceEquals(face.Surface.SurfaceOwner, face))
                                face.SwapUV();
                        }
                    }

                    break;
                case IwPolyBrep polyBrep:
                    polyBrep.ReverseOrientation();
                    break;
                default:
                    throw new ArgumentException();
            }
        }
        #endregion

        #region Delete Topological Vertex
        public static void RemoveTopologicalVertex(this Brep brep, Vertex vertex)
        {
            // The vertex must be the same kind as the brep, otherwise ArgumentException is thrown.
            // For exact breps the vertex's first edge is passed to the library along with false,
            // and First throws InvalidOperationException if the vertex has no edges.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    var iwVertex = vertex.Get() as IwVertex;
                    if (iwVertex == null)
                        throw new ArgumentException();
                    iwBrep.DeleteTopologicalVertex(iwVertex, iwVertex.EnumerateEdges().First(), false);
                    break;
                case IwPolyBrep polyBrep:
                    var polyVertex = vertex.Get() as IwPolyVertex;
                    if (polyVertex == null)
                        throw new ArgumentException();
                    polyBrep.DeleteTopologicalVertex(polyVertex);
                    break;
                default:
                    throw new ArgumentException();
            }
        }
        #endregion

        #region Edges Tree
        public static IwTree<Edge> EdgesTree(this Brep brep)
        {
            // Edges are indexed by their bounding boxes. An edge whose box cannot be computed is
            // left out, so the tree can hold fewer entries than EdgesCount.
            var tree = new IwTree<Edge>();
            foreach (var edge in brep.EnumerateEdges())
            {
                var bBox = edge.CalculateBoundingBox();
                if (bBox.HasValue)
                    tree.AddToSpatialTree(bBox.Value, edge);
            }

            return tree;
        }
        #endregion

        public static bool IsManifoldSolid(this Brep brep)
        {
            // The polygonal check's out value is discarded. Unknown types throw
            // NotImplementedException.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    return iwBrep.IsManifoldSolid();
                case IwPolyBrep polyBrep:
                    return polyBrep.IsManifoldSolid(out _);
                default:
                    throw new NotImplementedException();
            }
        }

        public static void RecalculateTolerances(this Brep brep)
        {
            // Delegates tolerance recomputation to the library for either kind. Unknown types
            // throw ArgumentException.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    iwBrep.RecalculateTolerances();
                    return;
                case IwPolyBrep polyBrep:
                    polyBrep.RecalculateTolerances();
                    return;
                default:
                    throw new ArgumentException();
            }
        }

        #region CopyNotification
        public static void CopyNotification(this Brep brep, Brep copy)
        {
            // Forwards from this brep's underlying object to the copy's underlying object, so both
            // wrappers must hold an object.
            brep.Get().CopyNotification(copy.Get());
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Builds the UV boundary polygon, seeds it with outer-loop samples, then marches a grid
        /// column by column over the loops' UV extent. Each grid point inside the polygon is
        /// evaluated to a point and normal. Consecutive inside points in a column are recorded as
        /// UV segments, which AddLeftSamplesNonRegularly later densifies if the grid fell short of
        /// n² samples.
        /// </summary>
        private static List<(IwVector3d point, IwVector3d normal)> SampleFaceUniformly(this Face face, int samplesPerDimension)
        {
            var surface = face.GetSurface();
            var tolerance = face.GetTolerance();

            var result = new List<(IwVector3d point, IwVector3d normal)>();

            // boundary polygon
            var containsEdgesForNormalCheck = face.OuterLoop.EnumerateCoEdges().Select(ce => ce.Edge).Distinct().Count() !=
                                              face.OuterLoop.EnumerateCoEdges().Count();
            // The flag computed just above is true when the outer loop uses some edge more than
            // once, for example four coedges over three distinct edges. In that case the outer
            // boundary is replaced by the surface's full UV rectangle and the outer loop is not
            // pre-sampled.
            var boundaryPolygon = CreateBoundaryPolygonInParamSpace(face, containsEdgesForNormalCheck, out var uvExtentsBuilder);
            // The set holds both the 3D points added by SampleOuterLoop and the UV parameters of
            // grid samples, all compared within the boundary polygon's tolerance.
            var addedPoints = new HashSet<IwVector3d>(new Vector3dComparer(boundaryPolygon.Tolerance));

            // take the point samples from the outer loop as they are typically the most accurate
            if (!containsEdgesForNormalCheck)
                SampleOuterLoop(face.OuterLoop, samplesPerDimension, addedPoints, result);

            // The extent covers every successfully dropped boundary sample of all loops, including
            // the outer loop even when the rectangle replaced it.
            var uvExtents = uvExtentsBuilder.ToExtent().Value;
            var samplingParams = face.CalculateOptimalFaceSamplingParams(uvExtents, boundaryPolygon, containsEdgesForNormalCheck, samplesPerDimension);

            // Grid parameters are offsets from the lower-left corner of the UV extent.
            var startPoints = uvExtents.Min;
            var faceSamples = new List<(IwVector2d beginning, IwVector2d end)>();

            var numTotalPoints = samplesPerDimension * samplesPerDimension;

            // Normals are negated when the surface normal does not point outward, so every
            // returned normal points out of the face.
            var outw = face.SurfaceNormalIsOutward();
            for (var u = 0; u < samplingParams.NumberOfSamples; u++)
            {
                var start = startPoints + new IwVector2d(u * samplingParams.UStep, 0.0);
                var end = start;
                var startedSampling = false;

                for (var v = 0; v < samplingParams.NumberOfSamples; v++)
                {
                    // Column u and row v give the parameter corner + (u·UStep, v·VStep).
                    var sampleParam = startPoints + new IwVector2d(u * samplingParams.UStep, v * samplingParams.VStep);
                    if (addedPoints.Contains(sampleParam))
                        continue;

                    // When the surface cannot supply a UV tolerance at this parameter, 1e-10 is
                    // used.
                    var uvTolerance = surface.GetUVToleranceAtPoint(sampleParam, tolerance) ?? 1e-10;
                    // A point outside the polygon ends the current run of inside samples, storing
                    // it as a segment from its first inside point to this outside point.
                    if (!boundaryPolygon.IsPointOnPolyFace(sampleParam, true, uvTolerance))
                    {
                        if (startedSampling)
                        {
                            end = sampleParam;
                            faceSamples.Add((start, end));
                            startedSampling = false;
                        }
                        continue;
                    }

                    var point = surface.EvaluatePoint(sampleParam);
                    var normal = surface.EvaluateNormal(sampleParam);
                    if (!outw)
                        normal = -normal;

                    result.Add((point, normal));
                    addedPoints.Add(sampleParam);

                    // The first inside point of a run becomes that run's start.
                    if (boundaryPolygon.IsPointOnPolyFace(sampleParam, true, uvTolerance) && !startedSampling)
                    {
                        start = sampleParam;
                        startedSampling = true;
                    }
                }

                // A run still open at the end of a column is closed at row samplesPerDimension −
                // 1, which is not necessarily the last row visited.
                if (startedSampling)
                {
                    var endInStart = startPoints + new IwVector2d(u * samplingParams.UStep, (samplesPerDimension - 1) * samplingParams.VStep);
                    faceSamples.Add((start, endInStart));
                }

                // Stops marching further columns once the target of n² samples is reached; samples
                // already in the finished column are kept.
                if (result.Count >= numTotalPoints)
                    break;
            }

            // Tops up any shortfall by sampling along the recorded inside segments.
            face.AddLeftSamplesNonRegularly(samplesPerDimension, faceSamples, addedPoints, boundaryPolygon, result);

            return result;
        }

        /// <summary>
        /// Takes the UV domain from edge samples for exact faces, or from GetFaceDomain for
        /// polygonal faces, and clips it to the surface's natural domain. No overlap gives an empty
        /// list. An n × n surface grid is sampled. Only polygonal faces have each point filtered by
        /// IsPointOnFace; exact-face samples are returned without that check.
        /// </summary>
        private static List<(IwVector3d point, IwVector3d normal)> SampleFaceInaccurate(this Face face, int samplesPerDimension)
        {
            var faceDomain = face.Is<IwFace>()
                ? BrepSampling.GetFaceUVDomainFromEdgeSamples(face.Get<IwFace>(), samplesPerDimension).Value
                : face.GetFaceDomain();
            var surface = face.GetSurface(true);
            var intersection = faceDomain.Intersect(surface.NaturalUVDomain);
            if (!intersection.HasValue)
                return new List<(IwVector3d point, IwVector3d normal)>();

            var result = surface.SampleSurface(samplesPerDimension, samplesPerDimension, intersection.Value);

            if (!face.Is<IwPolyFace>()) 
                return result;

            var tolerance = face.GetTolerance();
            return result.Where(res => face.IsPointOnFace(res.point, true, tolerance)).ToList();
        }

        /// <summary>
        /// Samples every loop's coedges in 3D and drops the points onto the surface to get UV
        /// coordinates. The outer loop becomes the polygon's outer boundary and the others become
        /// holes, and the result is translated into a polygon face at a UV tolerance taken at the
        /// domain midpoint. Returns null when translation does not produce exactly one face. All
        /// dropped points also feed uvExtentsBuilder.
        /// </summary>
        private static IwPolyFace CreateBoundaryPolygonInParamSpace(this Face face, bool useExtentsForOuterLoopApprx, out IwExtent2dBuilder uvExtentsBuilder)
        {
            var surface = face.GetSurface();
            var tol = face.GetTolerance();

            var loopsSampling = new List<List<IwVector3d>>();
            var firstLoopSampling = new List<IwVector3d>();
            uvExtentsBuilder = new IwExtent2dBuilder();

            foreach (var loop in face.EnumerateLoops())
            {
                var loopSampling = new List<IwVector3d>();
                foreach (var coEdge in loop.EnumerateCoEdges())
                {
                    var edge = coEdge.Edge;
                    // The count depends on the curve kind; see numberOfEdgeSamples.
                    var numEdgeSamples = edge.numberOfEdgeSamples();
                    var curve = edge.GetEdgeCurve();
                    // Fewer than two samples would leave no interval to step across and would
                    // divide by zero below, so such edges add nothing.
                    if (numEdgeSamples < 2)
                        continue;

                    // Samples are evenly spaced in parameter, endpoints included: an interval of
                    // length 1 with 5 samples gives a step of 0.25.
                    var step = curve.NaturalInterval.Length / (numEdgeSamples - 1);
                    for (var i = 0; i < numEdgeSamples; i++)
                    {
                        // Opposite-oriented coedges are walked from the interval's end, so the
                        // samples follow the loop direction.
                        var param = coEdge.Orientation == IwOrientationType.SameOrientation
                            ? curve.NaturalInterval.Min + step * i
                            : curve.NaturalInterval.Max - step * i;

                        curve.EvaluatePoint(param, out IwVector3d p);
                        // A point within tolerance of the previous sample is dropped, so the
                        // shared endpoint of consecutive coedges is stored once.
                        if(loopSampling.IsNullOrEmpty() || !VectorCompare.Equal(loopSampling.Last(), p, tol))
                            loopSampling.Add(p);
                    }
                }

                var paramSpaceBoundary = new List<IwVector3d>();
                foreach (var point in loopSampling)
                {
                    // Points that cannot be projected onto the surface are skipped instead of
                    // failing the whole loop.
                    var uvSample = surface.DropPoint(point);
                    if (!uvSample.HasValue)
                        continue;

                    paramSpaceBoundary.Add(uvSample.Value);
                    uvExtentsBuilder.AddPoint(uvSample.Value);
                }

                // Only the face's outer loop becomes the polygon's outer boundary; every other
                // loop becomes a hole.
                if (loop.Equals(face.OuterLoop))
                {
                    if (!useExtentsForOuterLoopApprx)
                        firstLoopSampling = paramSpaceBoundary;
                    else
                    {
                        var surfaceParamSpace = surface.NaturalUVDomain;

                        // The four corners run min, min + width, max, min + height, which traces
                        // the rectangle counter-clockwise in u/v.
                        firstLoopSampling.Add(surfaceParamSpace.Min);
                        firstLoopSampling.Add(surfaceParamSpace.Min + surfaceParamSpace.GetXInterval().Length * IwVector2d.UnitX);
                        firstLoopSampling.Add(surfaceParamSpace.Max);
                        firstLoopSampling.Add(surfaceParamSpace.Min + surfaceParamSpace.GetYInterval().Length * IwVector2d.UnitY);
                    }
                }
                else
                    loopsSampling.Add(paramSpaceBoundary);
            }

            // A single UV tolerance, taken at the centre of the natural domain or 1e-10 if
            // unavailable, is used for the whole polygon.
            var uvTol = surface.GetUVToleranceAtPoint(surface.NaturalUVDomain.Mid, tol) ?? 1e-10;
            var polyFaceInfo = new PolyFaceInfo(firstLoopSampling, loopsSampling, null);
            var polygonFace = new List<PolyFaceInfo>() { polyFaceInfo }.TranslateGivenTolNoCleanup(uvTol);

            return polygonFace.FacesCount() != 1
                ? null
                : polygonFace.EnumerateFaces().First();
        }

        /// <summary>
        /// Scales the grid so that about samplesPerDimension² points fall inside the boundary
        /// polygon, using the polygon's share of the UV rectangle. Example with n = 10, a 2 × 1
        /// extent and polygon area 1: numFaceSamples = √90 ≈ 9.49 and uvArea = 0.5. uStep ≈ 0.167
        /// gives 12 columns and vStep ≈ 0.083 gives 12 rows, which reset the steps to 2/12 and
        /// 1/12. samplesDim = 14 + 1 = 15, so a 15 × 15 grid with about half its points inside.
        /// </summary>
        private static FaceSamplingParams CalculateOptimalFaceSamplingParams(this Face face, IwExtent2d uvExtents, IwPolyFace polygonFaceParamSpace, bool useSurfExtents, int samplesPerDimension)
        {
            var xInterval = 0.0;
            var yInterval = 0.0;
            var surface = face.GetSurface();
            var numFaceSamples = (double)samplesPerDimension;
            // With the full-rectangle outer boundary, the intervals come from the natural UV
            // domain. Otherwise they come from the loops' extent, and the per-axis count shrinks
            // to √(n(n−1)), which is below n.
            if (useSurfExtents)
            {
                xInterval = surface.NaturalUVDomain.GetXInterval().Length;
                yInterval = surface.NaturalUVDomain.GetYInterval().Length;
            }
            else
            {
                xInterval = uvExtents.GetXInterval().Length;
                yInterval = uvExtents.GetYInterval().Length;
                numFaceSamples = Math.Sqrt(samplesPerDimension * (samplesPerDimension - 1));
            }

            var paramSpaceArea = polygonFaceParamSpace.CalculateFaceArea();
            // uvArea is the fraction of the interval rectangle covered by the polygon, 1 for a
            // full rectangle.
            var uvArea = paramSpaceArea / xInterval / yInterval;

            // A polygon with no area, or one sample or fewer per axis (for example n = 1), gives
            // the all-zero parameters so that no grid is marched.
            if (DoubleCompare.Zero(uvArea, 1e-20) || numFaceSamples <= 1)
                return new FaceSamplingParams(0.0, 0.0, 0);

            var uStep = xInterval / (numFaceSamples - 1) * Math.Sqrt(uvArea);

            var vStep = yInterval / (numFaceSamples - 1) * Math.Sqrt(uvArea);

            // Convert.ToInt32 rounds to the nearest integer with ties to even. The step is then
            // recomputed from the extent's own length so the columns divide it exactly.
            var nSamplesU = Convert.ToInt32(xInterval / uStep);
            uStep = uvExtents.GetXInterval().Length / nSamplesU;

            var nSamplesV = Convert.ToInt32(yInterval / vStep);
            vStep = uvExtents.GetYInterval().Length / nSamplesV;

            // The grid is widened by 1/√uvArea plus one so the share inside the polygon still
            // reaches about n per axis.
            var samplesDim = Convert.ToInt32(samplesPerDimension / Math.Sqrt(uvArea)) + 1;

            return new FaceSamplingParams(uStep, vStep, samplesDim);
        }

        /// <summary>
        /// Spreads the missing count n² − current over the recorded UV segments in proportion to
        /// their length, then places samples at sub-step midpoints. Points already added, or lying
        /// outside the polygon, are skipped. Filling ends once the count is met. With a shortfall
        /// of 10 and segments of lengths 3 and 1, the shares round to 8 and 3, and the loop stops
        /// after the tenth point.
        /// </summary>
        private static void AddLeftSamplesNonRegularly(this Face face, int samplesPerDimension, List<(IwVector2d beginning, IwVector2d end)> sampledSegments,
            HashSet<IwVector3d> addedPoints, IwPolyFace polygonFaceParamSpace, List<(IwVector3d point, IwVector3d normal)> faceSamples)
        {
            // With no samples at all nothing is filled, so an empty result stays empty and
            // SampleFace falls back.
            if (faceSamples.IsNullOrEmpty())
                return;

            var numSamplesToFillUp = samplesPerDimension * samplesPerDimension - faceSamples.Count;
            if (numSamplesToFillUp <= 0)
                return;

            var numSamplesLeft = numSamplesToFillUp;
            var totalLength = sampledSegments.Sum(s => (s.end - s.beginning).Length());

            var surface = face.GetSurface();
            var tol = face.GetTolerance();

            var isOuterMostFace = face.SurfaceNormalIsOutward();

            foreach (var (beginning, end) in sampledSegments)
            {
                // Adding 0.5 before Convert.ToInt32 rounds the proportional share; the shares may
                // add up to more than the shortfall, which the numSamplesLeft counter caps.
                var numSegmentSamples = Convert.ToInt32(numSamplesToFillUp * (end - beginning).Length() / totalLength + 0.5);
                var direction = (end - beginning).Normalize();
                var step = (end - beginning).Length() / numSegmentSamples;

                for (var i = 0; i < numSegmentSamples; i++)
                {
                    // The (i + 0.5) offset puts samples at sub-interval midpoints, away from the
                    // segment ends that the grid already sampled.
                    var sample = beginning + step * (i + 0.5) * direction;

                    if (addedPoints.Contains(sample))
                        continue;

                    var uvTol = surface.GetUVToleranceAtPoint(sample, tol) ?? 1e-10;
                    if (!polygonFaceParamSpace.IsPointOnPolyFace(sample, true, uvTol))
                        continue;

                    var point = surface.EvaluatePoint(sample);
                    var normal = surface.EvaluateNormal(sample);
                    // Normals are negated when the surface normal is not outward, the same rule
                    // SampleFaceUniformly uses.
                    if (!isOuterMostFace)
                        normal = -normal;

                    faceSamples.Add((point, normal));

                    if (--numSamplesLeft == 0)
                        break;
                }

                if (numSamplesLeft == 0)
                    break;
            }
        }

        /// <summary>
        /// Lines and unknown curves get their two ends. Ellipses get 8 samples per 360 units of
        /// parameter length with at least 5, so a 720-long interval gives 16. B-splines get four
        /// per control point, so 6 control points give 24.
        /// </summary>
        private static int numberOfEdgeSamples(this Edge edge)
        {
            var curve = edge.GetEdgeCurve();
            var samplesPerEdge = 0;
            switch (curve)
            {
                case IwLine _:
                    samplesPerEdge = 2;
                    break;
                case IwEllipse ellipse:
                    samplesPerEdge = Math.Max(Convert.ToInt32(8 * ellipse.NaturalInterval.Length / 360.0), 5);
                    break;
                case IwBSplineCurve spline:
                    samplesPerEdge = spline.NumberControlPoints * 8 / 2;
                    break;
                default:
                    samplesPerEdge = 2;
                    break;
            }

            return samplesPerEdge;
        }

        /// <summary>
        /// Places points at equal approximate arc-length spacing around the face's outer loop. It
        /// acts only when given that outer loop and at least one sample. dAlreadyCalculated carries
        /// the length left from the last sample to the end of the previous edge, so the spacing
        /// continues across edges. Lengths are turned into parameter offsets linearly, using
        /// interval length divided by edge length.
        /// </summary>
        private static void SampleOuterLoop(Loop outerLoop, int numberLoopSamples,
         HashSet<IwVector3d> addedPoints, List<(IwVector3d point, IwVector3d normal)> loopSamples)
        {
            if (!outerLoop.Equals(outerLoop.Face.OuterLoop)) 
                return;

            if (numberLoopSamples < 1)
                return;

            loopSamples ??= new List<(IwVector3d point, IwVector3d normal)>();

            // The spacing is the loop's total approximate length divided by the requested count.
            var deltaS = outerLoop.EnumerateCoEdges().Sum(ce => ApproximateLength(ce.Edge, 4)) / numberLoopSamples;

            var dAlreadyCalculated = 0.0;
            var face = outerLoop.Face;

            foreach (var coEdge in outerLoop.EnumerateCoEdges())
            {
                var edgeCurve = coEdge.Edge.GetEdgeCurve();

                var edgeLength = ApproximateLength(coEdge.Edge, 4);
                // Example with edges of lengths 3 and 5 and 4 samples, spacing 2: the first edge
                // gets 3/2 = 1 sample, plus one for its start, at lengths 0 and 2, leaving 1. The
                // second edge gets (5 + 1)/2 = 3 samples, starting 2 − 1 = 1 into it, at 1, 3 and
                // 5.
                var nSamplesEdge = (int)((edgeLength + dAlreadyCalculated) / deltaS);

                // A zero carried length means the edge's start point itself is taken as a sample,
                // which needs one extra.
                if (DoubleCompare.Zero(dAlreadyCalculated, 1e-10))
                    nSamplesEdge++;

                // An edge too short to hold a sample passes its whole length on to the next edge.
                if (nSamplesEdge < 1)
                {
                    dAlreadyCalculated += edgeLength;
                    continue;
                }

                var edgeInterval = edgeCurve.NaturalInterval;
                var edgeFactor = edgeInterval.Length;
                var deltaSEdge = edgeFactor * (DoubleCompare.Zero(dAlreadyCalculated, 1e-10) ? 0.0 : deltaS - dAlreadyCalculated) / edgeLength; // only for first sampling
                var deltaSAllEdge = edgeFactor * deltaS / edgeLength;
                var startEdgeParam = coEdge.Orientation == IwOrientationType.SameOrientation ? edgeInterval.Min + deltaSEdge : edgeInterval.Max - deltaSEdge;
                for (var i = 0; i < nSamplesEdge; i++)
                {
                    var param = coEdge.Orientation == IwOrientationType.SameOrientation ? startEdgeParam + deltaSAllEdge * i : startEdgeParam - deltaSAllEdge * i;

                    edgeCurve.EvaluatePoint(param, out IwVector3d p);

                    // Each sample is stored with the face normal at that point. Points where no
                    // normal is found are dropped, and stored points go into addedPoints so the
                    // grid does not repeat them.
                    var tangent = face.GetFaceNormalInPoint(p, face.GetTolerance());
                    if (!tangent.HasValue)
                        continue;

                    loopSamples.Add((p, tangent.Value));
                    addedPoints.Add(p);
                }

                dAlreadyCalculated = edgeLength - (nSamplesEdge - 1) * deltaS - (DoubleCompare.Zero(dAlreadyCalculated, 1e-10) ? 0.0 : deltaS - dAlreadyCalculated); //only needed because of first sampling
            }
        }

        /// <summary>
        /// First calls AddQuasiEdgeSamples, then spends a budget of 2n edge samples over the
        /// accepted coedges in proportion to their length. Each sample is paired with its nearest
        /// sample whose direction is at least 120° away, skipping pairs from the same inner loop or
        /// the same flagged edge. The surface is then sampled in n steps along the straight UV line
        /// between each pair.
        /// </summary>
        private static List<(IwVector3d point, IwVector3d normal)> SampleFaceAccurate(this Face face, int samplesPerDimension)
        {
            Span<IwVector3d> aDerivatives = stackalloc IwVector3d[2];
            var edgeSamples = new List<(IwVector3d point, IwVector3d normal)>();
            var tol = face.GetTolerance();

            var sampleComparer = new Vector3dComparer(tol);
            var samplesOfInnerLoops = new Dictionary<IwVector3d, Loop>(sampleComparer);
            var pointsToProhibitSelfSampling = new Dictionary<IwVector3d, int>(sampleComparer);

            // The query is deferred, so the acceptance test runs again each time it is enumerated.
            var acceptedCoEdges = face.EnumerateLoops().SelectMany(l => l.EnumerateCoEdges()).Where(ce => ce.AcceptCoEdge());
            var lengthAccepted = !acceptedCoEdges.IsNullOrEmpty() ? acceptedCoEdges.Sum(ce => ApproximateLength(ce.Edge, 4)) : 0.0;

            AddQuasiEdgeSamples(face, samplesPerDimension, lengthAccepted, pointsToProhibitSelfSampling, edgeSamples);

            // Counts what the quasi samples left of the 2n budget, floored at zero a few lines
            // below.
            var numEdgeSamplesLeft = 2 * samplesPerDimension - edgeSamples.Count;
            var surf = face.GetSurface();
            if (numEdgeSamplesLeft < 0)
                numEdgeSamplesLeft = 0;

            // sample the accepted coedges proportionally to their length
            foreach (var loop in face.EnumerateLoops())
            {
                // End points are added only for inner loops of planar faces; elsewhere only
                // interior parameters are used.
                var addEndPoints = !face.OuterLoop.Equals(loop) && face.IsPlanar();
                foreach (var coEdge in loop.EnumerateCoEdges())
                {
                    if (!coEdge.AcceptCoEdge())
                        continue;

                    var lengthRatio = ApproximateLength(coEdge.Edge, 4) / lengthAccepted;
                    var numCoEdgeSamples = Convert.ToInt32(numEdgeSamplesLeft * lengthRatio);
                    // With 3 samples the step is 0.25, giving parameters 0.25, 0.5 and 0.75. The
                    // tolerant Less test stops before 1.0.
                    var step = 1.0 / (numCoEdgeSamples + 1.0);

                    if (addEndPoints)
                        AddEdgeSample(coEdge, 0.0, aDerivatives, ref edgeSamples, ref samplesOfInnerLoops, ref pointsToProhibitSelfSampling, face, tol, surf);

                    for (var param = step; DoubleCompare.Less(param, 1.0, 1e-10); param += step)
                        AddEdgeSample(coEdge, param, aDerivatives, ref edgeSamples, ref samplesOfInnerLoops, ref pointsToProhibitSelfSampling, face, tol, surf);

                    if (addEndPoints)
                        AddEdgeSample(coEdge, 1.0, aDerivatives, ref edgeSamples, ref samplesOfInnerLoops, ref pointsToProhibitSelfSampling, face, tol, surf);
                }
            }

            // pair every edge sample with its closest opposite sample
            var samplePairs = new List<(IwVector3d start, IwVector3d end)>();
            // Only samples whose stored directions differ by at least 120° count as opposite
            // partners.
            var minAngle = 120.0;
            foreach (var (point, tangent) in edgeSamples)
            {
                var minDistance = double.MaxValue;
                var closestPoint = point;
                foreach (var other in edgeSamples)
                {
                    // The second element is the curve direction written by AddEdgeSample.
                    if (VectorCompare.Equal(point, other.point, 1e-10) || tangent.AngleBetweenInDegrees(other.normal) < minAngle)
                        continue;

                    var distance = point.DistanceBetween(other.point);
                    if (!(distance < minDistance))
                        continue;

                    // Two samples from the same inner loop are never paired.
                    if (samplesOfInnerLoops.TryGetValue(point, out var pointLoop) &&
                        samplesOfInnerLoops.TryGetValue(other.point, out var otherLoop) &&
                        pointLoop.Equals(otherLoop))
                        continue;

                    // Two samples tagged with the same edge hash in AddEdgeSample are never
                    // paired.
                    if (pointsToProhibitSelfSampling.TryGetValue(point, out var pointEdgeId) &&
                        pointsToProhibitSelfSampling.TryGetValue(other.point, out var otherEdgeId) &&
                        pointEdgeId == otherEdgeId)
                        continue;

                    minDistance = distance;
                    closestPoint = other.point;
                }

                // A sample without a valid partner is paired with itself, and such pairs are
                // skipped below.
                samplePairs.Add((point, closestPoint));
            }

            // sample the surface along the parameter lines between the pairs
            var result = new List<(IwVector3d point, IwVector3d normal)>();
            foreach (var (start, end) in samplePairs)
            {
                if (VectorCompare.Equal(start, end, 1e-10))
                    continue;

                var startParam = surf.DropPoint(start).Value;
                var endParam = surf.DropPoint(end).Value;
                // The endpoints are swapped when either UV coordinate decreases from start to end.
                if (DoubleCompare.Less(endParam.x, startParam.x, 1e-10) || DoubleCompare.Less(endParam.y, startParam.y, 1e-10))
                {
                    var swap = endParam;
                    endParam = startParam;
                    startParam = swap;
                }

                // n points, both ends included, so the step divides the UV span by n − 1.
                var paramStep = new IwVector2d((endParam.x - startParam.x) / (samplesPerDimension - 1),
                    (endParam.y - startParam.y) / (samplesPerDimension - 1));
                for (var i = 0; i < samplesPerDimension; i++)
                {
                    var param = startParam + (double)i * paramStep;
                    surf.EvaluatePoint(param, out var point);

                    // The UV parameter is converted to IwVector3d to call GetNormalInPoint.
                    IwVector3d paramPoint = param;
                    var normal = surf.GetNormalInPoint(paramPoint, tol, true);
                    if (normal.HasValue)
                        result.Add((point, normal.Value));
                }
            }

            return result;
        }


        /// <summary>
        /// Decides which coedges SampleFaceAccurate samples and counts toward its total length.
        /// Coedges of loops other than the outer loop are always accepted.
        /// </summary>
        private static bool AcceptCoEdge(this CoEdge coEdge)
        {
            var face = coEdge.Face;
            var loop = coEdge.Loop;

            //ignore outer loop coEdges on spheres and on the outer rim of tori
            if (!face.OuterLoop.Equals(loop))
                return true;

            var surface = face.GetSurface(true);
            if (surface is IwSphere)
                return false;

            return !(surface is IwTorus torus && coEdge.Edge.GetEdgeCurve() is IwCircle circle &&
                     DoubleCompare.Equal(torus.MajorRadius + torus.MinorRadius, circle.Radius, face.GetTolerance()));
        }

        /// <summary>
        /// Evaluates the coedge's curve at a normalised parameter into aDerivatives: point in slot
        /// 0, first derivative in slot 1, negated for opposite orientation so it follows the loop.
        /// Inner-loop samples are tagged with their loop; the first loop wins for points equal
        /// within tolerance. Outer-loop samples on a cylinder whose elliptic edge matches the
        /// cylinder radius, or on a torus for any edge other than the outer-rim circle, are tagged
        /// with the edge's hash code. Pairing then rejects samples sharing a tag.
        /// </summary>
        private static void AddEdgeSample(CoEdge coEdge, double param, Span<IwVector3d> aDerivatives, ref 
            List<(IwVector3d point, IwVector3d normal)> edgeSamples,  ref Dictionary<IwVector3d, Loop> samplesOfInnerLoops, ref Dictionary<IwVector3d, int> pointsToProhibitSelfSampling, Face face, double tol, IwSurface surf)
        {
            var edge = coEdge.Edge;
            edge.GetEdgeCurve().EvaluateNormalized(param, 1, aDerivatives);
            if (coEdge.Orientation == IwOrientationType.OppositeOrientation)
                aDerivatives[1] = -aDerivatives[1];

            // Stores the pair before any tagging, so every evaluated sample is kept whether or not
            // it gets a tag.
            edgeSamples.Add((aDerivatives[0], aDerivatives[1]));

            var faceOuterLoop = face.OuterLoop;
            if (!faceOuterLoop.Equals(coEdge.Loop))
            {
                if (!samplesOfInnerLoops.ContainsKey(aDerivatives[0]))
                    samplesOfInnerLoops.Add(aDerivatives[0], coEdge.Loop);

                return;
            }

            if (surf is IwCylinder cylinder && edge.GetEdgeCurve() is IwEllipse
                                            {
                                                XRadius: var xRadius, YRadius: var yRadius
                                            } ellipse)
            {
                // The ellipse's XRadius is the value compared with the cylinder radius.
                var radius = !DoubleCompare.Less(xRadius, yRadius, tol)
                    ? xRadius
                    : xRadius;

                if (DoubleCompare.Equal(cylinder.Radius, radius, tol) &&
                    !pointsToProhibitSelfSampling.ContainsKey(aDerivatives[0]))
                    pointsToProhibitSelfSampling.Add(aDerivatives[0], edge.GetHashCode());

                return;
            }

            if (surf is IwTorus torus && (!(edge.GetEdgeCurve() is IwCircle circle) ||
                !DoubleCompare.Equal(torus.MajorRadius + torus.MinorRadius, circle.Radius, tol)))
            {
                if (!pointsToProhibitSelfSampling.ContainsKey(aDerivatives[0]))
                    pointsToProhibitSelfSampling.Add(aDerivatives[0], edge.GetHashCode());
            }
        }
        #endregion
    }
}
