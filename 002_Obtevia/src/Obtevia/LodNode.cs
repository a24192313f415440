/*
 * Builds and stores a level-of-detail tree in which each LodNode holds a MaterialMeshData and a
 * parent's mesh can be produced by merging its children's meshes and halving accuracy until the
 * complexity fits a limit. The extension methods answer questions over sets of nodes, such as
 * summed complexity, best accuracy, joint bounds, a two-way spatial split or a bounded "detailed"
 * cut through a subtree. LodNodePrefetcher keeps a per-node callback that asks a mesh provider to
 * prefetch a node's mesh file. LodTree writes the tree depth-first to a versioned binary stream,
 * children before their parent, and rebuilds it in the same order, indexing the geometry reference
 * nodes by part id.
 */
using Obtevia.MeshModel;
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Obtevia
{
    public class LodNode : IEquatable<LodNode>
    {
        /// <summary>
        /// Shared by reference with any node made through Clone, so compressing one node's mesh
        /// data affects the other.
        /// </summary>
        public readonly MaterialMeshData MeshData;

        /// <summary>
        /// Set by the constructor of whichever node later receives this node in its children list;
        /// null marks a root.
        /// </summary>
        public LodNode Parent;
        /// <summary>
        /// Null for a leaf; an empty list is also possible, in which case HasChildren is true while
        /// ChildCount is 0.
        /// </summary>
        public readonly IList<LodNode> Children;

        public bool HasChildren => Children != null;

        public int ChildCount
        {
            get
            {
                if (Children == null) return 0;
                return Children.Count;
            }
        }

        /// <summary>
        /// Walks up recursively through Parent links, so the cost grows with the node's depth.
        /// </summary>
        public LodNode Root => (Parent != null) ? Parent.Root : this;

        public void Compress()
        {
            MeshData.Compress();
        }

        //Although all nodes stored in memory only contain a pointer to their parents,
        //parents always have a hard pointer to their children.
        //This means that nodes that are not being used will eventually be destroyed.
        public IEnumerable<LodNode> AncesterPathToRoot
        {
            // Yields the parent first and the root last; the node itself is never yielded, so a
            // root yields nothing.
            get
            {
                LodNode node = this;
                while (node.Parent != null)
                {
                    yield return node.Parent;
                    node = node.Parent;
                }
            }
        }

        /// <summary>
        /// Counts Parent links, so a root is level 0 and its children are level 1.
        /// </summary>
        public int Level
        {
            get
            {
                int count = 0;
                LodNode node = this;
                while (node.Parent != null)
                {
                    ++count;
                    node = node.Parent;
                }
                return count;
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one registers a prefetch callback for the new node with
        /// the same provider and file name, which StartPrefetch later uses while the mesh is not
        /// yet ready.
        /// </summary>
        public static LodNode Create(ObjectProvider<MaterialMeshValue> meshProvider, string filename, Transformation meshTransformation, in float accuracyValue, in IList<LodNode> children, in int complexityValue)
        {
            MaterialMeshData node = MaterialMeshData.Create(meshProvider, filename, meshTransformation, accuracyValue, children, complexityValue);
            LodNode result = new LodNode(children, node);
            LodNodePrefetcher.AddPrefetch(result, meshProvider, filename);
            return result;
        }

        public static LodNode Create(in MaterialMesh meshValue, in float accuracyValue, in IList<LodNode> children, in int complexityValue)
        {
            MaterialMeshData node = MaterialMeshData.Create(meshValue, accuracyValue, children, complexityValue);
            return new LodNode(children, node);
        }

        public static LodNode Create(in int maxComplexity, in IList<LodNode> children, bool performOcclusionChecks = false)
        {
            MaterialMeshData node = MaterialMeshData.Create(maxComplexity, children, performOcclusionChecks);
            return new LodNode(children, node);
        }

        /// <summary>
        /// Shares the given node's MeshData and, through the constructor, reparents every given
        /// child to the clone.
        /// </summary>
        public static LodNode Clone(IList<LodNode> children, LodNode node)
        {
            return new LodNode(children, node.MeshData);
        }

        /// <summary>
        /// Returns a factory rather than a mesh: each call awaits every child's mesh, skips missing
        /// ones, merges the rest and then halves accuracy step by step until complexity is at most
        /// maxComplexity. If the merge yields null, the factory yields null.
        /// </summary>
        public static Func<Task<MaterialMesh>> SetupMeshFromChildren(int maxComplexity, IList<LodNode> children, bool performOcclusionChecks)
        {
            return async () =>
            {
                List<MaterialMesh> childMeshes = new List<MaterialMesh>();
                foreach (var child in children)
                {
                    var childMesh = await child.MeshData.GetMesh();
                    if (childMesh != null)
                        childMeshes.Add(childMesh);
                    // Yielding after each child keeps a long merge of many children from holding
                    // the thread.
                    await TaskYielder.Yield(false);
                }
                var mesh = MaterialMesh.Merge(childMeshes, performOcclusionChecks);
                if (mesh != null)
                {
                    await TaskYielder.Yield(false);
                    var complexity = mesh.Complexity;
                    // For example, with maxComplexity 500 and a merged complexity of 2000,
                    // HalveAccuracy is applied again after every result still above 500, and the
                    // first result at or below 500 is returned.
                    while (complexity > maxComplexity)
                    {
                        var halved = MaterialMesh.HalveAccuracy(mesh);
                        if (halved == null)
                        {
                            //deze situatie kan zich voordoen als een mesh volgens de voorgeschreven techniek is geconstrueerd (MaterialMesh.Create())
                            //Dit betekent dat de plank helemaal dicht is geworden, er is niets meer aan te halveren, dus we kunnen ook niet meer op complexity werken.
                            //De volgende mesh is meteen die met complexity 0
                            return mesh;
                        }
                        mesh = halved;
                        complexity = mesh.Complexity;
                    }
                    return mesh;
                }
                else
                {
                    return null;
                }
            };
        }

        /// <summary>
        /// A missing mesh reports float.MaxValue, the least accurate value, because lower values
        /// count as more accurate in HasMoreAccurateDescendants and BestAccuracy.
        /// </summary>
        public static Func<Task<float>> SetupAccuracyFromMesh(IAsyncValue<MaterialMesh> mesh)
        {
            return async () =>
            {
                var meshValue = await mesh.Get();
                if (meshValue == null) return float.MaxValue;
                return Math.Abs(meshValue.Scale);
            };
        }

        /// <summary>
        /// A missing mesh reports complexity 0, so it adds nothing to ComplexityCount or
        /// ComplexityBiggerThen.
        /// </summary>
        public static Func<Task<int>> SetupComplexityFromMesh(IAsyncValue<MaterialMesh> mesh)
        {
            return async () =>
            {
                var meshValue = await mesh.Get();
                if (meshValue == null) return 0;
                return meshValue.Complexity;
            };
        }

        /// <summary>
        /// Assigning Parent here is what links the tree; nodes are built bottom-up, so children
        /// must exist before their parent.
        /// </summary>
        protected LodNode(in IList<LodNode> children, in MaterialMeshData meshData)
        {
            Parent = null;
            Children = children;
            MeshData = meshData;
            if (Children != null)
            {
                foreach (var child in Children)
                    child.Parent = this;
            }
        }

        /// <summary>
        /// LodNode defines no operator here, so == compares references and two nodes are equal only
        /// when they are the same object.
        /// </summary>
        public bool Equals(LodNode that)
        {
            return this == that;
        }
    }

    public static class LodNodeExtensions
    {
        /// <summary>
        /// Checks every direct child against this node's accuracy before descending into any
        /// grandchild. A leaf or an empty children list gives false.
        /// </summary>
        public static async Task<bool> HasMoreAccurateDescendants(this LodNode node)
        {            
            if (!node.HasChildren) return false;
            var nodeAccuracy = await node.MeshData.GetAccuracy();
            foreach (var child in node.Children)
            {
                var childAccuracy = await child.MeshData.GetAccuracy();
                if (childAccuracy < nodeAccuracy) return true;
            }
            foreach (var child in node.Children)
            {
                if (await child.HasMoreAccurateDescendants()) return true;
            }
            return false;
        }

        public static async Task<int> ComplexityCount(this IEnumerable<LodNode> nodes)
        {
            int result = 0;
            foreach (var node in nodes)
            {
                result += await node.MeshData.GetComplexity();
            }
            return result;
        }

        /// <summary>
        /// Stops reading complexities as soon as the running sum exceeds count. For example, with
        /// count 100 and complexities 60, 50, 30, it returns true after the second node without
        /// asking the third.
        /// </summary>
        public static async Task<bool> ComplexityBiggerThen(this IEnumerable<LodNode> nodes, int count)
        {
            int result = 0;
            foreach (var node in nodes)
            {
                result += await node.MeshData.GetComplexity();
                if (result > count) return true; 
            }
            return false;
        }

        /// <summary>
        /// Splits the nodes in two along the longest side of their joint bounds, at the median of
        /// the nodes' bound centres. Two or more nodes always give two non-empty halves; fewer
        /// nodes come back as one part.
        /// </summary>
        public static List<List<LodNode>> BitreePartitioning(this List<LodNode> nodes)
        {
            if (nodes.Count < 2) return new List<List<LodNode>> { new List<LodNode>(nodes) };

            // Ties between sides favour X, then Y, so a cube splits along X.
            var size = nodes.Bounds().Size;
            Func<Vector3Double, double> axis = size.X >= size.Y && size.X >= size.Z ? c => c.X
                : size.Y >= size.Z ? c => c.Y
                : c => c.Z;
            // Nodes with empty bounds sort as if their centre lay at 0 on the chosen axis. For
            // example, five nodes give half = 2, so the parts hold 2 and 3 nodes.
            var sorted = nodes.OrderBy(n => n.MeshData.Bounds.IsEmpty ? 0 : axis(n.MeshData.Bounds.Mid)).ToList();
            var half = sorted.Count / 2;
            return new List<List<LodNode>> { sorted.GetRange(0, half), sorted.GetRange(half, sorted.Count - half) };
        }

        /// <summary>
        /// Starts from Vector3Bounds.Empty, so an empty sequence gives empty bounds.
        /// </summary>
        public static Vector3Bounds Bounds(this IEnumerable<LodNode> nodes)
        {
            Vector3Bounds result = Vector3Bounds.Empty;
            foreach (var node in nodes)
            {
                result = Vector3Bounds.Union(result, node.MeshData.Bounds);
            }
            return result;
        }

        /// <summary>
        /// Skips nodes whose Children is null and compares squared diagonals; the strict comparison
        /// keeps the first node on ties and never picks one of size zero. Returns null when nothing
        /// qualifies.
        /// </summary>
        public static LodNode LodeWithLargestBounds(this IEnumerable<LodNode> nodes)
        {
            double maxSize = 0;
            LodNode result = null;
            foreach (var node in nodes)
            {
                if (!node.HasChildren) continue;
                var size = node.MeshData.Bounds.Size.LengthSquared();
                if (size > maxSize)
                {
                    maxSize = size;
                    result = node;
                }
            }
            return result;
        }

        /// <summary>
        /// An empty sequence gives float.MaxValue, the same value a node without a mesh reports.
        /// </summary>
        public static async Task<float> BestAccuracy(this IEnumerable<LodNode> nodes)
        {
            float result = float.MaxValue;
            foreach (var node in nodes)
            {
                var acc = await node.MeshData.GetAccuracy();
                if (acc < result) result = acc;
            }
            return result;
        }

        //Provide a fairly complete subtree - nodes greater that it's total leaf child node count
        public static IEnumerable<LodNode> DetailedNodes(this LodNode node, int maxNodeCount)
        {
            // Priorities are negated leaf counts, so the node covering the most leaves is always
            // dequeued and expanded first.
            PriorityQueue<LodNode, int> queue = new PriorityQueue<LodNode, int>();
            queue.Enqueue(node, -node.MeshData.LeafNodeCount);
            // The loop stops once the queue holds this many nodes or when the largest remaining
            // node is a leaf. A node with LeafNodeCount 0 gives a target of 0, so the loop never
            // runs and the queue cannot become empty.
            int totalNodeCount = Math.Min(maxNodeCount, node.MeshData.LeafNodeCount);
            // Expanding one node adds all its children at once, so the result can exceed
            // maxNodeCount. For example, with a target of 150 and a queue of 149, expanding a node
            // with 8 children leaves 156.
            while (queue.Count < totalNodeCount && queue.Peek().ChildCount != 0 )
                foreach (var c in queue.Dequeue().Children)
                    queue.Enqueue(c, -c.MeshData.LeafNodeCount);
            // Items come back in heap order, not sorted by leaf count.
            return queue.UnorderedItems.Select(elem => elem.Element);
        }

        public static Vector3Bounds SmallestPercentBounds(this LodNode node, double corePercentage)
        {
            //Create a bounding box that includes the given percentage of objects that are closest to the center of gravity

            double getWeight(LodNode lodNode)
            {
                return 1;       // all nodes have equal weight atm. 
            }

            // Percentages of 100 or more, and leaves, get the full bounds without sampling
            // subnodes.
            if (corePercentage >= 100.0 || !node.HasChildren)
            {
                return node.MeshData.Bounds;
            }

            // The result is a lazy query over a local queue, so each enumeration below reads the
            // same nodes again.
            var subnodes = DetailedNodes(node, 150);

            Vector3Double centerOfGravity = Vector3Double.Zero;
            double weightSum = 0;
            foreach(var subnode in subnodes)
            {
                var weight = getWeight(subnode);
                weightSum += weight;
                centerOfGravity += subnode.MeshData.Bounds.Mid * weight;
            }
            // Averages the bound centres; with equal weights this is their plain mean.
            centerOfGravity *= 1 / weightSum;

            var subnodesSorted = subnodes.OrderBy(n => (n.MeshData.Bounds.Mid - centerOfGravity).LengthSquared());

            Vector3Bounds result = Vector3Bounds.Empty;
            // For example, 40 subnodes at 50 percent give a cutoff of 20, so the union takes the
            // 20 subnodes whose centres lie nearest the mean. A percentage of 0 still takes the
            // single nearest subnode, because the first subtraction happens after its union.
            double cutOff = 0.01 * corePercentage * weightSum;      // = total weight of objects  x corepercentage
            foreach (var subnode in subnodesSorted)
            {
                result = Vector3Bounds.Union(result, subnode.MeshData.Bounds);
                cutOff -= getWeight(subnode);       
                if (cutOff <= 0) break;
            }
            return result;
        }
    }

    public static class LodNodePrefetcher
    {
        /// <summary>
        /// Keyed by node identity and held weakly, so an entry goes away with its node; adding the
        /// same node twice throws because ConditionalWeakTable.Add rejects duplicate keys.
        /// </summary>
        static ConditionalWeakTable<LodNode, Func<Func<bool>>> _prefetches = new ConditionalWeakTable<LodNode, Func<Func<bool>>>();

        /// <summary>
        /// The stored callback captures the provider and path, and only calls PreFetch when
        /// StartPrefetch invokes it.
        /// </summary>
        public static void AddPrefetch(LodNode node, ObjectProvider<MaterialMeshValue> meshProvider, string relativePath)
        {
            _prefetches.Add(node, () => 
            {
                return meshProvider.PreFetch(relativePath);
            });
        }

        /// <summary>
        /// Nothing is prefetched when the mesh is already ready. Otherwise a registered callback
        /// takes precedence. A geometry reference node falls back to its model's geometry mesh
        /// table, which is used only when the model has a mesh provider, the part's mesh is not in
        /// memory and a file name is found. Every other case returns null.
        /// </summary>
        public static async Task<Func<bool>> StartPrefetch(LodNode node)
        {
            if (!node.MeshData.TryGetReadyMesh(out _))
            {
                if (_prefetches.TryGetValue(node, out var result))
                {
                    return result();
                }
                else if (node is ModelGeometryReferenceLodNode lodNode)
                {
                    var model = lodNode.ModelPartReference.Model;
                    if (model.MeshProvider != null)
                    {
                        var geometryMeshTable = await model.GetGeometryMeshes();
                        await TaskYielder.Yield(false);
                        if (!geometryMeshTable.MeshInMemory(lodNode.ModelPartReference.PartId))
                        {
                            var meshFileName = await geometryMeshTable.GetFileName(lodNode.ModelPartReference.PartId);
                            if (meshFileName != null)
                                return model.MeshProvider.PreFetch(meshFileName);
                        }
                    }                    
                }
            }
            return null;
        }
    }

    public class LodTree : DerivedDataSegment
    {
        /// <summary>
        /// The numeric values are written to the file as ushort, so existing members must keep
        /// their order and new ones must be appended.
        /// </summary>
        private enum NodeType
        {
            LodNode,
            ModelGeometryReferenceLodNode,
            ModelGeometryReferenceThumbnailLodNode
        }

        public const string FILE_NAME = "LodTree.bin";
        public const ushort CURRENT_FILE_VERSION = 1;

        public LodNode Root;
        public readonly Dictionary<QGuid, ModelGeometryReferenceLodNode> GeometryCollectionLodNode;

        //Family members should inform this family to add or activate them (to lod transition)
        public HashSet<LodNode> Activate = null;

        /// <summary>
        /// Counts levels with the root as 1, unlike LodNode.Level, which counts the root as 0. A
        /// root whose children are all leaves gives 2.
        /// </summary>
        public int TreeDepth => (Root != null) ? MaxLevel(Root) : 0;

        /// <summary>
        /// Writes the version and then the whole tree into memory, and stages the bytes under the
        /// version's LodTree path. Each plain node's mesh is saved separately through
        /// meshesStorage, and only its path is written into the tree data.
        /// </summary>
        public async Task StageSave(IDataStorage storage, string versionId, ImmutableByteArrayStorage meshesStorage)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(CURRENT_FILE_VERSION);
                await SerializeRecursively(writer, Root, storage, meshesStorage);
                storage.StageDataForWrite(StoragePaths.LodTree(versionId), stream.ToArray());
            }
        }

        public static async Task<LodTree> Load(Stream lodTreeStream, ObjectProvider<MaterialMeshValue> meshProvider, Model fullModel)
        {
            // Disposing the BinaryReader also closes lodTreeStream, so the caller cannot reuse it.
            using (var reader = new BinaryReader(lodTreeStream))
            {
                var fileVersion = reader.ReadUInt16();
                if (fileVersion == CURRENT_FILE_VERSION)
                {
                    var root = await DeserializeBinary(fullModel, reader, meshProvider);
                    HashSet<LodNode> activate = null;
                    // A loaded tree starts with no Activate set.
                    return new LodTree(in root, in activate);
                }
                else
                {
                    throw new InvalidDataException("LodTree.bin has no valid file version.");
                }
            }
        }

        public LodTree(in LodNode root, in HashSet<LodNode> activate = null)
        {
            Root = root;
            Activate = activate;
            // Indexing stops at each geometry reference node, so nodes beneath one are not
            // indexed. ToDictionary throws if two nodes share a PartId. A null root gives an empty
            // index.
            GeometryCollectionLodNode = EnumerateGeometryCollectionLodNodes(root).ToDictionary(p => p.ModelPartReference.PartId);
        }

        private int MaxLevel(in LodNode node)
        {
            // The comparison only runs when there is at least one child, so the -1 start is always
            // replaced.
            if (node.ChildCount == 0) return 1;
            int childMax = -1;
            foreach (LodNode c in node.Children)
            {
                int cMax = 1 + MaxLevel(c);
                if (cMax > childMax) childMax = cMax;
            }
            return childMax;
        }

        private static IEnumerable<ModelGeometryReferenceLodNode> EnumerateGeometryCollectionLodNodes(LodNode node)
        {
            if (node == null) yield break;
            if (node is ModelGeometryReferenceLodNode p)
            {
                yield return p;
                yield break;
            }
            if (node.HasChildren)
            {
                foreach (var c in node.Children)
                    foreach (var descendant in EnumerateGeometryCollectionLodNodes(c))
                        yield return descendant;
            }
        }

        public ModelGeometryReferenceLodNode GetGeometryCollectionLodNode(QGuid geometryCollectionGuid)
        {
            if (GeometryCollectionLodNode.TryGetValue(geometryCollectionGuid, out var node))
                return node;
            return null;
        }

        public IEnumerable<Part> Parts()
        {
            return GeometryCollectionLodNode.Values.Select(n => n.ModelPartReference);
        }

        /// <summary>
        /// Only the index entry is removed; the node stays in the tree and is still serialized by
        /// StageSave.
        /// </summary>
        internal void UnregisterExternalReference(QGuid geometryCollectionGuid)
        {
            GeometryCollectionLodNode.Remove(geometryCollectionGuid);
        }

        /// <summary>
        /// Each node record is: child count as ushort, all child records, accuracy as float,
        /// complexity as int, node type as ushort, and then a payload that depends on the type.
        /// DeserializeBinary reads the fields in exactly this order.
        /// </summary>
        private async Task SerializeRecursively(BinaryWriter writer, LodNode node, IDataStorage storage, ImmutableByteArrayStorage uniqueFileNameGenerator)
        {
            if (node == null) return;

            if (node.HasChildren)
            {
                writer.Write((ushort)node.Children.Count);
                for (int i = 0; i < node.Children.Count; ++i)
                {
                    await SerializeRecursively(writer, node.Children[i], storage, uniqueFileNameGenerator);
                }
            }
            else
            {
                writer.Write((ushort)0);
            }
            writer.Write(await node.MeshData.GetAccuracy());
            writer.Write(await node.MeshData.GetComplexity());
            if (node is ModelGeometryReferenceLodNode geometryReferenceNode)
            {
                writer.Write((ushort)NodeType.ModelGeometryReferenceLodNode);
                // Geometry reference nodes store bounds and a part id instead of a mesh; the mesh
                // is reached through the model when needed.
                writer.Write(node.MeshData.Bounds);
                writer.Write(geometryReferenceNode.ModelPartReference.PartId);
            }
            else if (node is ModelGeometryReferenceThumbnailLodNode)
            {
                // No payload is written; on load the thumbnail node is rebuilt from its first
                // child.
                writer.Write((ushort)NodeType.ModelGeometryReferenceThumbnailLodNode);
            }
            else
            {
                writer.Write((ushort)NodeType.LodNode);
                var mesh = await node.MeshData.GetMesh();
                if (mesh != null)
                {
                    Transformation meshTransformation = Transformation.Identity;
                    // The mesh is stored untransformed and its transformation is written after the
                    // path, so a transformed wrapper does not need its own serializer.
                    if (mesh is MaterialMeshTransformation transformed)
                    {
                        meshTransformation = transformed.Transformation;
                        mesh = transformed.Mesh;
                    }
                    ImmutableByteArrayStorage.PathInfo path;
                    using (var meshStream = new MemoryStream())
                    {
                        if (mesh is MaterialMeshValue materialMesh)
                        {
                            MeshSerializer.Serialize(materialMesh, meshStream);
                            var bytes = meshStream.ToArray();
                            path = await uniqueFileNameGenerator.Save(bytes);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                    // The path goes before the transformation, because the loader reads the path
                    // first to decide whether a transformation follows.
                    path.WriteTo(writer);
                    meshTransformation.Write(writer);
                }
                else
                {
                    // Writes a placeholder path with no transformation after it. DeserializeBinary
                    // treats a path whose Number is not positive as a node without a mesh.
                    new ImmutableByteArrayStorage.PathInfo(0u, -1).WriteTo(writer);
                }
            }
        }

        private static async Task<LodNode> DeserializeBinary(Model model, BinaryReader reader, ObjectProvider<MaterialMeshValue> meshProvider)
        {
            IList<LodNode> childNodes = null;
            var childCount = reader.ReadUInt16();
            if (childCount > 0)
            {
                childNodes = new LodNode[childCount];
                for (int i = 0; i < childCount; ++i)
                {
                    // Children are read first because they come first in the record, and the
                    // parent's constructor needs the finished list.
                    childNodes[i] = await DeserializeBinary(model, reader, meshProvider);
                }
            }
            var accuracy = reader.ReadSingle();
            var complexity = reader.ReadInt32();
            NodeType nodeType = (NodeType)reader.ReadUInt16();
            if (nodeType == NodeType.ModelGeometryReferenceLodNode)
            {
                var bounds = SystemNumericsExtensions.BinaryReaderExtension.ReadVector3Bounds(reader);
                return ModelGeometryReferenceLodNode.Create(new Part(model, reader.ReadQGuid()), in bounds, in accuracy, in complexity);
            }
            if (nodeType == NodeType.ModelGeometryReferenceThumbnailLodNode)
            {
                // A first child that is not a geometry reference node becomes null through the as
                // cast.
                var complexNode = childNodes.First() as ModelGeometryReferenceLodNode;
                return ModelGeometryReferenceThumbnailLodNode.Create(in complexNode);
            }
            else
            {
                ImmutableByteArrayStorage.PathInfo meshPath = ImmutableByteArrayStorage.PathInfo.ReadFrom(reader);
                // The stored accuracy and complexity are ignored here; a node without a mesh gets
                // float.MaxValue and 0, matching SetupAccuracyFromMesh and
                // SetupComplexityFromMesh.
                if (meshPath.Number <= 0)
                {
                    MaterialMesh meshValue = null;
                    float accuracyValue = float.MaxValue;
                    int complexityValue = 0;
                    return LodNode.Create(in meshValue, in accuracyValue, in childNodes, in complexityValue);
                }
                else
                {
                    var transformation = Transformation.Read(reader);
                    // This overload also registers a prefetch callback for the ".msh" file name,
                    // so loaded nodes can be prefetched before their mesh is read.
                    return LodNode.Create(meshProvider, meshPath.FileNameWithoutExtension + ".msh", transformation, accuracy, childNodes, complexity);
                }
            }
        }
    }
}
