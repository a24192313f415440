/*
 * Caches snap target data per geometry leaf: vertex points, edge midpoints, linear edges and
 * planar faces, all computed from the leaf's brep and keyed by the leaf id of an instance path.
 * GetSnapTargets fills a record lazily, computing only the requested categories that are still
 * null, and scores each target with a ScoreCalculator created for that call. Update drops records
 * whose geometry was removed or changed and, in high-effort mode, recomputes them for added or
 * changed products, which CreateFromModel also does for the whole model up front. Serialize and
 * DeserializeBinary store the records as a versioned binary stream that StageSave and Load move to
 * and from storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia
{
    public class SnapTargetsCache : DerivedDataSegment
    {
        /// <summary>
        /// Asynchronous predicate that decides whether snap targets are computed for an instance
        /// path; the model-wide passes below only call GetSnapTargets or check the cache for paths
        /// it accepts.
        /// </summary>
        public interface InstancePathFilter
        {
            Task<bool> DoAccept(GeometryTable.InstancePath path);
        }

        /// <summary>
        /// Accepts a path only when the geometry cache does not report it as probably tessellated;
        /// this is the filter that CreateFromModel, Update and CheckContent construct.
        /// </summary>
        public class NoTessellatedBrepFilter : InstancePathFilter
        {
            private readonly GeometryCache _geometryCache;

            public NoTessellatedBrepFilter(GeometryCache geometryCache)
            {
                _geometryCache = geometryCache;
            }

            public async Task<bool> DoAccept(GeometryTable.InstancePath path)
            {
                return !await _geometryCache.IsProbablyTessellated(path);
            }
        }

        /// <summary>
        /// Accepts a path when TypesUtilities classifies its product guid as a building frame
        /// element; it needs no awaiting, so the answer is wrapped in a completed task.
        /// </summary>
        public class BuildingFrameElementsFilter : InstancePathFilter
        {
            private readonly DeclarationTableState _declarations;

            public BuildingFrameElementsFilter(DeclarationTableState declarations)
            {
                _declarations = declarations;
            }

            public Task<bool> DoAccept(GeometryTable.InstancePath path)
            {
                return Task.FromResult(TypesUtilities.IsBuildingFrameElement(_declarations, path.ProductGuid));
            }
        }

        /// <summary>
        /// Combines filters with logical AND; the list is copied once at construction, and an empty
        /// list accepts every path because the result starts as true.
        /// </summary>
        public class AndAggregateFilter : InstancePathFilter
        {
            private readonly List<InstancePathFilter> _filters;

            public AndAggregateFilter(IEnumerable<InstancePathFilter> filters)
            {
                _filters = filters.ToList();
            }

            public async Task<bool> DoAccept(GeometryTable.InstancePath path)
            {
                bool ret = true;
                // The non-short-circuiting &= means every filter is awaited in turn, even after
                // one has already rejected the path.
                foreach (InstancePathFilter filter in _filters)
                    ret &= await filter.DoAccept(path);
                return ret;
            }
        }

        public const string FILE_NAME = "SnapTargetsCache.bin";
        /// <summary>
        /// DeserializeBinary rejects any stream whose leading version differs from this value, so
        /// data written under another value cannot be loaded.
        /// </summary>
        public const ushort CURRENT_FILE_VERSION = 6;

        /// <summary>
        /// Snap data for one leaf. A null list means that category has not been computed yet, while
        /// an empty list means it was computed and nothing qualified. Being a struct, every `with`
        /// in GetSnapTargets yields a copy that has to be written back into _records.
        /// </summary>
        private struct CacheRecord
        {
            public List<PointOnEdgeSnapTarget.BrepLocalData> VertexSnaps { get; set; }

            public List<PointOnEdgeSnapTarget.BrepLocalData> MidEdgeSnaps { get; set; }

            public List<LinearEdgeSnapTarget.BrepLocalData> LinearEdgeSnaps { get; set; }

            public List<PlanarFaceSnapTarget.BrepLocalData> PlanarFaceSnaps { get; set; }

            /// <summary>
            /// Writes the four lists in the fixed order vertex, mid-edge, linear-edge, planar-face;
            /// each is a bool presence flag followed, only when present, by an int count and the
            /// items, so a null list survives a round trip as "not computed".
            /// </summary>
            public void Serialize(BinaryWriter writer)
            {
                void WriteList<T>(int? numberOfSnapTargets, IEnumerable<T> snapTargets, Action<T> serialize)
                {
                    writer.Write(numberOfSnapTargets.HasValue);
                    if (!numberOfSnapTargets.HasValue)
                        return;
                    writer.Write(numberOfSnapTargets.Value);
                    foreach (T snapTarget in snapTargets)
                        serialize(snapTarget);
                }

                WriteList(VertexSnaps?.Count, VertexSnaps, snapTarget => snapTarget.Serialize(writer));
                WriteList(MidEdgeSnaps?.Count, MidEdgeSnaps, snapTarget => snapTarget.Serialize(writer));
                WriteList(LinearEdgeSnaps?.Count, LinearEdgeSnaps, snapTarget => snapTarget.Serialize(writer));
                WriteList(PlanarFaceSnaps?.Count, PlanarFaceSnaps, snapTarget => snapTarget.Serialize(writer));
            }

            /// <summary>
            /// Reads the layout written by Serialize in the same order; changing either side
            /// without the other misaligns every following byte in the stream.
            /// </summary>
            public static CacheRecord Deserialize(BinaryReader reader)
            {
                List<T> ReadList<T>(Func<BinaryReader, T> snapTargetDeserializer)
                {
                    bool hasList = reader.ReadBoolean();
                    if (!hasList)
                        return null;
                    int listCount = reader.ReadInt32();
                    // Capacity is preallocated from the stored count, and the post-decrement loop
                    // reads exactly that many items, for example three items for a count of 3 and
                    // none for 0.
                    List<T> ret = new List<T>(listCount);
                    while (listCount-- > 0)
                        ret.Add(snapTargetDeserializer(reader));
                    return ret;
                }

                return new CacheRecord
                    {
                        VertexSnaps = ReadList(reader => PointOnEdgeSnapTarget.BrepLocalData.Deserialize(reader)),
                        MidEdgeSnaps = ReadList(reader => PointOnEdgeSnapTarget.BrepLocalData.Deserialize(reader)),
                        LinearEdgeSnaps = ReadList(reader => LinearEdgeSnapTarget.BrepLocalData.Deserialize(reader)),
                        PlanarFaceSnaps = ReadList(reader => PlanarFaceSnapTarget.BrepLocalData.Deserialize(reader))
                    };
            }
        }

        /// <summary>
        /// Starts with no records; the flag only controls whether Update recomputes changed
        /// geometry.
        /// </summary>
        public SnapTargetsCache(bool highEffortUpdate = false)
        {
            _highEffortUpdate = highEffortUpdate;
        }

        /// <summary>
        /// In high-effort mode the cache is filled for every product in an unrestricted ScopeFilter
        /// before it is returned; otherwise it starts empty and is filled on demand by
        /// GetSnapTargets.
        /// </summary>
        public static async Task<SnapTargetsCache> Create(Model model, bool highEffort)
        {
            return highEffort ?
                await CreateFromModel(model, new ScopeFilter(), highEffort) :
                new SnapTargetsCache(highEffort);
        }

        /// <summary>
        /// For each IfcProduct in scope, collects its instance paths including aggregates, and for
        /// every path the tessellation filter accepts calls GetSnapTargets with all types, keeping
        /// only the side effect of populating the records.
        /// </summary>
        public static async Task<SnapTargetsCache> CreateFromModel(Model model, ScopeFilter scopeFilter, bool highEffort = false)
        {
            GeometryCache geometryCache = await model.GetGeometryCache();
            NoTessellatedBrepFilter instancePathFilter = new NoTessellatedBrepFilter(geometryCache);

            SnapTargetsCache ret = new SnapTargetsCache(highEffort);
            DeclarationTableState declarations = await model.GetDeclarationTable();
            RelationTableState relations = await model.GetRelationTable();
            IEnumerable<QGuid> productsInScope = declarations.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcProduct, scopeFilter);
            foreach (QGuid product in productsInScope)
            {
                GeometryTable geometryTable = await model.GetGeometry();
                List<GeometryTable.InstancePath> instancePaths =
                    await CalculationUtilities.CollectInstancePathsWithAggregates(product, geometryTable, relations, scopeFilter);

                foreach (GeometryTable.InstancePath instancePath in instancePaths)
                {
                    // The returned targets are discarded; the call is made so that all four
                    // categories are stored for the leaf.
                    if (await instancePathFilter.DoAccept(instancePath))
                        await ret.GetSnapTargets(instancePath, SnapPointsTypeFlags.All);
                }
            }

            return ret;
        }

        /// <summary>
        /// True only when some geometry was removed or changed; additions alone cannot make an
        /// existing record stale, so they need no invalidation.
        /// </summary>
        public static bool NeedsUpdate(in BidirectionalModification bidirectionalModification)
        {
            return bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged.Any();
        }

        /// <summary>
        /// Works in two phases: records for removed or changed geometry are dropped first, then,
        /// only in high-effort mode, added or changed products are recomputed. Dropping first makes
        /// sure changed leaves start from an empty record rather than keeping their old lists.
        /// </summary>
        public override async Task Update(Model model, BidirectionalModification bidirectionalModification)
        {
            if (NeedsUpdate(bidirectionalModification))
            {
                HashSet<QGuid> toRemove = bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged.ToHashSet();
                GeometryTable geometryTable = await model.GetGeometry();
                HashSet<uint> leafIndicesToRemove = new HashSet<uint>();
                // Records are keyed by leaf id, not by guid, so each affected guid is expanded
                // into the leaf ids of its instance paths in the current geometry table; the set
                // removes duplicates shared by several paths.
                foreach (QGuid guid in toRemove)
                foreach (GeometryTable.InstancePath instancePath in await GeometryTableQuery.CollectInstancePaths(geometryTable, guid))
                    leafIndicesToRemove.Add(instancePath.Leaf().Id);
                // Removing a leaf id that has no record does nothing.
                foreach (uint leafIndexToRemove in leafIndicesToRemove)
                    _records.Remove(leafIndexToRemove);
            }

            if (DoHighEffortUpdate())
            {
                GeometryCache geometryCache = await model.GetGeometryCache();
                NoTessellatedBrepFilter instancePathFilter = new NoTessellatedBrepFilter(geometryCache);

                // Runs even when NeedsUpdate is false, so purely added geometry still gets records
                // in high-effort mode.
                HashSet<QGuid> toUpdate = bidirectionalModification.Forward.GeometryTableModifications.GeometryModifications.AddedOrChanged.ToHashSet();
                RelationTableState relations = await model.GetRelationTable();
                foreach (QGuid product in toUpdate)
                {
                    GeometryTable geometryTable = await model.GetGeometry();
                    // Each product is expanded with a fresh unrestricted ScopeFilter, unlike
                    // CreateFromModel, which uses the caller's filter.
                    ScopeFilter scopeFilter = new ScopeFilter();
                    List<GeometryTable.InstancePath> instancePaths =
                        await CalculationUtilities.CollectInstancePathsWithAggregates(product, geometryTable, relations, scopeFilter);

                    foreach (GeometryTable.InstancePath instancePath in instancePaths)
                    {
                        if (await instancePathFilter.DoAccept(instancePath))
                            await GetSnapTargets(instancePath, SnapPointsTypeFlags.All);
                    }
                }
            }
        }

        /// <summary>
        /// Returns "ok" when every instance path accepted by the tessellation filter has a record,
        /// or a message at the first path without one; it checks only that a record exists, not
        /// which categories it holds.
        /// </summary>
        public async Task<string> CheckContent(Model model)
        {
            DeclarationTableState declarations = await model.GetDeclarationTable();
            RelationTableState relations = await model.GetRelationTable();
            GeometryTable geometryTable = await model.GetGeometry();
            GeometryCache geometryCache = await model.GetGeometryCache();
            ScopeFilter scopeFilter = new ScopeFilter();
            NoTessellatedBrepFilter instancePathFilter = new NoTessellatedBrepFilter(geometryCache);

            IEnumerable<QGuid> productsInScope = declarations.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcProduct, scopeFilter);
            foreach (QGuid product in productsInScope)
            {
                List<GeometryTable.InstancePath> instancePaths =
                    await CalculationUtilities.CollectInstancePathsWithAggregates(product, geometryTable, relations, scopeFilter);

                foreach (GeometryTable.InstancePath instancePath in instancePaths)
                {
                    if (await instancePathFilter.DoAccept(instancePath) && !HasCachedSnapTargets(instancePath))
                        return "Not all snap targets known";
                }
            }

            return "ok";
        }

        /// <summary>
        /// Layout: ushort version, int record count, then for each record its uint leaf id followed
        /// by the record's four optional lists.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(CURRENT_FILE_VERSION);
            writer.Write(_records.Count);
            foreach ((uint id, CacheRecord record) in _records)
            {
                writer.Write(id);
                record.Serialize(writer);
            }
        }

        /// <summary>
        /// The stream obtained from the provider is disposed once deserialization returns or
        /// throws.
        /// </summary>
        public static async Task<SnapTargetsCache> Load(ModelDataProvider modelDataProvider, GeometryTable geometryTable, bool highEffortUpdate = false)
        {
            using Stream stream = await modelDataProvider.SnapTargetsCache();
            return DeserializeBinary(stream, geometryTable, highEffortUpdate);
        }

        public static SnapTargetsCache DeserializeBinary(Stream stream, GeometryTable geometryTable, bool highEffortUpdate = false)
        {
            using BinaryReader reader = new BinaryReader(stream);

            ushort version = reader.ReadUInt16();
            // Any other version fails immediately instead of reading data whose layout may differ.
            if (version != CURRENT_FILE_VERSION)
                throw new InvalidDataException($"{FILE_NAME} has no valid file version.");

            SnapTargetsCache result = new SnapTargetsCache(highEffortUpdate);

            int recordCount = reader.ReadInt32();
            while (recordCount-- > 0)
            {
                uint id = reader.ReadUInt32();
                CacheRecord record = CacheRecord.Deserialize(reader);
                // Dictionary.Add throws if the stream contains the same leaf id twice.
                result._records.Add(id, record);
            }

            return result;
        }

        /// <summary>
        /// Serializes into memory first and stages the complete byte array under the storage path
        /// derived from versionId.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId)
        {
            using MemoryStream memoryStream = new MemoryStream();
            using BinaryWriter writer = new BinaryWriter(memoryStream);
            Serialize(writer);
            storage.StageDataForWrite(StoragePaths.SnapTargetsCache(versionId), memoryStream.ToArray());
        }

        /// <summary>
        /// Computes the scores attached to snap targets, memoizing edge lengths and area scores per
        /// edge object. GetSnapTargets creates one per call, so the caches only live for the
        /// computation on a single brep.
        /// </summary>
        private class ScoreCalculator
        {
            private Dictionary<IwEdge, double> _lengthCache = new Dictionary<IwEdge, double>();
            private Dictionary<IwEdge, double> _edgeAreaScoreCache = new Dictionary<IwEdge, double>();
            private Dictionary<IwPolyEdge, double> _polyEdgeAreaScoreCache = new Dictionary<IwPolyEdge, double>();
            /// <summary>
            /// Scratch list reused by the poly-edge score to avoid allocating on each call.
            /// </summary>
            private List<IwPolyEdge> _tempListOfRadials = new List<IwPolyEdge>();

            /// <summary>
            /// Brep edge lengths are approximated once per edge and then served from the cache.
            /// </summary>
            private double GetLength(IwEdge edge)
            {
                if (!_lengthCache.TryGetValue(edge, out double value))
                {
                    value = new Edge(edge).ApproximateLength(7);
                    _lengthCache.Add(edge, value);
                }

                return value;
            }

            /// <summary>
            /// Dispatches on the underlying edge kind: brep edges go through the cache, poly edges
            /// are measured directly, and anything else counts as length 0.
            /// </summary>
            private double GetLength(Edge edge)
            {
                return edge.GetFirst() is IwEdge brepEdge ? GetLength(brepEdge) :
                    edge.GetFirst() is IwPolyEdge polyEdge ? polyEdge.Length() :
                    0;
            }

            /// <summary>
            /// Scores a vertex as the product of its two shortest incident edges. Example: lengths
            /// 5, 2, 3 start as l1=5, l2=2, swap to 2 and 5, then 3 replaces l2, giving 6. No edges
            /// gives 0, and a single edge of length 4 gives 16.
            /// </summary>
            public double GetVertexAreaScore(Vertex vertex)
            {
                using IEnumerator<Edge> enumerator = vertex.EnumerateEdges().GetEnumerator();

                if (!enumerator.MoveNext())
                    return 0;

                double l1 = GetLength(enumerator.Current);

                if (!enumerator.MoveNext())
                    return l1 * l1;

                double l2 = GetLength(enumerator.Current);

                if (l2 < l1)
                    (l1, l2) = (l2, l1);

                while (enumerator.MoveNext())
                {
                    double l = GetLength(enumerator.Current);
                    if (l < l1)
                    {
                        l2 = l1;
                        l1 = l;
                    }
                    else if (l < l2)
                        l2 = l;
                }

                return l1 * l2;
            }

            /// <summary>
            /// Scores a brep edge as its length times the shortest neighbouring edge found over all
            /// its edgeuses, where each use contributes the shorter of its CCW and CW neighbours.
            /// Example: length 10 with uses whose neighbours are (3, 4) and (2, 6) gives widths 3
            /// and 2, so 20. An edge with no edgeuses scores 0.
            /// </summary>
            private double GetEdgeAreaScore(IwEdge edge)
            {
                if (!_edgeAreaScoreCache.TryGetValue(edge, out double value))
                {
                    double length = GetLength(edge);
                    double? faceOrientedWidth = null;
                    foreach (IwEdgeuse edgeuse in edge.EnumerateEdgeuses())
                    {
                        double adjacentEdgeLength = Math.Min(GetLength(edgeuse.CCWEdgeuse.Edge), GetLength(edgeuse.CWEdgeuse.Edge));
                        if (!faceOrientedWidth.HasValue || adjacentEdgeLength < faceOrientedWidth.Value)
                            faceOrientedWidth = adjacentEdgeLength;
                    }

                    value = faceOrientedWidth.HasValue ? faceOrientedWidth.Value * length : 0;
                    _edgeAreaScoreCache.Add(edge, value);
                }

                return value;
            }

            /// <summary>
            /// Same scoring as for brep edges, using each radial's next and previous list nodes as
            /// the neighbours; wire edges score 0. The value is stored for every radial collected,
            /// so the sibling poly edges of this edge hit the cache later.
            /// </summary>
            private double GetEdgeAreaScore(IwPolyEdge edge)
            {
                if (!_polyEdgeAreaScoreCache.TryGetValue(edge, out double value))
                {
                    // The scratch list may still hold radials from the previous call and must be
                    // cleared before reuse.
                    _tempListOfRadials.Clear();
                    foreach (IwPolyEdge poly in edge.EnumerateAllRadials())
                        _tempListOfRadials.Add(poly);

                    if (edge.IsWire())
                        value = 0; // Ignore area ratios for wire edges
                    else
                    {
                        double length = edge.Length();
                        double? faceOrientedWidth = null;
                        foreach (IwPolyEdge radial in _tempListOfRadials)
                        {
                            double adjacentEdgeLength = Math.Min(radial.NextListNode.Length(), radial.PreviousListNode.Length());
                            if (!faceOrientedWidth.HasValue || adjacentEdgeLength < faceOrientedWidth.Value)
                                faceOrientedWidth = adjacentEdgeLength;
                        }

                        value = faceOrientedWidth.HasValue ? faceOrientedWidth.Value * length : 0;
                    }

                    foreach (IwPolyEdge poly in _tempListOfRadials)
                        _polyEdgeAreaScoreCache.Add(poly, value);
                }

                return value;
            }

            public double GetEdgeAreaScore(Edge edge)
            {
                return edge.GetFirst() is IwEdge brepEdge ? GetEdgeAreaScore(brepEdge) :
                    edge.GetFirst() is IwPolyEdge polyEdge ? GetEdgeAreaScore(polyEdge) :
                    0;
            }

            /// <summary>
            /// Face score is the approximate area; a null area is treated as a non-planar face and
            /// throws, which GetSnapTargets catches, so the whole call returns no targets.
            /// </summary>
            public double GetFaceAreaScore(Face face)
            {
                return face.ApproximateArea(7) ?? throw new InvalidOperationException("Face must be planar for snap targets.");
            }
        }

        /// <summary>
        /// One target per vertex, each identified by the vertex's brep index as a Vertex subentity
        /// and carrying its point and area score.
        /// </summary>
        private static List<PointOnEdgeSnapTarget.BrepLocalData> GetVertexSnapTargets(Brep brep, ScoreCalculator scoreCalculator)
        {
            List<PointOnEdgeSnapTarget.BrepLocalData> vertexSnaps = new List<PointOnEdgeSnapTarget.BrepLocalData>();

            foreach ((Vertex vertex, int index) in brep.EnumerateVerticesWithIndices())
            {
                IwVector3d point = vertex.GetPoint();
                GeometryTable.SubentId subentId = new GeometryTable.SubentId(index, GeometryTable.SubentId.EType.Vertex);
                double score = scoreCalculator.GetVertexAreaScore(vertex);
                vertexSnaps.Add(new PointOnEdgeSnapTarget.BrepLocalData(subentId, point, score));
            }

            return vertexSnaps;
        }

        /// <summary>
        /// Only edges for which TopologyAnalysis returns a start and end point produce targets;
        /// curved edges are skipped. Both outputs share the subentity id and score, the midpoint is
        /// evaluated at edge parameter 0.5, and a null list is simply not filled.
        /// </summary>
        private static void GetEdgeSnapTargets(Brep brep, ScoreCalculator scoreCalculator, List<PointOnEdgeSnapTarget.BrepLocalData> midEdges = null, List<LinearEdgeSnapTarget.BrepLocalData> linearEdges = null)
        {
            if (linearEdges == null && midEdges == null)
                return;

            foreach ((Edge edge, int index) in brep.EnumerateEdgesWithIndices())
            {
                if (TopologyAnalysis.GetLinearEdge(edge, TransformSRT.Identity()) is (IwVector3d start, IwVector3d end))
                {
                    GeometryTable.SubentId subentId = new GeometryTable.SubentId(index, GeometryTable.SubentId.EType.Edge);
                    double edgeAreaScore = scoreCalculator.GetEdgeAreaScore(edge);
                    linearEdges?.Add(new LinearEdgeSnapTarget.BrepLocalData(subentId, start, end, edgeAreaScore));
                    midEdges?.Add(new PointOnEdgeSnapTarget.BrepLocalData(subentId, edge.EvaluatePoint(0.5), edgeAreaScore));
                }
            }
        }

        /// <summary>
        /// Evaluates the face's surface at the four corners of a UV domain, in the order (min u,
        /// min v), (min u, max v), (max u, min v), (max u, max v). Brep faces use the face's own UV
        /// domain, while poly faces borrow a pooled surface whose checkout is disposed after use
        /// and use its natural domain; any other face kind throws.
        /// </summary>
        private static void GetFaceOutline(Face face, out IwVector3d v1, out IwVector3d v2, out IwVector3d v3, out IwVector3d v4)
        {
            switch (face.Get())
            {
                case IwFace brepFace:
                    IwExtent2d domain = brepFace.UVDomain;
                    v1 = brepFace.Surface.EvaluatePoint(domain.Min);
                    v2 = brepFace.Surface.EvaluatePoint(new(domain.Min.x, domain.Max.y));
                    v3 = brepFace.Surface.EvaluatePoint(new(domain.Max.x, domain.Min.y));
                    v4 = brepFace.Surface.EvaluatePoint(domain.Max);
                    break;
                case IwPolyFace polyFace:
                    using (ManagedObjectPool.Checkout poolCheckout = face.GetPooledSurface(true, out IwSurface surface))
                    {
                        IwExtent2d uvDomain = surface.NaturalUVDomain;
                        v1 = surface.EvaluatePoint(uvDomain.Min);
                        v2 = surface.EvaluatePoint(new(uvDomain.Min.x, uvDomain.Max.y));
                        v3 = surface.EvaluatePoint(new(uvDomain.Max.x, uvDomain.Min.y));
                        v4 = surface.EvaluatePoint(uvDomain.Max);
                    }

                    break;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only faces that TopologyAnalysis reports as planar get a target, carrying the plane
        /// origin and normal, the four outline corners and the area score.
        /// </summary>
        private List<PlanarFaceSnapTarget.BrepLocalData> GetPlanarFaceSnapTargets(Brep brep, ScoreCalculator scoreCalculator)
        {
            List<PlanarFaceSnapTarget.BrepLocalData> planarFaceSnaps = new List<PlanarFaceSnapTarget.BrepLocalData>();

            foreach ((Face face, int index) in brep.EnumerateFacesWithIndices())
            {
                if (TopologyAnalysis.GetPlanarFace(face, TransformSRT.Identity()) is (IwVector3d origin, IwVector3d normal))
                {
                    GetFaceOutline(face, out IwVector3d v1, out IwVector3d v2, out IwVector3d v3, out IwVector3d v4);
                    GeometryTable.SubentId subentId = new GeometryTable.SubentId(index, GeometryTable.SubentId.EType.Face);
                    double faceAreaScore = scoreCalculator.GetFaceAreaScore(face);

                    // The outline corners are stored as single-precision vectors, while origin and
                    // normal keep their original type.
                    planarFaceSnaps.Add(new PlanarFaceSnapTarget.BrepLocalData(subentId, origin, normal, new IwVector3f(v1), new IwVector3f(v2), new IwVector3f(v3), new IwVector3f(v4), faceAreaScore));
                }
            }

            return planarFaceSnaps;
        }

        /// <summary>
        /// True as soon as any record exists for the leaf, even if some of its categories are still
        /// null.
        /// </summary>
        public bool HasCachedSnapTargets(GeometryTable.InstancePath instancePath)
        {
            uint recordKey = instancePath.Leaf().Id;
            return _records.ContainsKey(recordKey);
        }

        /// <summary>
        /// Returns the requested snap targets for an instance path, computing and storing only the
        /// categories that are requested and still missing in the leaf's record. All paths that
        /// share a leaf id share one record.
        /// </summary>
        public async Task<IEnumerable<ISnapTarget>> GetSnapTargets(
            GeometryTable.InstancePath instancePath,
            SnapPointsTypeFlags requestedTypes)
        {
            uint recordKey = instancePath.Leaf().Id;
            // A leaf without a record starts from a default struct, in which all four lists are
            // null.
            CacheRecord record = _records.TryGetValue(recordKey, out CacheRecord cacheRecord) ? cacheRecord : new CacheRecord();

            ScoreCalculator scoreCalculator = new ScoreCalculator();
            try
            {
                async Task<Brep> LoadBrep() => (await instancePath.GetBrep()).Brep;

                // The brep is wrapped as an async value built from a generator, so a request that
                // is fully answered from the cache does not need to obtain it.
                IAsyncValue<Brep> brep = AsyncValues.CreateFromGenerator(LoadBrep);

                // A category is computed only when it is requested and not yet stored, so an empty
                // stored list is never recomputed.
                if (requestedTypes.HasFlag(SnapPointsTypeFlags.eVertex) && record.VertexSnaps == null)
                    record = record with { VertexSnaps = GetVertexSnapTargets(await brep.Get(), scoreCalculator) };

                bool calculateMidEdges = requestedTypes.HasFlag(SnapPointsTypeFlags.eMidEdge) && record.MidEdgeSnaps == null;
                bool calculateLinearEdges = requestedTypes.HasFlag(SnapPointsTypeFlags.eLinearEdge) && record.LinearEdgeSnaps == null;
                // Mid-edge and linear-edge targets come from the same pass over the edges, so one
                // traversal fills whichever of the two is missing.
                if (calculateMidEdges || calculateLinearEdges)
                {
                    List<PointOnEdgeSnapTarget.BrepLocalData> midEdges = calculateMidEdges ? new List<PointOnEdgeSnapTarget.BrepLocalData>() : null;
                    List<LinearEdgeSnapTarget.BrepLocalData> linearEdges = calculateLinearEdges ? new List<LinearEdgeSnapTarget.BrepLocalData>() : null;
                    GetEdgeSnapTargets(await brep.Get(), scoreCalculator, midEdges, linearEdges);
                    if (calculateMidEdges)
                        record = record with { MidEdgeSnaps = midEdges };
                    if (calculateLinearEdges)
                        record = record with { LinearEdgeSnaps = linearEdges };
                }

                if (requestedTypes.HasFlag(SnapPointsTypeFlags.ePlanarFace) && record.PlanarFaceSnaps == null)
                    record = record with { PlanarFaceSnaps = GetPlanarFaceSnapTargets(await brep.Get(), scoreCalculator) };
            }
            catch (Exception e)
            {
                // Any failure while loading the brep or computing targets is logged at debug level
                // and yields an empty result without storing anything, so categories computed
                // earlier in this call are discarded and a later call tries again.
                QLog.NamedScope(QLogArea.DataOperations, "SnapTargetsCache.GetSnapTargets");
                QLog.LogDebug()?.Message($"Calculation of snap targets for [InstancePath: {instancePath}] failed with exception: {e.Message}");
                return Enumerable.Empty<ISnapTarget>();
            }

            // The record is a struct copy, so the updated value must be written back for the cache
            // to keep it.
            _records[recordKey] = record;

            // After the steps above, every requested category is non-null in the record. The
            // result is a lazy concatenation in the order vertex, mid-edge, linear edge, planar
            // face, and each enumeration creates new snap target objects.
            IEnumerable<ISnapTarget> ret = Enumerable.Empty<ISnapTarget>();
            if (requestedTypes.HasFlag(SnapPointsTypeFlags.eVertex))
                ret = ret.Concat(record.VertexSnaps.Select(data => (ISnapTarget)new PointOnEdgeSnapTarget(instancePath, data)));
            if (requestedTypes.HasFlag(SnapPointsTypeFlags.eMidEdge))
                ret = ret.Concat(record.MidEdgeSnaps.Select(data => (ISnapTarget)new PointOnEdgeSnapTarget(instancePath, data)));
            if (requestedTypes.HasFlag(SnapPointsTypeFlags.eLinearEdge))
                ret = ret.Concat(record.LinearEdgeSnaps.Select(data => (ISnapTarget)new LinearEdgeSnapTarget(instancePath, data)));
            if (requestedTypes.HasFlag(SnapPointsTypeFlags.ePlanarFace))
                ret = ret.Concat(record.PlanarFaceSnaps.Select(data => (ISnapTarget)new PlanarFaceSnapTarget(instancePath, data)));
            return ret;
        }

        /// <summary>
        /// Lets the surrounding derived-data machinery see whether Update also recomputes added or
        /// changed geometry.
        /// </summary>
        public override bool DoHighEffortUpdate()
        {
            return _highEffortUpdate;
        }

        private bool _highEffortUpdate = false;

        /// <summary>
        /// Records keyed by the leaf id of an instance path.
        /// </summary>
        private Dictionary<uint, CacheRecord> _records = new Dictionary<uint, CacheRecord>();
    }
}
