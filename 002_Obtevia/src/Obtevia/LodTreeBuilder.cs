using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.SystemNumericsExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.IfcHelper;
using static Obtevia.LodTreeBuilderUtils;

namespace Obtevia {
    public static class LodTreeBuilder {
        public const int MaxComplexityPerNode = 131070;

        /// <summary>
        /// Constructs a new LodTree for a model from scratch.
        /// </summary>
        public static async Task<LodTree> Create(Model model) {
            return await BuildPreProcessedLodTree(model, new ScopeFilter()); 
        }

        public static async Task<LodTree> BuildPreProcessedLodTree(Model model, ScopeFilter scopeFilter) {
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var leafIds = declarations.GetVisibleLeafProductGuids(relations, scopeFilter).Where(qGuid => qGuid.IsValid);
            var root = await DefaultLodTreeBuilder.BuildLodCompressedTreeRoot(model, leafIds, scopeFilter);
            // A null active set is taken to mean that every node is active.
            const HashSet<LodNode> activateNodes = null; // DefaultLodTreeBuilder produces a deeply compressed Lod Tree (all leafs are root level children). All Nodes are activated.
            return new LodTree(root, activateNodes);
        }

        public static async Task<LodTree> BuildLodTree(Model model, int numLevels, ScopeFilter scopeFilter) {
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var leafIds = declarations.GetVisibleLeafProductGuids(relations, scopeFilter).Where(qGuid => qGuid.IsValid);
            var root = await RuntimeLodTreeBuilder.BuildLodTreeRoot(model, leafIds, numLevels, scopeFilter);
            return new LodTree(root.Item1, root.Item2);
        }

        public async static Task<IList<LodNode>> GetFullModelGeometryReferenceTableNodes(Model model, IEnumerable<QGuid> guids, ScopeFilter scopeFilter) {
            var geoMeshTable = await model.GetGeometryMeshes();
            var declarations = await model.GetDeclarationTable();
            var list = new List<LodNode>();
            foreach (var guid in guids) {
                // Importantly, the scope and visibility condition must be the same as when the generating
                // the representations table for the lod tree
                if (!scopeFilter.IsInScope(guid) || !TypesUtilities.IsVisible(declarations, guid)) continue;
                var bounds = await geoMeshTable.GetBounds(guid);
                if (bounds.IsEmpty) continue;
                // Parts without a generated mesh are skipped even when they have bounds.
                if (!await geoMeshTable.HasMesh(guid)) continue; // May not be the case for instanced parts
                var node = ModelGeometryReferenceLodNode.Create(bounds, new Part(model, guid));
                list.Add(node);
            }
            return list;
        }

        public async static Task<IList<LodNode>> GetModelGeometryReferenceTableNodes(Model model, IEnumerable<QGuid> guids, ScopeFilter scopeFilter) {
            var geoMeshTable = await model.GetGeometryMeshes();
            var declarations = await model.GetDeclarationTable();
            var list = new List<LodNode>();
            foreach (var guid in guids) {
                // Importantly, the scope and visibility condition must be the same as when the generating
                // the representations table for the lod tree
                if (!scopeFilter.IsInScope(guid) || !TypesUtilities.IsVisible(declarations, guid)) continue;
                if (!await geoMeshTable.HasMesh(guid)) continue; // May not be the case for instanced parts, as here meshes are not generated
                var bounds = await geoMeshTable.GetBounds(guid); // At the moment, however, thumbnail generation is performed for the original object too
                if (bounds.IsEmpty) continue;
                // A missing thumbnail excludes the part. An original thumbnail gives a plain leaf,
                // and any other thumbnail wraps the leaf in a thumbnail node.
                var thumb = await geoMeshTable.GetThumbnail(guid); // The original is a special "thumbnail" of itself
                if (thumb == null) continue;
                var node = ModelGeometryReferenceLodNode.Create(bounds, new Part(model, guid));
                if (thumb.IsOriginal) list.Add(node);
                else list.Add(ModelGeometryReferenceThumbnailLodNode.Create(node));
            }
            return list;
        }

        public static List<LodNode> CloneModelGeometryReferenceTableNodes(IList<LodNode> nodes) {
            var allResult = new List<LodNode>(nodes.Count);
            foreach (var oldNode in nodes) {
                var old = oldNode as ModelGeometryReferenceLodNode;
                if (old != null) allResult.Add(ModelGeometryReferenceLodNode.Clone(old));
                else if (oldNode is ModelGeometryReferenceThumbnailLodNode oldThumb) {
                    // A thumbnail node is expected to have exactly one child, and that child must
                    // be a geometry reference leaf. Any other shape is rejected.
                    ModelGeometryReferenceLodNode old0 =
                        oldThumb.ChildCount == 1 && oldThumb.Children[0] is ModelGeometryReferenceLodNode old1
                        ? old1 : throw new System.Exception("Unexpected thumbnail LodNode format");
                    allResult.Add(ModelGeometryReferenceThumbnailLodNode.Clone(ModelGeometryReferenceLodNode.Clone(old0), oldThumb));
                }
                else throw new System.Exception("Not a ModelGeometryReference(Thumbnail)LodNode");
            }
            return allResult;
        }

        /// <remarks>
        /// Starting from entry node, iterates each deeper level and finds if the bounds of any of the child nodes at the current level fits the bounds of bounds of leafBox.
        /// Ends when a level is found where no child node is suited.
        /// </remarks>
        /// <returns>
        /// The last LodNode which bounds is a superset of leafBox. Null, if no LodNode in the root-path of entry has leafBox in its bounds.
        /// </returns>
        private static LodNode FindTarget(LodNode entry, Vector3Bounds leafBox) {
            LodNode found = entry;
            while (true) {
                // Leaf nodes are never used as insertion targets; a new node must become a sibling
                // of a leaf, so the leaf's parent is returned instead.
                if (found is ModelGeometryReferenceLodNode or ModelGeometryReferenceThumbnailLodNode) return found.Parent; // If found is a leaf, there is no point in returning it itself. We always need to return its Parent.

                var foundBounds = found.MeshData.Bounds;
                // A null result means even the entry node is unsuitable, and the caller then wraps
                // the whole tree together with the new node.
                if (leafBox.Disjoint(foundBounds)) return found.Parent;

                var uni = Vector3Bounds.Union(foundBounds, leafBox);
                // Stops descending when adding the leaf would grow this node's volume to more than
                // 2.5 times its size. For example, a node of volume 4 and a leaf that widens the
                // union to 11 gives 11 > 10, so the parent is the target.
                if (uni.Volume > 2.5 * foundBounds.Volume) return found.Parent;

                LodNode candidate = null;
                double candidateFitCost = double.MaxValue;
                foreach (var child in found.Children) {
                    var childBounds = child.MeshData.Bounds;
                    if (leafBox.Disjoint(childBounds)) continue;

                    var newUni = Vector3Bounds.Union(childBounds, leafBox);
                    var fitCost = newUni.Volume - childBounds.Volume;

                    // Picks the child whose bounds grow least in volume when the leaf is added. On
                    // a tie the first child found is kept, because a later one must be strictly
                    // cheaper to replace it.
                    if (candidate != null && !(fitCost < candidateFitCost)) continue;
                    candidate = child;
                    candidateFitCost = fitCost;
                }

                // None of the children overlaps the leaf, so this node is the deepest one that
                // still accepts it.
                if (candidate == null) return found;
                found = candidate;
            }
        }

        private static void RemoveChildren(LodNode node, HashSet<LodNode> group) {
            if (node.ChildCount == 0) return;
            foreach (var childNode in node.Children) {
                group.Remove(childNode);
                RemoveChildren(childNode, group);
            }
        }

        /// <summary>
        /// Each deletion rebuilds the path from the deleted node up to the root. The former tree's
        /// child lists stay as they were, but every rebuilt node takes over its children's Parent
        /// links and a promoted single survivor is detached, so later entries in delete climb
        /// through the tree built so far.
        /// </summary>
        public static LodTree RemoveNodes(LodTree former, List<LodNode> delete) {
            if (delete is null || delete.Count == 0 || former?.Root is null) return former; // Do nothing
            var root = former.Root; // To be modified through the loop...
            // Every node to delete must belong to this tree. The upward rebuild follows Parent
            // links up to the root and would otherwise rebuild a foreign tree.
            if (delete.Any(n => n.Root != root)) throw new System.ArgumentException("RemoveNodes: root of Nodes in List<LodNode> delete must be root of LodTree former!");
            var activate = former.Activate?.ToHashSet();
            foreach (var oldNode in delete) {
                LodNode replaced = oldNode;
                LodNode newNode = null;
                HandleRemove(oldNode);
                // Traverse tree towards root, creating new branches, populating new tree
                while (true) {
                    HandleReplaced(replaced, newNode);
                    if (replaced.Parent is null) {
                        root = newNode;
                        break; // End Loop
                    }
                    var newSiblingList = replaced.Parent.Children
                        .Select(n => n == replaced ? newNode : n)
                        .Where(n => n != null)
                        .ToArray();
                    // Zero survivors removes the parent as well, and that null then climbs one
                    // more level. Two or more survivors get a freshly built parent whose mesh and
                    // bounds are recomputed.
                    var newParent = newSiblingList.Length switch {
                        0 => null,
                        1 => newSiblingList[0],
                        _ => LodNode.Create(MaxComplexityPerNode, newSiblingList, false),
                    };
                    // A single survivor is promoted to take the place of its former parent, so it
                    // is detached first to become a valid parent-less subtree for the next round.
                    if (newSiblingList.Length == 1) newParent.Parent = null;
                    replaced = replaced.Parent;
                    newNode = newParent;
                }
            }
            return new LodTree(root, activate);

            // Inner functions
            void HandleReplaced(LodNode old, LodNode n) {
                if (activate is null) return; // Do nothing
                // Remove runs first on purpose: the replacement is added only when the old node
                // was active, and a null replacement is never added.
                if (activate.Remove(old) && n != null) activate.Add(n); // Careful evaluation order, do not replace with "activate.Remove(old) && activate.Add(newNode)"
            }
            void HandleRemove(LodNode oldNode) {
                if (activate is null) return; // Do nothing
                // Active descendants of a deleted node would point into a subtree that no longer
                // exists, so they are dropped from the active set.
                RemoveChildren(oldNode, activate);
            }
        }

        /// <summary>
        /// Incrementally constructs a new LodTree from novel nodes and an otherwise unmodified former LodTree.
        /// </summary>
        public async static Task<LodTree> InsertNodes(LodTree former, IList<LodNode> novel) {
            if (novel == null || novel.Count == 0) {
                QLog.LogWarning()?.Message("No new nodes are inserted. Avoid calling InsertNodes in such case."); // We avoid throwing an exception here, as this seem unnecessarily strict...
                return former == null ? null : new LodTree(former.Root, former.Activate);
            }
            if (former is null || former.Root is null) {
                // With no existing tree the new nodes are built into a fresh tree, using the level
                // count of 7 passed here.
                var novelTree = await RuntimeLodTreeBuilder.BuildLodTreeRoot(novel, 7);
                return new LodTree(novelTree.Item1, novelTree.Item2);
            }

            // former.Activate is dereferenced directly here, so a non-null former tree is expected
            // to carry an active set. RemoveNodes, by contrast, accepts a null one.
            var invalidNodes = former.Activate.ToHashSet();
            var leafAndSingleParent = former.Root;
            foreach (var newNode in novel) {
                var newLeafBox = newNode.MeshData.Bounds;
                var targetNode = FindTarget(leafAndSingleParent, newLeafBox); 
                if (targetNode is null) {
                    // No node on the path accepts the bounds, so the current tree and the new node
                    // become the two children of a new root.
                    leafAndSingleParent = LodNode.Create(MaxComplexityPerNode, new LodNode[2] { leafAndSingleParent, newNode });
                    invalidNodes.Add(newNode);
                } else {
                    LodNode[] newTargetChildren;
                    // A target with fewer than 16 children just gets the new node appended. At 16
                    // or more, all the children are regrouped by octree partitioning so that the
                    // fan-out stays bounded.
                    if (targetNode.ChildCount < 16) newTargetChildren = targetNode.Children.Append(newNode).ToArray();
                    else {
                        var regroup = OctreePartitioning(targetNode.Children.Append(newNode));
                        // A single group is used as the child list directly. Otherwise every group
                        // of several nodes becomes a new intermediate node, and a group of one is
                        // used as it stands.
                        newTargetChildren = regroup.Count == 1 ? regroup[0].ToArray () : new LodNode[regroup.Count];
                        if (regroup.Count > 1) {
                            for (var ii = 0; ii < regroup.Count; ii++)
                                newTargetChildren[ii] = regroup[ii].Count != 1 ? LodNode.Create(MaxComplexityPerNode, regroup[ii].ToArray()) : regroup[ii][0];
                        }
                    }
                    // Traverse up hierarchy until root, creating new nodes with updated bounds as we go along
                    var usedNewNode = false;
                    var oldNode = targetNode;
                    var newParentNode = LodNode.Create(MaxComplexityPerNode, newTargetChildren);
                    while (true) {
                        // An active node on the rebuilt path hands its active state to its
                        // replacement. If nothing on the path was active, the new node itself is
                        // activated, as below.
                        if (invalidNodes.Remove(oldNode)) {
                            invalidNodes.Add(newParentNode); // not a careful evaluation order, as usage of .Add makes it a "maybe"
                            usedNewNode = true;
                        }
                        if (oldNode.Parent is null) {
                            leafAndSingleParent = newParentNode;
                            break; // Exit loop
                        }
                        var newSiblings = oldNode.Parent.Children.Select(c => c == oldNode ? newParentNode : c).ToArray();
                        var newLodNodeParent = LodNode.Create(MaxComplexityPerNode, newSiblings);
                        oldNode = oldNode.Parent;
                        newParentNode = newLodNodeParent;
                    }
                    if (!usedNewNode) invalidNodes.Add(newNode);
                }
            }
            return new LodTree(leafAndSingleParent, invalidNodes);
        }
        
        private struct LodNodeMapPair {
            public LodNode Old;
            public LodNode New;
        }
        public static async Task<LodNode> BuildLodTreeWithRecycling(LodTree original, Model model, IEnumerable<QGuid> partIds, ScopeFilter scopeFilter) {
            var old2new = new Dictionary<LodNode, LodNode>();
            var todo = new Dictionary<int, List<LodNodeMapPair>>();

            var geometryMeshTable = await model.GetGeometryMeshes();
            var declarations = await model.GetDeclarationTable();
            foreach (var guid in partIds) {
                if (original.GeometryCollectionLodNode.TryGetValue(guid, out var originalLeaf)) {
                    var cloneLeaf = ModelGeometryReferenceLodNode.Clone(originalLeaf);
                    old2new.Add(originalLeaf, cloneLeaf);
                    var p = new LodNodeMapPair { Old = originalLeaf, New = cloneLeaf };
                    // A chain of single-child parents above a reused leaf is cloned at once, so
                    // that every collapsed node maps to its clone before the level-by-level pass
                    // begins.
                    while (p.Old.Parent is LodNode node && node.ChildCount == 1) {
                        var newParent = node is ModelGeometryReferenceThumbnailLodNode oldThumb 
                            ? ModelGeometryReferenceThumbnailLodNode.Clone(cloneLeaf, oldThumb) 
                            : LodNode.Clone([p.New], node);
                        old2new.Add(node, newParent);
                        p = new LodNodeMapPair { Old = node, New = newParent };
                        // A thumbnail node wraps exactly one leaf and stands for it, so the climb
                        // stops there and the thumbnail is treated as the reused subtree.
                        if (newParent is ModelGeometryReferenceThumbnailLodNode) break; // do not step down when reaching thumbnail nodes:
                    }
                    // Pairs are grouped by tree level, so that parents are rebuilt bottom-up and
                    // every child mapping exists before its parent is visited.
                    var key = p.Old.Level;
                    if (todo.TryGetValue(key, out var con)) con.Add(p);
                    else todo.Add(key, [p]);
                }
                else {
                    if (!scopeFilter.IsInScope(guid) || !TypesUtilities.IsVisible(declarations, guid)) continue;
                    if (!await geometryMeshTable.HasMesh(guid)) continue; // May not be the case for instanced parts, as here meshes are not generated
                    // A part that is in scope, visible and meshed with non-empty bounds must
                    // already have a leaf in the original tree. Missing that leaf is treated as an
                    // inconsistency.
                    if (!(await geometryMeshTable.GetBounds(guid)).IsEmpty) {
                        throw new System.Exception("Expected " + guid.IfcGuid + " to reside in LodTree original...");
                    }
                }
            }
            // Null means no requested part has a leaf in the original tree.
            if (!todo.Any()) return null;
            for (var level = todo.Keys.Max(); level > 0; level--) {
                var current = todo[level];
                if (!todo.TryGetValue(level - 1, out var next)) todo[level - 1] = next = new List<LodNodeMapPair>();
                // We are adding parents while iterating over entries of todo -- but it might be that these parent entries are already there...
                foreach (var pair in current) {
                    var oldParent = pair.Old.Parent;
                    // Siblings share a parent, so a parent already rebuilt from an earlier sibling
                    // is skipped and not added twice.
                    if (old2new.ContainsKey(oldParent)) continue;
                    var newChildren = oldParent.Children.Select(oldSibling => old2new.TryGetValue(oldSibling, out var newSibling) ? newSibling : null).Where(s => s != null).ToArray();
                    if(!newChildren.Contains(pair.New)) throw new System.Exception("Expected children to contain pair.New...");
                    // The old parent is cloned only when all of its children survive with the same
                    // mesh data in the same order. With one surviving child, that child takes the
                    // parent's place. Otherwise a new parent is built from the survivors.
                    var newParent = newChildren.Length == oldParent.Children.Count && newChildren.Select(x => x.MeshData).SequenceEqual(oldParent.Children.Select(x => x.MeshData)) ?
                        LodNode.Clone(newChildren, oldParent) : 
                        newChildren.Length < 2 ? pair.New : // "|| newChildren.Length == 1" case is already handled by the recursive collapsing logic at the leaf-level above
                        LodNode.Create(MaxComplexityPerNode, newChildren);
                    old2new.Add(oldParent, newParent);
                    next.Add(new LodNodeMapPair { Old = oldParent, New = newParent });
                }
                todo.Remove(level);
            }
            // The bottom-up pass must end in exactly one node at level 0, which becomes the new
            // root.
            if (!todo.TryGetValue(0, out var rootpair) || rootpair.Count != 1) throw new System.Exception("Expected one new root node...");
            return rootpair[0].New;
        }
    }

    public abstract class MaterialMeshData {
        // In lGProcessedLodNodes, we keep a copy of the node bounds of backed leaf LodNodes
        // It is useful for runtime-lodtree construction purposes. There is no Lock on this, 
        // as this copy is only referenced through the "original" lod tree cache, which runs in own thread...
        public readonly Vector3Bounds Bounds; 
        /// <summary>
        /// The count is passed in as 1 for geometry reference leaves. Combined nodes sum the counts
        /// of their children.
        /// </summary>
        public readonly int LeafNodeCount; // Number of leaf nodes below (=0 if leaf)

        // "MeshDependsOnChildren" indicates if the mesh of a node was inherited from a single child (which is a special case). Then, the corresponding children should not be compressed, because it makes requesting the corresponding meshes impossible.
        public readonly bool MeshDependsOnChildren;

        public abstract ValueTask<MaterialMesh> GetMesh();
        public abstract ValueTask<float> GetAccuracy();
        public abstract ValueTask<int> GetComplexity();

        public abstract bool TryGetReadyMesh(out MaterialMesh materialMesh);
        public abstract bool TryGetReadyAccuracy(out float accuracy);

        public virtual void Compress() { }

        protected MaterialMeshData(Vector3Bounds bounds, int leafNodeCount, bool meshDependsOnChildren) {
            Bounds = bounds;
            LeafNodeCount = leafNodeCount;
            MeshDependsOnChildren = meshDependsOnChildren;
        }

        private class MaterialMeshDataFullAsync : MaterialMeshData {
            private readonly IAsyncValue<MaterialMesh> _mesh;
            private readonly IAsyncValue<float> _accuracy;
            private readonly IAsyncValue<int> _complexity;

            public MaterialMeshDataFullAsync(Vector3Bounds bounds, IAsyncValue<MaterialMesh> mesh, IAsyncValue<float> accuracy, IAsyncValue<int> complexityCount, int leafNodeCount, bool meshDependsOnChildren) : base(bounds, leafNodeCount, meshDependsOnChildren) {
                _mesh = mesh;
                _accuracy = accuracy;
                _complexity = complexityCount;
            }

            public override async ValueTask<MaterialMesh> GetMesh() => await _mesh.Get();
            public override async ValueTask<float> GetAccuracy() => await _accuracy.Get();
            public override async ValueTask<int> GetComplexity() => await _complexity.Get();

            public override bool TryGetReadyMesh(out MaterialMesh materialMesh) => _mesh.TryGetReadyValue(out materialMesh);
            public override bool TryGetReadyAccuracy(out float accuracy) => _accuracy.TryGetReadyValue(out accuracy);

            /// <summary>
            /// Compress only resets the cached mesh back to its generator, so the mesh can be
            /// regenerated. Accuracy and complexity stay cached.
            /// </summary>
            public override void Compress() => _mesh.TryResetToGenerator();
        }

        private class MaterialMeshDataAsyncMesh : MaterialMeshData {
            private readonly IAsyncValue<MaterialMesh> _mesh;
            private readonly float _accuracy;
            private readonly int _complexity;

            public MaterialMeshDataAsyncMesh(Vector3Bounds bounds, IAsyncValue<MaterialMesh> mesh, float accuracy, int complexityCount, int leafNodeCount, bool meshDependsOnChildren) : base(bounds, leafNodeCount, meshDependsOnChildren) {
                _mesh = mesh;
                _accuracy = accuracy;
                _complexity = complexityCount;
            }

            public override async ValueTask<MaterialMesh> GetMesh() => await _mesh.Get();
            public override async ValueTask<float> GetAccuracy() => _accuracy;
            public override async ValueTask<int> GetComplexity() => _complexity;

            public override bool TryGetReadyMesh(out MaterialMesh materialMesh) => _mesh.TryGetReadyValue(out materialMesh);
            public override bool TryGetReadyAccuracy(out float accuracy) { accuracy = _accuracy; return true; }

            public override void Compress() => _mesh.TryResetToGenerator();
        }
        
        private class MaterialMeshDataFullConstant : MaterialMeshData {
            private readonly MaterialMesh _mesh;
            private readonly float _accuracy;
            private readonly int _complexity;

            public MaterialMeshDataFullConstant(Vector3Bounds bounds, MaterialMesh mesh, float accuracy, int complexityCount, int leafNodeCount, bool meshDependsOnChildren) : base(bounds, leafNodeCount, meshDependsOnChildren) {
                _mesh = mesh;
                _accuracy = accuracy;
                _complexity = complexityCount;
            }

            public override async ValueTask<MaterialMesh> GetMesh() => _mesh;
            public override async ValueTask<float> GetAccuracy() => _accuracy;
            public override async ValueTask<int> GetComplexity() => _complexity;

            public override bool TryGetReadyMesh(out MaterialMesh materialMesh) { materialMesh = _mesh; return true; }
            public override bool TryGetReadyAccuracy(out float accuracy) { accuracy = _accuracy; return true; }
        }

        public static MaterialMeshData Create(Vector3Bounds bounds, IAsyncValue<MaterialMesh> mesh, IAsyncValue<float> accuracy, IAsyncValue<int> complexityCount, int leafNodeCount, bool meshDependsOnChildren)
            => new MaterialMeshDataFullAsync(bounds, mesh, accuracy, complexityCount, leafNodeCount, meshDependsOnChildren);

        public static MaterialMeshData Create(Vector3Bounds bounds, IAsyncValue<MaterialMesh> mesh, float accuracy, int complexityCount, int leafNodeCount, bool meshDependsOnChildren)
            => new MaterialMeshDataAsyncMesh(bounds, mesh, accuracy, complexityCount, leafNodeCount, meshDependsOnChildren);

        public static MaterialMeshData Create(ObjectProvider<MaterialMeshValue> meshProvider, string filename, Transformation meshTransformation, in float accuracyValue, in IList<LodNode> children, in int complexityValue) {
            // The mesh is loaded from the provider and transformed only when first requested.
            async Task<MaterialMesh> generate() => MaterialMesh.Transform(await meshProvider.GetObject(filename), meshTransformation);
            var mesh = AsyncValues.CreateFromGenerator(generate, true);
            return new MaterialMeshDataAsyncMesh(LodNodeExtensions.Bounds(children), mesh, accuracyValue, complexityValue, children.Sum(child => child.MeshData.LeafNodeCount), false);
        }

        public static MaterialMeshData Create(in MaterialMesh meshValue, in float accuracyValue, in IList<LodNode> children, in int complexityValue) => 
            new MaterialMeshDataFullConstant(LodNodeExtensions.Bounds(children), meshValue, accuracyValue, complexityValue, children.Sum(child => child.MeshData.LeafNodeCount), false);

        public static MaterialMeshData Create(in int maxComplexity, in IList<LodNode> children, bool performOcclusionChecks = false) {
            var mesh = AsyncValues.CreateFromGenerator(LodNode.SetupMeshFromChildren(maxComplexity, children, performOcclusionChecks));
            var accuracy = AsyncValues.CreateFromGenerator(LodNode.SetupAccuracyFromMesh(mesh));
            var complexityCount = AsyncValues.CreateFromGenerator(LodNode.SetupComplexityFromMesh(mesh));
            // Marked as depending on its children, because the mesh is generated from the
            // children's meshes, which therefore must remain available.
            return new MaterialMeshDataFullAsync(LodNodeExtensions.Bounds(children), mesh, accuracy, complexityCount, children.Sum(child => child.MeshData.LeafNodeCount), true);
        }
    }

    public partial class ModelGeometryReferenceLodNode : LodNode {
        public readonly Part ModelPartReference;
        public async Task<string> GetFileName() => await (await ModelPartReference.Model.GetGeometryMeshes()).GetFileName(ModelPartReference.PartId);

        internal static ModelGeometryReferenceLodNode Create(Vector3Bounds bounds, Part reference) {
            var mesh = AsyncValues.CreateFromGenerator(SetupMeshFromGeometryMeshTable(reference));
            var accuracy = AsyncValues.CreateFromGenerator(LodNode.SetupAccuracyFromMesh(mesh));
            var complexityCount = AsyncValues.CreateFromGenerator(LodNode.SetupComplexityFromMesh(mesh));
            var materialMeshData = MaterialMeshData.Create(bounds, mesh, accuracy, complexityCount, 1, false);
            return new ModelGeometryReferenceLodNode(in reference, in materialMeshData);
        }
        public static ModelGeometryReferenceLodNode Create(Part reference, in Vector3Bounds bounds, in float accuracyValue, in int complexityValue) {
            var mesh = AsyncValues.CreateFromGenerator(SetupMeshFromGeometryMeshTable(reference));
            var materialMeshData = MaterialMeshData.Create(bounds, mesh, accuracyValue, complexityValue, 1, false);
            return new ModelGeometryReferenceLodNode(in reference, in materialMeshData);
        }
        /// <summary>
        /// The clone shares the same mesh data object, so any cached mesh is reused rather than
        /// regenerated.
        /// </summary>
        public static ModelGeometryReferenceLodNode Clone(ModelGeometryReferenceLodNode old) => new ModelGeometryReferenceLodNode(in old.ModelPartReference, in old.MeshData);

        public static System.Func<Task<MaterialMesh>> SetupMeshFromGeometryMeshTable(Part reference) => async () => await (await reference.Model.GetGeometryMeshes()).GetMesh(reference.PartId);
    }
}
