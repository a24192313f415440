/*
 * Decides which layers connect between two ordered layer lists, and prepares brep geometry for
 * those connections. Each connection border keeps a range of 1-based layer positions on each side
 * that only grows outward, and every accepted layer pair adds the cross product of its products as
 * connection pairs. BrepIntersectionHandler cuts each brep by a reference surface and an opposing
 * surface, keeps one side of each cut, and picks whichever surface gave the larger bounding
 * volume. IntervalsData measures each non-parallel brep face along a direction as a distance and a
 * parameter interval. Where faces or breps overlap in that interval, it keeps the nearer one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using OblaVio;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {

        private sealed partial class ConnectionLayerBorder
        {
            /// <summary>
            /// Builds the pairs first. The first call fixes both borders on the two layers. Later
            /// calls extend both ranges to the left, or else both to the right. When neither
            /// applies, for example the source lies left but the target lies right, or a layer
            /// falls inside its range, the pairs are dropped without notice.
            /// </summary>
            public void TryToPushConnection(ComplexLayer sourceLayer, ComplexLayer targetLayer)
            {
                // Every source product is paired with every target product. Two products against
                // three gives six pairs.
                List<ConnectionPair> connectionPairsToAdd = sourceLayer.CreateConnectionPairsToLayer(targetLayer);
                if (_connectionPairs.Count == 0)
                {
                    PushFirstConnection(sourceLayer, targetLayer, connectionPairsToAdd);
                    return;
                }
                // Left is tried first, so the right branch runs only when the left test fails.
                if(TryToPushLayerConnectionFromLeft(sourceLayer, targetLayer, connectionPairsToAdd))return;
                TryToPushLayerConnectionFromRight(sourceLayer, targetLayer, connectionPairsToAdd);
            }

            /// <summary>
            /// Collapses each border to the single position of its layer, so later layers are
            /// judged against that point.
            /// </summary>
            private void PushFirstConnection(ComplexLayer sourceLayer, ComplexLayer targetLayer, List<ConnectionPair> connectionPairsToAdd)
            {
                _connectionPairs.AddRange(connectionPairsToAdd);
                _sourceBorder.SetupBorders(sourceLayer);
                _targetBorder.SetupBorders(targetLayer);
            }

            /// <summary>
            /// Both layers must lie strictly left of their own ranges, so the source and target
            /// ranges always grow in the same direction.
            /// </summary>
            private bool TryToPushLayerConnectionFromLeft(ComplexLayer sourceLayer, ComplexLayer targetLayer, List<ConnectionPair> connectionPairsToAdd)
            {
                if (!_sourceBorder.IsLayerFromLeft(sourceLayer) ||
                    !_targetBorder.IsLayerFromLeft(targetLayer))
                {
                    return false;
                }
                // The return values are ignored because the checks above already guarantee both
                // pushes succeed.
                _sourceBorder.TryToPushLayerFromLeft(sourceLayer);
                _targetBorder.TryToPushLayerFromLeft(targetLayer);
                _connectionPairs.AddRange(connectionPairsToAdd);
                return true;
            }
            
            private bool TryToPushLayerConnectionFromRight(ComplexLayer sourceLayer, ComplexLayer targetLayer, List<ConnectionPair> connectionPairsToAdd)
            {
                if (!_sourceBorder.IsLayerFromRight(sourceLayer) ||
                    !_targetBorder.IsLayerFromRight(targetLayer))
                {
                    return false;
                }
                _sourceBorder.TryToPushLayerFromRight(sourceLayer);
                _targetBorder.TryToPushLayerFromRight(targetLayer);
                _connectionPairs.AddRange(connectionPairsToAdd);
                return true;
            }
        }
        /// <summary>
        /// Holds a contiguous range [_leftBorder, _rightBorder] of 1-based positions in
        /// _productGroups. It answers whether a layer lies outside that range, and on which side.
        /// </summary>
        private sealed class LayerBorder
        {
            private readonly IReadOnlyList<ComplexLayer> _productGroups;
            private int _leftBorder;
            private int _rightBorder;
            
            public LayerBorder(IReadOnlyList<ComplexLayer> productGroups)
            {
                _productGroups = productGroups;
            }
            
            public void SetupBordersForCenter()
            {
                // Picks the middle 1-based position. A count of 5 gives 5/2 + 1 = 3, and a count
                // of 4 gives 2 + 0 = 2.
                _leftBorder = _productGroups.Count / 2 + _productGroups.Count % 2;
                _rightBorder = _leftBorder;
            }

            public void FillWithProducts(IEnumerable<QGuid> products, IReadOnlyList<ComplexLayer> layers)
            {
                // First throws when products is empty, or when no layer's first product matches,
                // or when a scanned layer has no products. Layers are matched by their first
                // product only.
                ComplexLayer firstLayer = layers.First(x => x.Products.First().Equals(products.First()));
                SetupBorders(firstLayer);
                // Layers are visited in the order of layers. A layer inside the current range
                // grows neither border. A layer missing from _productGroups gets position -1,
                // which counts as left of any border of 1 or more.
                foreach (var productGroup in layers.Where(x => !x.Products.First().Equals(products.First())))
                {
                    if (!TryToPushLayerFromLeft(productGroup))
                    {
                        TryToPushLayerFromRight(productGroup);
                    }
                }    
            }

            public void SetupBorders(ComplexLayer layer)
            {
                var coord = GetCoord(layer);
                _leftBorder = coord;
                _rightBorder = coord;
            }

            /// <summary>
            /// Comparisons are strict, so a layer on a border itself counts as neither left nor
            /// right.
            /// </summary>
            public bool IsLayerFromLeft(ComplexLayer layer)
            {
                var coord = GetCoord(layer);
                return coord < _leftBorder; 
            }
            public bool IsLayerFromRight(ComplexLayer layer)
            {
                var coord = GetCoord(layer);
                return _rightBorder < coord; 
            }

            /// <summary>
            /// On success only the left border moves, to the layer's position. The range widens and
            /// never narrows.
            /// </summary>
            public bool TryToPushLayerFromLeft(ComplexLayer layer)
            {
                if (!IsLayerFromLeft(layer)) return false;
                var coord = GetCoord(layer);
                _leftBorder = coord;
                return true;
            }

            public bool TryToPushLayerFromRight(ComplexLayer layer)
            {
                if (!IsLayerFromRight(layer)) return false;
                var coord = GetCoord(layer);
                _rightBorder = coord;
                return true;
            }

            /// <summary>
            /// Compares by reference, because ComplexLayer does not overload ==. Returns the index
            /// plus one, or -1 when the layer is not in the list.
            /// </summary>
            private int GetCoord(ComplexLayer productGroup)
            {
                for (int index = 0; index < _productGroups.Count; index++)
                {
                    ComplexLayer otherProductGroup = _productGroups[index];
                    if (otherProductGroup == productGroup)
                    {
                        return index + 1; 
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the distance to the nearer border. With borders 2 and 5, a layer at 4 gives
            /// min(2, 1) = 1. A layer inside the range still gets a non-zero distance unless it
            /// sits on a border.
            /// </summary>
            public int GetMinDistance(ComplexLayer productGroup)
            {
                var coord = GetCoord(productGroup);
                var distLeft = Math.Abs(_leftBorder - coord);
                var distRight = Math.Abs(_rightBorder - coord);
                return distLeft >= distRight ? distRight : distLeft;
            }
        }
        /// <summary>
        /// A group of products that share one material id. It counts as simple when it holds
        /// exactly one product.
        /// </summary>
        private sealed class ComplexLayer
        {
            public readonly IReadOnlyList<QGuid> Products;
            public readonly Obtevia.Library.LibraryDataId MaterialIndex;
            public bool IsSimple => Products.Count == 1;

            public ComplexLayer(IReadOnlyList<QGuid> products, Obtevia.Library.LibraryDataId materialIndex)
            {
                Products = products;
                MaterialIndex = materialIndex;
            }

            /// <summary>
            /// Pairs are ordered source-major, with all targets for the first source before the
            /// next source. CreateConnectionPairsToLayer gives every pair ExactMatch.
            /// </summary>
            public List<ConnectionPair> CreateConnectionPairsToLayer(ComplexLayer otherLayer)
            {
                var connectionPairs = new List<ConnectionPair>();
                foreach (QGuid source in Products)
                {
                    foreach (var target in otherLayer.Products)
                    {
                        connectionPairs.Add(new ConnectionPair(source, target, ConnectionPair.MatchType.ExactMatch));
                    }
                }
                return connectionPairs;
            }
        }
        /// <summary>
        /// An immutable link from a source product to a target product, tagged with how they
        /// matched.
        /// </summary>
        private sealed class ConnectionPair
        {
            public readonly QGuid Source;
            public readonly QGuid Target;
            public readonly MatchType Type;

            public ConnectionPair(QGuid source, QGuid target, MatchType type)
            {
                Source = source;
                Target = target;
                Type = type;
            }
            public enum MatchType
            {
                ExactMatch, NoMatchPositive, NoMatchNegative
            }
        }
        /// <summary>
        /// Holds two major surfaces and their normal orientations. It slices every brep by both
        /// surfaces and stores the kept pieces per instance path, one dictionary per surface. It
        /// also tracks bounding extents so the caller can pick the surface that retained more
        /// volume.
        /// </summary>
        internal class BrepIntersectionHandler
        {
            private readonly Teltazo.SolidsSharp.Surface.IwSurface _referenceMajorSurface ;
            private readonly Teltazo.SolidsSharp.Surface.IwSurface _opposingMajorSurface;
            private readonly bool _referenceNormalOutward;
            private readonly bool _opposingNormalOutward;
            
            private IwExtent3d _refSurfExt;
            private IwExtent3d _oppSurfExt;

            private readonly Dictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>> _refSurfBreps = new Dictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>>();
            private readonly Dictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>> _oppSurfBreps = new Dictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>>();
            
            public BrepIntersectionHandler(Teltazo.SolidsSharp.Surface.IwSurface refSurf, Teltazo.SolidsSharp.Surface.IwSurface oppSurf, bool referenceNormalOutward, bool opposingNormalOutward)
            {
                _referenceMajorSurface = refSurf;
                _opposingMajorSurface = oppSurf;
                _referenceNormalOutward = referenceNormalOutward;
                _opposingNormalOutward = opposingNormalOutward;
            }

            /// <summary>
            /// Paths whose last geometry is not a BrepGeometry are skipped. TryAdd keeps the first
            /// colour index recorded for a path.
            /// </summary>
            public async Task FillFromInstancePaths(IEnumerable<GeometryTable.InstancePath> instancePaths, Dictionary<GeometryTable.InstancePath, int> pathToColor, bool usePositiveSide)
            {
                foreach (var path in instancePaths)
                {
                    if (path.GeometryPath.Last() is GeometryTable.BrepGeometry brepGeometry)
                    {
                        var brep = await brepGeometry.GetBrep();
                        if (_drawDebugGraphics)
                        {
                            Teltazo.SolidsSharp.Core.Gfx.Black();
                            brep.GetTransformedClone(path.LeafToWorld()).Draw();
                            Teltazo.SolidsSharp.Core.Gfx.Show();
                        }
                        // The brep stays in its local frame. The inverse of the leaf-to-world
                        // transform is used to bring the world-space surfaces into that frame.
                        HandleBrep(brep, path.LeafToWorld().Invert(), path, usePositiveSide);
                        pathToColor.TryAdd(path, brep.GetColorIndex());
                    }
                }
            }
            private void HandleBrep(Brep brep, TransformSRT transform, GeometryTable.InstancePath path, bool usePositiveSide)
            {
                // Flips the requested side when a surface's normal is not outward. For example,
                // usePositiveSide true with referenceNormalOutward false keeps the reference
                // surface's negative-normal pieces.
                var refSide = _referenceNormalOutward ? usePositiveSide : !usePositiveSide;
                var oppSide = _opposingNormalOutward ? usePositiveSide : !usePositiveSide;
                HandleSurfaceIntersection(brep, transform.GetTransformedSurface(_referenceMajorSurface), path, out var refExt, _refSurfBreps, refSide);
                // An extent returned for this brep replaces the stored reference extent.
                if (refExt != null) _refSurfExt = (IwExtent3d)refExt;
                HandleSurfaceIntersection(brep, transform.GetTransformedSurface(_opposingMajorSurface), path, out var oppExt, _oppSurfBreps, oppSide);
                if (oppExt != null) _oppSurfExt = (IwExtent3d)oppExt;
            }

            /// <summary>
            /// Compares the two stored extents. A tie favours the opposing surface's breps,
            /// matching GetResultSurface below.
            /// </summary>
            public IReadOnlyDictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>> GetBiggestVolumePart()
            {
                return _refSurfExt.Volume() > _oppSurfExt.Volume() ? _refSurfBreps : _oppSurfBreps;
            }
            /// <summary>
            /// Uses the same comparison as GetBiggestVolumePart, so the surface returned here
            /// belongs to the breps returned there.
            /// </summary>
            public Teltazo.SolidsSharp.Surface.IwSurface GetResultSurface()
            {
                return _refSurfExt.Volume() > _oppSurfExt.Volume() ? _referenceMajorSurface : _opposingMajorSurface;
            }
            /// <summary>
            /// Slices the brep, keeps only the pieces on the requested side of the surface, and
            /// merges their bounding boxes into one extent. Dictionary.Add throws when the same
            /// path is handled twice.
            /// </summary>
            private static void HandleSurfaceIntersection(Brep brep, Teltazo.SolidsSharp.Surface.IwSurface surface, GeometryTable.InstancePath path, out IwExtent3d? ext, Dictionary<GeometryTable.InstancePath, IReadOnlyList<Brep>> resultBreps, bool usePositiveSide)
            {
                if (_drawDebugGraphics)
                {
                    Teltazo.SolidsSharp.Core.Gfx.Erase();
                    Teltazo.SolidsSharp.Core.Gfx.Black();
                    brep.Draw();
                    Teltazo.SolidsSharp.Core.Gfx.Brown();
                    surface.Draw();
                    Teltazo.SolidsSharp.Core.Gfx.Show();
                }
                var slicedBrep = CutOperations.SliceBySurface(brep, surface);
                var result = new List<Brep>();
                var ex = new IwExtent3dBuilder();
                foreach ((Brep brep2, SurfaceSide surfaceSide) in slicedBrep)
                {
                    if (_drawDebugGraphics)
                    {
                        Teltazo.SolidsSharp.Core.Gfx.ChangeCurrentColor();
                        brep2.Draw();
                        Teltazo.SolidsSharp.Core.Gfx.Show();
                    }
                    // The bools are combined with a non-short-circuit &, which gives the same
                    // result as &&. Pieces on any other side are dropped.
                    if (surfaceSide == SurfaceSide.PositiveNormal & usePositiveSide)
                    {
                        result.Add(brep2);
                        IwExtent3d? extent = brep2.CalculateBoundingBox();
                        ex.AddExtent(extent);
                    }
                    else if (surfaceSide == SurfaceSide.NegativeNormal  & !usePositiveSide)
                    {
                        result.Add(brep2);
                        IwExtent3d? extent = brep2.CalculateBoundingBox();
                        ex.AddExtent(extent);
                    }
                }

                ext = ex.ToExtent();
                resultBreps.Add(path, result);
            }
        }
        /// <summary>
        /// Maps a face index to its measured data for one brep. Among faces whose parameter
        /// intervals overlap, it keeps the nearest, plus any that tie with it on distance.
        /// </summary>
        internal sealed class BrepData
        {
            private readonly Dictionary<int, FaceData> _data = new Dictionary<int, FaceData>();
            private readonly double _tolerance;

            
            public bool IsEmpty => _data.Count == 0;
            /// <summary>
            /// The smallest face distance, or null when no face is stored.
            /// </summary>
            public double? Distance
            {
                get
                {
                    return !_data.IsNullOrEmpty() ? _data.Values.Select(x => x.Distance).Min() : null;
                }
            }
            
            public BrepData(double tolerance)
            {
                _tolerance = tolerance;
            }
            
            /// <summary>
            /// Each stored face that overlaps the new one is compared by distance. A farther stored
            /// face is queued for removal, and a nearer one rejects the insert. For example, stored
            /// (0,2) at distance 5 and new (1,4) at distance 3 replaces the stored face; at
            /// distance 7 the new face is rejected. Equal distances keep both.
            /// </summary>
            public void InsertFaceData(int faceIndex, FaceData dataToInsert)
            {
                bool shouldAdd = true;
                var keysToRemove = new List<int>();
                foreach ((int faceIndexRef, FaceData faceDataRef) in _data.Where(d => d.Value.Intersects(dataToInsert, _tolerance)))
                {
                    if (dataToInsert.Distance < faceDataRef.Distance)
                    {
                        keysToRemove.Add(faceIndexRef);
                    }
                    else if(!dataToInsert.Distance.Equals(faceDataRef.Distance))
                    {
                        shouldAdd = false;
                    }
                    
                }
                // Asserts that one insert never both rejects the new face and displaces an
                // existing one.
                IwAssert.IsTrue(keysToRemove.Count == 0 | shouldAdd);
                if (shouldAdd)
                {
                    keysToRemove.ForEach(ind => _data.Remove(ind));
                    // Dictionary.Add throws if faceIndex is already stored.
                    _data.Add(faceIndex, dataToInsert);
                }
            }

            /// <summary>
            /// Two breps intersect when any interval of one overlaps any interval of the other. It
            /// checks every pair and uses this brep's tolerance.
            /// </summary>
            public bool Intersects(BrepData otherBrepData)
            {
                var selfIntervals = GetIntervals();
                var otherIntervals = otherBrepData.GetIntervals();
                foreach ((double selfParamBeg, double selfParamEnd) in selfIntervals)
                {
                    foreach ((double otherParamBeg, double otherParamEnd) in otherIntervals)
                    {
                        // Two intervals overlap when each starts before the other ends.
                        // DoubleCompare.Less decides how the tolerance treats touching ends.
                        if (DoubleCompare.Less(otherParamBeg, selfParamEnd, _tolerance) &&
                            DoubleCompare.Less(selfParamBeg, otherParamEnd, _tolerance))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// The keys are copied with ToArray before removal, because removing from a Dictionary
            /// while enumerating it throws.
            /// </summary>
            public void RemoveNotIntersecting((double paramBeg, double paramEnd) refInterval)
            {
                foreach (var faceIndexToRemove in _data.Where(kv => !kv.Value.Intersects(refInterval, _tolerance))
                             .Select(kv => kv.Key).ToArray())
                {
                    _data.Remove(faceIndexToRemove);
                }
            }

            /// <summary>
            /// Faces whose distance differs from refDist by more than twice the thickness are
            /// removed. With refDist 10 and thickness 2, a face at 15 (off by 5, over 4) goes and a
            /// face at 13 stays.
            /// </summary>
            public void RemoveOpeningFaces(double refDist, double thickness)
            {
                foreach (var faceIndex in _data.Keys.ToArray())
                {
                    var faceData = _data[faceIndex];
                    if (IsOpeningFace(faceData, refDist, thickness))
                    {
                        _data.Remove(faceIndex);
                    }
                }
            }

            /// <summary>
            /// Lets foreach iterate a BrepData directly as face index and FaceData pairs.
            /// </summary>
            public Dictionary<int, FaceData>.Enumerator GetEnumerator()
            {
                return _data.GetEnumerator();
            }

            public IEnumerable<int> GetFaceIndexes()
            {
                // Lazily evaluated, so the result reflects the dictionary as it is when
                // enumerated.
                return _data.Select(kv => kv.Key);
            }
            private List<(double, double)> GetIntervals()
            {
                var intervals = new List<(double, double)>(_data.Count);
                foreach (var faceData in _data.Values)
                {
                    intervals.Add(faceData.Interval);
                }
                return intervals;
            }
            private static bool IsOpeningFace(FaceData faceData, double refDist, double thickness)
            {
                return Math.Abs(faceData.Distance - refDist) > thickness * 2;
            }
        }
        /// <summary>
        /// Accumulates, over a face's vertices, the smallest distance and the smallest-to-largest
        /// parameter range.
        /// </summary>
        internal sealed class FaceData
        {
            /// <summary>
            /// A public mutable tuple field, so AddVertexInfo can update its parts in place.
            /// </summary>
            public (double paramBeg, double paramEnd) Interval;
            public double Distance { get; private set; }
            /// <summary>
            /// Stays true until the first vertex is added, which lets a freshly created instance
            /// mean "no data".
            /// </summary>
            public bool IsEmpty { get; private set; } = true;

            public FaceData()
            {
                Distance = double.MaxValue;
                // Starts the range inverted, because double.MinValue is the most negative double
                // and any first parameter replaces both ends. Parameters 3, 1, 4 give (1, 4).
                Interval = (double.MaxValue, double.MinValue);
            }

            public void AddVertexInfo(double dist, double param)
            {
                Distance = Math.Min(Distance, dist);
                Interval.paramBeg = Math.Min(Interval.paramBeg, param);
                Interval.paramEnd = Math.Max(Interval.paramEnd, param);
                IsEmpty = false;
            }
            public bool Intersects((double paramBeg, double paramEnd) interval, double tolerance)
            {
                return DoubleCompare.Less(Interval.paramBeg, interval.paramEnd, tolerance) &&
                       DoubleCompare.Less(interval.paramBeg, Interval.paramEnd, tolerance);
            }
            public bool Intersects(FaceData other, double tolerance)
            {
                return Intersects((other.Interval.paramBeg, other.Interval.paramEnd), tolerance);
            }
        }
        /// <summary>
        /// Builds a BrepData for each brep path and keeps a path only when its intervals do not
        /// overlap a nearer brep already stored.
        /// </summary>
        private sealed class IntervalsData
        {
            private readonly IntersectionCalculator _intersectionCalculator;
            private readonly Dictionary<GeometryTable.InstancePath, BrepData> _data =
                new ();
            
            public IntervalsData(IntersectionCalculator intersectionCalculator)
            {
                _intersectionCalculator = intersectionCalculator;
            }

            public async Task Calculate( List<(GeometryTable.InstancePath brepPath, Teltazo.SolidsSharp.Surface.IwSurface ortSurface)> breps, Teltazo.SolidsSharp.Core.IwVector3d direction, Teltazo.SolidsSharp.Surface.IwSurface resSurface)
            {
                foreach ((GeometryTable.InstancePath brepInstancePath, Teltazo.SolidsSharp.Surface.IwSurface refSurf) in breps)
                {
                    var labeledBrep = await brepInstancePath.GetBrep();
                    var transf = labeledBrep.Transformation;
                    var brep = labeledBrep.Brep;
                    var dir = direction;
                    var resultSurf = resSurface;
                    var refSurface = refSurf;
                    // The result surface, the direction and the reference surface are moved into
                    // the brep's local frame through the inverse transform. An identity transform
                    // needs no change.
                    if (!transf.IsIdentity)
                    {
                        resultSurf = transf.Invert().GetTransformedSurface(resSurface);
                        dir = transf.Invert().TransformVector(direction);
                        refSurface = transf.Invert().GetTransformedSurface(refSurf);
                    }

                    if (_drawDebugGraphics)
                    {
                        Teltazo.SolidsSharp.Core.Gfx.Erase();
                        Teltazo.SolidsSharp.Core.Gfx.Black();
                        resSurface.Draw();
                        Teltazo.SolidsSharp.Core.Gfx.Show();
                    }
                    
                    // Each brep's data uses that brep's own tolerance for interval comparisons.
                    BrepData brepData = new BrepData(brep.GetTolerance());
                    FillBrepData(brep, refSurface, resultSurf, dir, transf, brepData);
                    if (!brepData.IsEmpty)
                    {
                        Add(brepInstancePath, brepData);
                    }
                }
            }

            /// <summary>
            /// Only the first stored brep that overlaps is considered. If the new one is nearer,
            /// that entry is removed and the new one added. Otherwise the new one is discarded. The
            /// break leaves the loop right after the removal, before the enumeration continues over
            /// the changed dictionary.
            /// </summary>
            private void Add(GeometryTable.InstancePath brepInstance, BrepData brepData)
            {
                foreach (KeyValuePair<GeometryTable.InstancePath, BrepData> refData in _data.Where(x => x.Value.Intersects(brepData)))
                {
                    if (brepData.Distance < refData.Value.Distance)
                    {
                        _data.Remove(refData.Key);
                        break;
                    }
                    return;
                }
                // Dictionary.Add throws if this path is already stored and was not removed above.
                _data.Add(brepInstance, brepData);
            }

            public Dictionary<GeometryTable.InstancePath, BrepData>.Enumerator GetEnumerator()
            {
                return _data.GetEnumerator();
            }

            /// <summary>
            /// Returns null for a path that produced no faces or lost to a nearer overlapping brep.
            /// </summary>
            public BrepData? GetData(GeometryTable.InstancePath brepInstance)
            {
                return _data.TryGetValue(brepInstance, out var brepData) ? brepData : null;
            }
            /// <summary>
            /// Faces parallel to the brep's lead surface are skipped. Every vertex of a remaining
            /// face must hit the result surface, otherwise the whole face is dropped. The
            /// calculator then filters the collected faces.
            /// </summary>
            private void FillBrepData(Brep brep, Teltazo.SolidsSharp.Surface.IwSurface brepLeadSurf,
                Teltazo.SolidsSharp.Surface.IwSurface resSurface, Teltazo.SolidsSharp.Core.IwVector3d direction,
                TransformSRT transf, BrepData brepData)
            {
                foreach (Face face in brep.GetFaces())
                {
                    if (_drawDebugGraphics)
                    {
                        Teltazo.SolidsSharp.Core.Gfx.Green();
                        face.Draw(Teltazo.SolidsSharp.Brep.CurveDisplayType.EdgesOnly);
                        Teltazo.SolidsSharp.Core.Gfx.Show();
                    }
                    if (DetectionUtilities.SurfaceIsParallelTo(face.GetSurface(), brepLeadSurf, face.GetTolerance()).parallel)
                    {
                        continue;
                    }

                    FaceData faceData = new FaceData();
                    foreach (Vertex vertex in face.EnumerateVertices())
                    {
                        if (!TryAddVertexInfo(vertex, face, resSurface, direction, faceData, transf))
                        {
                            // A fresh FaceData is empty, so the IsEmpty check below skips the face
                            // and any partial vertex data is discarded.
                            faceData = new FaceData();
                            break;
                        }
                    }
                    
                    if(faceData.IsEmpty) continue;
                    brepData.InsertFaceData(face.GetIndex(), faceData);
                }

                if (!brepData.IsEmpty)
                {
                    _intersectionCalculator.RemoveUnwantedFaces(brepData);
                }
            }
            
            /// <summary>
            /// Returns false when the calculator reports no intersection for this vertex, which
            /// makes the caller drop the whole face.
            /// </summary>
            private bool TryAddVertexInfo(Vertex vertex, Face face, Teltazo.SolidsSharp.Surface.IwSurface resSurface,
                Teltazo.SolidsSharp.Core.IwVector3d direction, FaceData faceData, TransformSRT transf)
            {
                if (_drawDebugGraphics)
                {
                    Teltazo.SolidsSharp.Core.Gfx.Blue();
                    vertex.Draw();
                    Teltazo.SolidsSharp.Core.Gfx.Show();
                }
                var (isIntersection, dist, param) =
                    _intersectionCalculator.CalculateDistanceAndParameter(face, resSurface, vertex, direction, transf);
                if (!isIntersection) return false;
                faceData.AddVertexInfo(dist, param);
                return true;
            }
            
        }
    }
}
