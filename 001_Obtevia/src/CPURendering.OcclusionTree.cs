/*
 * Orders scene meshes in a tree of screen-space boxes so the renderer can enumerate them roughly
 * near to far or far to near. Subtrees hidden behind depth already drawn are skipped. Tree.Build
 * loads each mesh, turns its world bounds into an NdcBox and drops boxes outside the view. It
 * keeps meshes crossing the near plane in a separate, always-drawn list and hands the rest to
 * RecursiveTreeBuilder. The traversals are lazy iterators that test a child only when enumeration
 * reaches it, so depth written for earlier meshes decides whether later subtrees are visited. Here
 * X is horizontal, Z vertical and Y depth, smaller Y being nearer.
 */
namespace Obtevia
{
    using MeshModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;
    using System.Threading.Tasks;
    using SystemNumericsExtensions;

    public static partial class CPURendering
    {
        // The CPURendering.OcclusionTree.Tree class intends to traverse the tree of meshes
        // in near-to-far and far-to-near manners, discarding branches that are invisible
        // at the time of traversal:
        // * when being culled by the frustum - culling efficiency goes like O(sqrt(n))
        //   since we have a binary tree of dataspace being localized within the frustum.
        // * when in a shadow region - not implemented (the camera being at same position
        //   as the sun, the added value is limited).

        // The 2 traversals are used for opaque and transparent passes respectively.

        // Frustum culling is fast (runs much faster than everything else), so we can drill into the the tree
        // as many levels as necessary to gain on occlusion clearly.

        // Notice how materials contain multiple meshes: they do not necessarily share the same level of details,
        // so there is no compelling reason for them to be nodes in the occlusion tree, especially giving
        // the constraint of reasonable branching factor.

        private static class OcclusionTree
        {
            /// <summary>
            /// Axis-aligned box in normalized device coordinates. A box with any minimum above its
            /// maximum counts as fully clipped.
            /// </summary>
            private struct NdcBox
            {
                /// <summary>
                /// Min is above max on every axis, so FullyClipped is true and Union ignores this
                /// box.
                /// </summary>
                public static readonly NdcBox Empty = new NdcBox(new Vector3(1.0f, 1.0f, 1.0f),
                                                                 new Vector3(-1.0f, -1.0f, -1.0f));
                /// <summary>
                /// Sentinel for boxes crossing the near plane. Its MinPt.Y of -2 is the only way to
                /// get below -1.5, since FromWorldBounds clamps real boxes at -1. It spans the
                /// whole screen in X and Z.
                /// </summary>
                private static readonly NdcBox _partiallyClipped = new NdcBox(new Vector3(-1.0f, -2.0f, -1.0f),
                                                                              new Vector3(1.0f, 1.0f, 1.0f));

                public readonly Vector3 MinPt;
                public readonly Vector3 MaxPt;

                public bool FullyClipped => MinPt.X > MaxPt.X || MinPt.Y > MaxPt.Y || MinPt.Z > MaxPt.Z;
                public bool PartiallyClippedByNear => MinPt.Y < -1.5f;
                public Vector3 MidPt => 0.5f * (MinPt + MaxPt);

                private NdcBox(Vector3 minPt, Vector3 maxPt)
                {
                    MinPt = minPt;
                    MaxPt = maxPt;
                }

                /// <summary>
                /// Bounding box of the inputs that are not clipped. If all inputs are clipped or
                /// none are given, min stays at float.MaxValue and the result is itself fully
                /// clipped.
                /// </summary>
                public static NdcBox Union(IEnumerable<NdcBox> boxes)
                {
                    var minPt = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                    var maxPt = new Vector3(float.MinValue, float.MinValue, float.MinValue);

                    foreach (var box in boxes)
                    {
                        if (box.FullyClipped)
                            continue;

                        minPt = Vector3.Min(minPt, box.MinPt);
                        maxPt = Vector3.Max(maxPt, box.MaxPt);
                    }

                    return new NdcBox(minPt, maxPt);
                }

                /// <summary>
                /// Projects the eight corners to clip space. All of them with W below near give
                /// Empty, some give the near-plane sentinel, and none give the divided corners' box
                /// clamped to [-1, 1]. The clamp also culls: if every corner has X &gt; 1, MinPt.X
                /// stays above 1 while MaxPt.X becomes 1, so the box is FullyClipped.
                /// </summary>
                public static NdcBox FromWorldBounds(float near, Vector3Bounds worldBounds, Transfo transfo)
                {
                    var corners = worldBounds.Corners.Select(c => transfo.World2ClipPosition(c.AsVector3)).ToArray();
                    var cardClip = corners.Count(c => c.W < near);

                    if (cardClip == corners.Length)
                        return Empty;

                    if (cardClip > 0)
                        return _partiallyClipped;

                    var ndcs = corners.Select(c => new Vector3(c.X, c.Y, c.Z) / c.W).ToArray();
                    var minPt = new Vector3(Math.Max(-1.0f, ndcs.Min(c => c.X)), Math.Max(-1.0f, ndcs.Min(c => c.Y)),
                                            Math.Max(-1.0f, ndcs.Min(c => c.Z)));
                    var maxPt = new Vector3(Math.Min(1.0f, ndcs.Max(c => c.X)), Math.Min(1.0f, ndcs.Max(c => c.Y)),
                                            Math.Min(1.0f, ndcs.Max(c => c.Z)));

                    return new NdcBox(minPt, maxPt);
                }
            }

            /// <summary>
            /// A leaf carries a mesh and null Children. An inner node carries a null mesh, its
            /// children and the union of their boxes.
            /// </summary>
            private struct NodeInfo
            {
                public readonly MaterialMesh Mesh;
                public readonly NodeInfo[] Children;
                public readonly NdcBox NdcBox;

                public int ChildCount => Children?.Length ?? 0;

                public NodeInfo(MaterialMesh mesh, NodeInfo[] children, NdcBox ndcBox)
                {
                    Mesh = mesh;
                    Children = children;
                    NdcBox = ndcBox;
                }
            }

            /// <summary>
            /// Scans the pixels whose centers the box covers and returns true as soon as one stored
            /// depth is farther than the box's nearest depth MinPt.Y. Against an untouched buffer
            /// at float.MaxValue, every on-screen box is visible, while a box covering no pixel
            /// center gives false. MaxPt.Z maps to the top row because rows grow downward.
            /// </summary>
            private static bool Visible(in NdcBox box, in PixelMap pixelMap, float[] depthBuffer)
            {
                var z2 = box.MinPt.Y;

                var wpMin = pixelMap.WidthIndexMin(box.MinPt.X);
                var wpMax = pixelMap.WidthIndexMax(box.MaxPt.X);
                var hpMin = pixelMap.HeightIndexMin(box.MaxPt.Z);
                var hpMax = pixelMap.HeightIndexMax(box.MinPt.Z);

                for (var hp = hpMin; hp <= hpMax; hp++)
                for (var wp = wpMin; wp <= wpMax; wp++)
                {
                    var index = wp + pixelMap.Width * hp;

                    if (z2 < depthBuffer[index])
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Yields leaf meshes in stored child order, testing each child with Visible just
            /// before descending into it. The node passed in is not tested itself. Because this is
            /// a lazy iterator, meshes the consumer draws before asking for the next item already
            /// occlude the remaining children.
            /// </summary>
            private static IEnumerable<MaterialMesh> TraverseTreeFrontToBack(NodeInfo parent, PixelMap pixelMap, float[] depthBuffer)
            {
                if (parent.ChildCount == 0)
                {
                    yield return parent.Mesh;
                }
                else
                {
                    foreach (var childInfo in parent.Children)
                    {
                        if (Visible(childInfo.NdcBox, pixelMap, depthBuffer))
                        {
                            foreach (var currentMesh in TraverseTreeFrontToBack(childInfo, pixelMap, depthBuffer))
                            {
                                yield return currentMesh;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Mirror of the front-to-back walk with every child list reversed, so the farthest
            /// stored children come first. Its consumer, the transparent pass, writes no depth, so
            /// only opaque depth culls here.
            /// </summary>
            private static IEnumerable<MaterialMesh> TraverseTreeBackToFront(NodeInfo parent, PixelMap pixelMap, float[] depthBuffer)
            {
                if (parent.ChildCount == 0)
                {
                    yield return parent.Mesh;
                }
                else
                {
                    foreach (var childInfo in parent.Children.Reverse())
                    {
                        if (Visible(childInfo.NdcBox, pixelMap, depthBuffer))
                        {
                            foreach (var currentMesh in TraverseTreeBackToFront(childInfo, pixelMap, depthBuffer))
                            {
                                yield return currentMesh;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Up to 16 leaves become one node whose children are sorted by nearest depth. Larger
            /// sets are split by box centers into four screen quadrants, and a quadrant over 16
            /// leaves is sorted by depth and cut into a nearer and a farther half. Each recursive
            /// call therefore gets fewer leaves. Example: 40 leaves landing 5, 30, 5 and 0 give
            /// groups of 5, 15 nearer, 15 farther and 5. An empty list throws.
            /// </summary>
            private static NodeInfo RecursiveTreeBuilder(List<NodeInfo> leafs)
            {
                if (leafs.Count == 0)
                    throw new System.ArgumentException();

                if (leafs.Count == 1)
                    return leafs[0];

                var parentBox = NdcBox.Union(leafs.Select(info => info.NdcBox));
                if (leafs.Count <= 16)
                    return new NodeInfo(null, leafs.OrderBy(info => info.NdcBox.MinPt.Y).ToArray(), parentBox);

                var parentMid = parentBox.MidPt;
                var subgroups = new List<NodeInfo>[4];

                foreach (var leaf in leafs)
                {
                    var leafMid = leaf.NdcBox.MidPt;
                    // Adds 1 for right of the parent center and 2 for at or above it, so a leaf
                    // exactly on the center goes right and up.
                    var index = (leafMid.X >= parentMid.X ? 1 : 0) + (leafMid.Z < parentMid.Z ? 0 : 2);

                    if (subgroups[index] == null)
                        subgroups[index] = new List<NodeInfo> {leaf};
                    else
                        subgroups[index].Add(leaf);
                }

                var bottomups = new List<List<NodeInfo>>();

                foreach (var subgroup in subgroups)
                {
                    if (subgroup == null)
                        continue;

                    if (subgroup.Count <= 16)
                    {
                        bottomups.Add(subgroup);
                    }
                    else
                    {
                        subgroup.Sort((left, right) => left.NdcBox.MinPt.Y.CompareTo(right.NdcBox.MinPt.Y));
                        var halfCount = subgroup.Count / 2;
                        bottomups.Add(subgroup.Take(halfCount).ToList());
                        bottomups.Add(subgroup.Skip(halfCount).ToList());
                    }
                }

                var leafChildren = bottomups.Select(group => RecursiveTreeBuilder(group)).ToArray();

                return new NodeInfo(null, leafChildren, parentBox);
            }

            /// <summary>
            /// Result of Build: an optional tree root plus an optional array of near-plane meshes
            /// that bypass culling.
            /// </summary>
            public struct Tree
            {
                private readonly NodeInfo? _root;
                private readonly MaterialMesh[] _front;

                // This function is I/O bounded (GetMesh()), not CPU bounded.
                // Meshes are read sequentially so as to keep a consistent reading order.
                public static async Task<Tree> Build(float near, IEnumerable<LodNode> leafs, Transformation meshTranslation, Transfo transfo)
                {
                    // We store here the materials that are truncated by the near plane.
                    // They will not have sorting to do since they are isolated.
                    var infos = new List<NodeInfo>();
                    var meshes = new List<MaterialMesh>();

                    foreach (var node in leafs)
                    {
                        // Meshes are awaited one at a time in input order. Bounds are shifted only
                        // by the translation part of meshTranslation.
                        var mesh = MaterialMesh.Transform(await node.MeshData.GetMesh(), meshTranslation);
                        var bounds = node.MeshData.Bounds;
                        var worldBounds = new Vector3Bounds(
                            bounds.Min + meshTranslation.Translation,
                            bounds.Max + meshTranslation.Translation
                        );

                        var box = NdcBox.FromWorldBounds(near, worldBounds, transfo);

                        // Nodes wholly outside the view are dropped here and never drawn.
                        if (box.FullyClipped)
                            continue;

                        // A box crossing the near plane gives no usable depth or screen extent, so
                        // its mesh goes to the always-drawn list instead of the tree.
                        if (box.PartiallyClippedByNear)
                            meshes.Add(mesh);
                        else
                            infos.Add(new NodeInfo(mesh, null, box));
                    }

                    // With no surviving box the root is null, and a single box becomes the root
                    // leaf itself, drawn without a visibility test.
                    var tree = infos.Count == 0 ? null : (NodeInfo?) RecursiveTreeBuilder(infos);
                    var front = meshes.Count == 0 ? null : meshes.ToArray();

                    return new Tree(tree, front);
                }

                private Tree(NodeInfo? root, MaterialMesh[] front)
                {
                    _root = root;
                    _front = front;
                }

                /// <summary>
                /// Near-plane meshes come first, unconditionally, followed by the culled tree walk.
                /// </summary>
                public IEnumerable<MaterialMesh> TraverseFrontToBack(PixelMap pixelMap, float[] depthBuffer)
                {
                    if (!(_front is null))
                        foreach (var mesh in _front)
                            yield return mesh;

                    if (_root.HasValue)
                        foreach (var mesh in TraverseTreeFrontToBack(_root.Value, pixelMap, depthBuffer))
                            yield return mesh;
                }

                /// <summary>
                /// Tree meshes come before the near-plane meshes here, reversing the front-to-back
                /// order.
                /// </summary>
                public IEnumerable<MaterialMesh> TraverseBackToFront(PixelMap pixelMap, float[] depthBuffer)
                {
                    if (_root.HasValue)
                        foreach (var mesh in TraverseTreeBackToFront(_root.Value, pixelMap, depthBuffer))
                            yield return mesh;

                    if (!(_front is null))
                        foreach (var mesh in _front)
                            yield return mesh;
                }
            }
        }
    }
}
