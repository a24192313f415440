/*
 * Rebuilds a brep's topology from a list of validation defects. It fixes simple defects in place
 * and rebuilds all shells and regions when any shell or region defect is found. `Repair` first
 * sorts the defects into per-kind lists held in fields, then runs the fixers in a fixed order.
 * Defects it cannot handle are collected in `RemainingDefects`. The static rebuild runs as a
 * pipeline: it gathers all faceuses into one shell, splits that shell into connected pieces, gives
 * each piece its own region, merges the regions by containment found with ray tests, and finally
 * sets void/material flags by nesting depth.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using OblaVio.Booleans.IntersectionGraph;

namespace OblaVio.BrepValidation;

using OblaVio.BrepVariants;

/// <summary>
/// Repairs one brep. The defect lists are created lazily by `SortDefects` and read by the fixers
/// that run after it.
/// </summary>
public class BrepRepairer : IBrepRepairer
{
    private IwBrep _brep;

    /// <summary>
    /// Loopuse-orientation defects, fixed by flipping the loop.
    /// </summary>
    private List<Defect>? _lLoopuseIsOrientedIncorrectly;

    /// <summary>
    /// Regions without shells, fixed by removing the region.
    /// </summary>
    private List<Defect>? _lEmptyRegions;

    /// <summary>
    /// Shell and region defects. If this list has any entry, the whole shell/region structure is
    /// rebuilt.
    /// </summary>
    private List<Defect>? _lShellAndRegionsDefects;


    public Brep Brep => (Brep) _brep;

    /// <summary>
    /// Defects left unrepaired. It stays null when every defect went into a fixable list.
    /// </summary>
    public List<Defect>? RemainingDefects { get; private set; }

    public int DefectsCount { get; private set; }

    public int FixedCount { get; private set; }

    public BrepRepairer(IwBrep brep)
    {
        _brep = brep;
    }

    /// <summary>
    /// Runs the fixers in order: loops, then empty regions, then the full rebuild. The rebuild does
    /// not add to `FixedCount`.
    /// </summary>
    public void Repair(IEnumerable<Defect> input)
    {
        DefectsCount = FixedCount = 0;

        // Nothing is changed when there is a fatal defect or when no defect is repairable.
        if (!SortDefects(input))
        {
            return;
        }

        FixIncorrectlyOrientedLoops();

        RemoveEmptyRegions();

        if (_lShellAndRegionsDefects != null && _lShellAndRegionsDefects.Count > 0)
        {
            RecreateShellsAndRegions(_brep);
        }
    }

    /// <summary>
    /// Splits the input by defect type. Returns true only if at least one defect landed in a
    /// fixable list. For example, 3 defects with 3 remaining gives false, and 3 with 1 remaining
    /// gives true.
    /// </summary>
    private bool SortDefects(IEnumerable<Defect> input)
    {
        var lDefects = input.ToList();

        DefectsCount = lDefects.Count;

        // A single fatal defect keeps the whole input as remaining and skips every repair.
        if (lDefects.Any(d => d.Severity == DefectSeverity.Fatal))
        {
            RemainingDefects = lDefects;

            return false;
        }

        foreach (var defect in lDefects)
        {
            switch (defect.Type)
            {
                case DefectType.LoopuseIsOrientedIncorrectly:
                    _lLoopuseIsOrientedIncorrectly ??= new();
                    _lLoopuseIsOrientedIncorrectly.Add(defect);
                    break;
                case DefectType.RegionHasNoShells:
                    _lEmptyRegions ??= new();
                    _lEmptyRegions.Add(defect);
                    break;
                case DefectType.ShellConsistsOfSeveralUnconnectedPieces:
                case DefectType.RegionVoidOrMaterialPropertyIsNotCorrect:
                case DefectType.ManifoldShellIsNotClosed:
                case DefectType.ShellIsNotComplete:
                case DefectType.ShellContainsWrongFaceuses:
                case DefectType.InfiniteRegionHasInvalidNumberOfNegativeShells:
                case DefectType.InfiniteRegionHasInvalidNumberOfPositiveShells:
                case DefectType.FiniteRegionHasInvalidNumberOfNegativeShells:
                case DefectType.UnconnectedRegion:
                    _lShellAndRegionsDefects ??= new();
                    _lShellAndRegionsDefects.Add(defect);
                    break;

                // These two poly-region cases have no body of their own, so they share the default
                // branch and stay remaining.
                case DefectType.PolyRegionHasInvalidOrientationOfOuterShell:
                case DefectType.PolyRegionHasInvalidOrientationOfInnerShell:

                default:
                    RemainingDefects ??= new();
                    RemainingDefects.Add(defect);
                    break;
            }
        }

        return RemainingDefects == null || RemainingDefects.Count < DefectsCount;
    }

    private void FixIncorrectlyOrientedLoops()
    {
        if (_lLoopuseIsOrientedIncorrectly == null || _lLoopuseIsOrientedIncorrectly.Count == 0)
        {
            return;
        }

        foreach (var defect in _lLoopuseIsOrientedIncorrectly)
        {
            // Entries whose type or object does not match are kept as remaining instead of being
            // counted as fixed.
            if (defect.Type != DefectType.LoopuseIsOrientedIncorrectly)
            {
                RemainingDefects.Add(defect);
                continue;
            }

            if (defect.Object1 is not IwLoopuse loopuse)
            {
                RemainingDefects.Add(defect);
                continue;
            }

            // Flips the loop shared by the loopuse, which reverses the reported orientation.
            loopuse.Loop.FlipLoopOrientation();

            FixedCount++;
        }
    }

    private void RemoveEmptyRegions()
    {
        if (_lEmptyRegions == null || _lEmptyRegions.Count == 0)
        {
            return;
        }

        foreach (var defect in _lEmptyRegions)
        {
            if (defect.Type != DefectType.RegionHasNoShells)
            {
                RemainingDefects.Add(defect);
                continue;
            }

            if (defect.Object1 is not IwRegion region)
            {
                RemainingDefects.Add(defect);
                continue;
            }

            // Removes the shell-less region from the brep it belongs to.
            region.Remove<IwRegion, IwBrep>();

            FixedCount++;
        }
    }

    /// <summary>
    /// The order of these steps matters. `SplitShell` needs the single shell made by the reset.
    /// `SplitRegion` distributes the shells it produces. `RestoreMaterialRegions` walks out from
    /// the infinite region that `RestoreRegionHierarchy` sets.
    /// </summary>
    public static void RecreateShellsAndRegions(IwBrep brep)
    {
        var shell = ResetShellsAndRegions(brep);

        SplitShell(shell);

        SplitRegion(brep.InfiniteRegion);

        RestoreRegionHierarchy(brep);

        RestoreMaterialRegions(brep);
    }

    /// <summary>
    /// Moves every faceuse of every old shell into one new faceuse shell inside a new region. That
    /// region becomes the brep's infinite region, and the new shell is returned.
    /// </summary>
    public static IwShell ResetShellsAndRegions(IwBrep brep)
    {
        var region = new IwRegion();
        
        var shell = new IwShell();

        shell.SetShellType(IwTopologyType.IwFaceuse);

        shell.FaceuseList = new(shell);

        region.ShellList.PostInsert(shell);

        foreach (var oldRegion in brep.EnumerateRegions())
        {
            foreach (var oldShell in oldRegion.EnumerateShells())
            {
                if (oldShell.FaceuseList != null)
                {
                    oldShell.FaceuseList.MoveNodes(shell.FaceuseList);
                }
            }

            // Old shells are emptied of faceuses and dropped, so their regions end up with no
            // shells.
            oldRegion.ShellList.Clear();
        }


        // Removes the old regions, which are now empty, before the new region is added. Because of
        // this order the new region is not affected by the removal.
        brep.RegionList.RemoveIf(r => r.ShellsCount() == 0);

        brep.RegionList.PostInsert(region);

        brep.SetInfiniteRegion(region);


        return shell;
    }

    /// <summary>
    /// Repeatedly takes the faceuses connected to the current head faceuse and moves them into a
    /// fresh shell in the same region. This continues until the original shell is empty, and then
    /// the original shell is removed.
    /// </summary>
    public static void SplitShell(IwShell shell)
    {
        if (shell.FaceuseList == null || shell.FaceuseList.Count == 0)
        {
            return;
        }

        var region = shell.Region;
        
        // Pooled list sized for the worst case, where all faceuses form one component. It is
        // returned to the pool when the method exits.
        using var faceListScope = ObjectPool.CheckoutList<IwFaceuse>(
            shell.FaceuseList.Count, out var faceList);

        var traverser = new IwTopologyTraverser();

        while (shell.FaceuseList.Count > 0)
        {
            // Cleared each round so that each new shell gets only its own component.
            faceList.Clear();

            traverser.FaceuseTraversal(shell.FaceuseList.ListHead, out var reachTheStart, faceList);

            var newShell = new IwShell();
            newShell.SetShellType(IwTopologyType.IwFaceuse);

            foreach (var face in faceList)
            {
                // Taking the faceuse out of the old shell is what shrinks `FaceuseList`, so the
                // while loop ends.
                face.Remove<IwFaceuse, IwShell>();
                newShell.PostInsert(face);
            }

            region.ShellList.PostInsert(newShell);
        }

        region.ShellList.Remove(shell);
    }

    /// <summary>
    /// Gives each shell of the region its own new region, copying the void flag, and then removes
    /// the source region.
    /// </summary>
    public static void SplitRegion(IwRegion region)
    {
        var brep = region.Brep;

        while (region.ShellList.Count > 0)
        {
            var shell = region.ShellList.ListHead;

            region.ShellList.Remove(shell);

            var newRegion = new IwRegion();

            newRegion.IsVoidRegion = region.IsVoidRegion;

            newRegion.ShellList.PostInsert(shell);

            brep.RegionList.PostInsert(newRegion);
        }

        // If the source region was the infinite one, the infinite pointer moves to the next region
        // before the source is removed, so it does not refer to a removed region.
        if (ReferenceEquals(brep.InfiniteRegion, region))
        {
            brep.SetInfiniteRegion(region.NextListNode);
        }

        brep.RegionList.Remove(region);
    }

    /// <summary>
    /// For each shell still without an orientation, computes orientation on its connectivity
    /// component. If that succeeds, the shape is recorded as a node. Then each pair of nodes is
    /// tested for containment with ray fires.
    /// </summary>
    public static void RestoreRegionHierarchy(IwBrep brep)
    {
        using var nodeScope =
            ObjectPool.CheckoutList<ShapeHierarchyNode>(4, out var shapeNodes);

        foreach (var region in brep.EnumerateRegions())
        {
            foreach (var shell in region.EnumerateShells())
            {
                if (!shell.HasOrientation())
                {
                    var (shape, lCompShells) =
                        IwShell.ExtractConnectivityCompoenentShells(shell);

                    IwShell.CalculateOrientation(shape, lCompShells, brep.Tolerance);

                    if (shell.HasOrientation())
                    {
                        shapeNodes.Add(new(shape));
                    }
                }
            }
        }


        // With one shape or none there is no nesting to work out, so the `else` branch only picks
        // an infinite region.
        if (shapeNodes.Count > 1)
        {
            var pointClass = new IwPointClass();

            for (var i = 0; i < shapeNodes.Count - 1; i++)
            {
                var node1 = shapeNodes[i];
                var point1 = node1.Shape.GetPointOnShape();

                for (var j = i + 1; j < shapeNodes.Count; j++)
                {
                    var node2 = shapeNodes[j];

                    var point2 = node2.Shape.GetPointOnShape();

                    // Fires a ray along +X from a point of the second shape against the first
                    // shape. A hit region whose head shell has opposite orientation means the
                    // second shape lies inside the first.
                    node1.Shape.RayFire(
                        point2,
                        IwVector3d.UnitX,
                        brep.Tolerance,
                        out var out1,
                        ref pointClass);

                    if (out1 != null && out1.ShellList.ListHead.Orientation == IwOrientationType.OppositeOrientation)
                    {
                        node2.AddParent(node1, out1);
                    }
                    else
                    {
                        // Tries the reverse containment when the first test does not show nesting.
                        node2.Shape.RayFire(
                            point1,
                            IwVector3d.UnitX,
                            brep.Tolerance,
                            out out1,
                            ref pointClass);

                        if (out1 != null &&
                            out1.ShellList.ListHead.Orientation == IwOrientationType.OppositeOrientation)
                        {
                            node1.AddParent(node2, out1);
                        }
                    }
                }
            }


            IwRegion? outerRegion = null;

            foreach (var node in shapeNodes)
            {
                // Shapes with no parent are outermost. Their outer regions are merged into the
                // first one, which becomes the infinite region.
                if (node.ParentsCount == 0)
                {
                    if (outerRegion == null)
                    {
                        outerRegion = node.OuterRegion;
                    }
                    else
                    {
                        IGRegionUtils.CombineRegions(outerRegion, node.OuterRegion);
                    }
                }
                else
                {
                    ShapeHierarchyNode? maxNode = null;
                    IwRegion?           maxRegion = null;

                    // Picks the enclosing shape with the most parents, which is the innermost
                    // container. For example, if A contains B and B contains C, then C's parents
                    // are A (0 parents) and B (1 parent), so C merges into the region it was found
                    // in inside B.
                    foreach (var (shapeNode, region) in node.Parents)
                    {
                        if (maxNode == null ||
                            shapeNode.ParentsCount > maxNode.ParentsCount)
                        {
                            maxNode = shapeNode;
                            maxRegion = region;
                        }
                    }

                    IGRegionUtils.CombineRegions(maxRegion!, node.OuterRegion);
                }
            }

            brep.SetInfiniteRegion(outerRegion);
        }

        else
        {
            // Uses the first region whose head shell has the same orientation, and otherwise falls
            // back to the brep's own search.
            var infRegion = brep.EnumerateRegions()
                .FirstOrDefault(r => r.ShellList.ListHead.Orientation ==
                                     IwOrientationType.SameOrientation);

            if (infRegion != null)
            {
                brep.SetInfiniteRegion(infRegion);
            }
            else
            {
                brep.FindAndSetInfiniteRegion();
            }
        }
    }

    /// <summary>
    /// A shape that has been given an orientation, together with the shapes that contain it.
    /// </summary>
    private class ShapeHierarchyNode
    {
        public IwShape Shape { get; }

        public IwRegion? OuterRegion { get; }


        // Maps [Parent-Shape, Region the child was found in]
        public Dictionary<ShapeHierarchyNode, IwRegion>? Parents { get; private set; }

        public int ParentsCount => Parents?.Count ?? 0;


        public ShapeHierarchyNode(IwShape shape)
        {
            Shape = shape;

            OuterRegion = FindOuterRegion();
        }

        /// <summary>
        /// Checks both faceuses of each face and returns the region of the first shell with the
        /// same orientation. Returns null if there is none.
        /// </summary>
        private IwRegion? FindOuterRegion()
        {
            foreach (var face in Shape.EnumerateFaces())
            {
                var use = face.UpwardFaceuse;

                if (use.Shell.Orientation == IwOrientationType.SameOrientation)
                {
                    return use.Shell.Region;
                }

                use = use.OtherFaceuse;

                if (use.Shell.Orientation == IwOrientationType.SameOrientation)
                {
                    return use.Shell.Region;
                }
            }

            return null;
        }

        public void AddParent(ShapeHierarchyNode shapeNode, IwRegion region)
        {
            Parents ??= new();

            // `Dictionary.Add` throws if the same parent is added twice.
            Parents.Add(shapeNode, region);
        }
    }

    /// <summary>
    /// Breadth-first walk across faceuse pairs, starting from the infinite region at depth 0. The
    /// marker makes sure each region is queued once.
    /// </summary>
    public static void RestoreMaterialRegions(IwBrep brep)
    {
        var queueRegions = new Queue<(IwRegion region, int parents)>();

        queueRegions.Enqueue((brep.InfiniteRegion, 0));

        using var _ = IwTopology.GetMarker();

        _.Mark(brep.InfiniteRegion);

        while (queueRegions.TryDequeue(out var regionTuple))
        {
            // Even depth means void and odd depth means material. For example, outside is 0
            // (void), a solid is 1 (material), and a cavity inside the solid is 2 (void).
            regionTuple.region.IsVoidRegion = regionTuple.parents % 2 == 0;
            
            foreach (var shell in regionTuple.region.EnumerateShells())
            {
                foreach (var faceuse in shell.EnumerateFaceuses())
                {
                    // The region on the other side of a faceuse is queued only the first time it
                    // is marked, one level deeper.
                    if (_.TryMark(faceuse.OtherFaceuse.Shell.Region))
                    {
                        queueRegions.Enqueue((faceuse.OtherFaceuse.Shell.Region, regionTuple.parents + 1));
                    }
                }
            }
        }
    }
}
