using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepAnalysis;

namespace OblaVio.BrepValidation
{
    /// <summary>
    /// A class for repairing Poly brep (triangular mesh) by fixing certain types of defects 
    /// detected using the PolyBrepValidator class (polygon face orientation, defective topology, etc.)
    /// </summary>
    public class PolyBrepRepairer: IBrepRepairer
    {
        private IwPolyBrep? _brep;
        private List<Defect>? _lFacesToRemove;
        private List<Defect>? _lLoopUseIsOrientedIncorrectly;
        private List<Defect>? _lShellConsistsOfSeveralUnconnectedPieces;
        private List<Defect>? _lInconsistencyInFacesOrientation;

        public Brep Brep => _brep;

        public List<Defect>? RemainingDefects { get; private set; }

        public int DefectsCount { get; private set; }

        public int FixedCount { get; private set; }

        public PolyBrepRepairer(IwPolyBrep brep)
        {
            _brep = brep;
        }

        /// <summary>
        /// The repairing routine.
        /// </summary>
        /// <param name="input">Collection of defects to repair</param>
        public void Repair (IEnumerable<Defect> input)
        {
            DefectsCount = FixedCount = 0;
            if (!SortDefects(input))
            {
                // Abort fixing if any of the found defects is fatal (independently from other factors)
                return;
            }
            // The non-fatal path may leave RemainingDefects null when every defect was sortable,
            // and the repair steps below add to it without a null check.
            RemainingDefects ??= new List<Defect>(); //old defects we cannot fix with this class

            // Order matters: faces are deleted before loops are flipped and shells split, so later
            // steps walk only surviving faces, and orientation runs last on the final shell
            // layout.
            DeleteFaces();
            FixIncorrectlyOrientedLoops();
            SplitShells();
            FixFacesOrientation();
        }

        /// <summary>
        /// Sorts the defect list for easy invoking the dedicated repair method separately for each defect type and checks
        /// for any fatal defects.
        /// </summary>
        /// <returns>
        /// Returns false if any of the found defects is fatal, so fixing should be aborted. True otherwise.
        /// </returns>
        private bool SortDefects(IEnumerable<Defect> input)
        {
            var defects = input.ToList();
            DefectsCount = defects.Count;
            if (defects.Any(d => d.Severity == DefectSeverity.Fatal))
            {
                RemainingDefects = defects;
                return false;
            }

            foreach (var d in defects)
            {
                switch (d.Type)
                {
                    case DefectType.LoopuseIsOrientedIncorrectly:
                        _lLoopUseIsOrientedIncorrectly ??= new List<Defect>();
                        _lLoopUseIsOrientedIncorrectly.Add(d);
                        break;
                    case DefectType.ShellConsistsOfSeveralUnconnectedPieces:
                        _lShellConsistsOfSeveralUnconnectedPieces ??= new List<Defect>();
                        _lShellConsistsOfSeveralUnconnectedPieces.Add(d);
                        break;
                    case DefectType.PolyRegionHasInvalidOrientationOfOuterShell:
                    case DefectType.PolyRegionHasInvalidOrientationOfInnerShell:
                    case DefectType.InconsistencyInFacesOrientation:
                        _lInconsistencyInFacesOrientation ??= new List<Defect>();
                        _lInconsistencyInFacesOrientation.Add(d);
                        break;
                    case DefectType.FaceHasNoLoops:
                    case DefectType.FaceHasZeroNormal:
                    case DefectType.DuplicateFaces:
                        _lFacesToRemove ??= new List<Defect>();
                        _lFacesToRemove.Add(d);
                        break;
                    default:
                        RemainingDefects ??= new List<Defect>();
                        RemainingDefects.Add(d);
                        break;
                }
            }

            // The repair proceeds when no defects were left over or at least one defect was sorted
            // into a fixable bucket; it aborts only when every defect is unfixable.
            return (RemainingDefects == null || RemainingDefects.Count < DefectsCount);
        }

        /// <summary>
        /// Deletes the invalid faces.
        /// <remarks>PolyBrepValidator detects 3 cases of invalid faces:<br/>
        /// - face with missing loops (PolyFace.LoopsCount == 0)<br/>
        /// - face with zero normal<br/>
        /// - duplicate faces
        /// </remarks>
        /// </summary>
        private void DeleteFaces()
        {
            if (_lFacesToRemove == null || _lFacesToRemove.Count == 0)
            {
                return;
            }

            foreach (var d in _lFacesToRemove)
            {
                IwPolyFace? face = null;
                if (d.Type == DefectType.DuplicateFaces)
                {
                    // For a duplicate pair only the second face is deleted, so the first copy
                    // stays in the shell.
                    face = (IwPolyFace)d.Object2;
                }
                if (d.Type == DefectType.FaceHasNoLoops || d.Type == DefectType.FaceHasZeroNormal)
                {
                    face = (IwPolyFace)d.Object1;
                }

                if (face == null)
                {
                    RemainingDefects.Add(d);
                    continue;
                }
                // The defect lists are built from the validator's snapshot, so a face deleted here
                // can still be referenced by a later orientation defect; FixFacesOrientation skips
                // disposed faces for that reason.
                face.PolyBrep.DeletePolyFace(face, false, true, true);
                FixedCount++;
            }
        }

        /// <summary>
        /// Reverses incorrectly oriented loops.
        /// <remarks>PolyBrepValidator detects LoopUseIsOrientedIncorrectly case by comparing the normal of the loop's polygon to the normal of the associated face.
        /// As result of the repairing we should get either reversedness or right-handedness of all loops in this face simultaneously, i.e. their normals must be
        /// calculated the same way.
        /// </remarks>
        /// </summary>
        private void FixIncorrectlyOrientedLoops()
        {
            if (_lLoopUseIsOrientedIncorrectly == null || _lLoopUseIsOrientedIncorrectly.Count == 0)
            {
                return;
            }

            foreach (var d in _lLoopUseIsOrientedIncorrectly)
            {
                if (d.Type != DefectType.LoopuseIsOrientedIncorrectly)
                {
                    RemainingDefects.Add(d);
                    continue;
                }
                if (d.Object1 is not IwPolyLoop loop)
                {
                    RemainingDefects.Add(d);
                    continue;
                }
                loop.ReverseOrientation();
                FixedCount++;
            }
        }

        /// <summary>
        /// Splits apart shells consisting of several unconnected pieces.
        /// </summary>
        private void SplitShells()
        {
            if (_lShellConsistsOfSeveralUnconnectedPieces == null || _lShellConsistsOfSeveralUnconnectedPieces.Count == 0)
            {
                return;
            }

            foreach (var d in _lShellConsistsOfSeveralUnconnectedPieces)
            {
                if (d.Type != DefectType.ShellConsistsOfSeveralUnconnectedPieces)
                {
                    RemainingDefects.Add(d);
                    continue;
                }
                if (d.Object1 is not IwPolyShell shell)
                {
                    RemainingDefects.Add(d);
                    continue;
                }
                // The face set is captured before the face list is cleared, because the shell's
                // own list is emptied and refilled piece by piece.
                var allFaces = new HashSet<IwPolyFace>(shell.EnumerateFaces()); 
                using var marker = IwTopology.GetMarker();

                // After clearing, each connected piece is reinserted; the first piece reuses the
                // original shell and every further piece gets a new shell in the same region.
                shell.FaceList.Clear();
                var first = true;
                while (allFaces.Count > 0)
                {
                    var faces = new List<IwPolyFace>();
                    var queue = new Queue<IwPolyFace>();
                    // Each outer pass seeds a breadth-first walk from any face not yet assigned,
                    // so one pass collects exactly one edge-connected piece.
                    queue.Enqueue(allFaces.First());
                    while (queue.TryDequeue(out var curFace))
                    {
                        // A face can be enqueued several times through different edges; TryMark
                        // fails on repeats so each face is added once.
                        if (!marker.TryMark(curFace))
                        {
                            continue;
                        }
                        faces.Add(curFace);
                        foreach (var loop in curFace.EnumerateLoops())
                        {
                            foreach (var edge in loop.EnumerateEdges())
                            {
                                var adjFace = edge.Radial?.PolyFace;
                                if (adjFace != null && !marker.IsMarked(adjFace)) //null if edge is wire edge
                                {
                                    queue.Enqueue(adjFace);
                                }
                            }
                        }
                    }

                    // Removing the collected piece guarantees progress: the seed face is always
                    // marked and added, so the loop ends after one pass per piece.
                    allFaces.ExceptWith(faces);
                    var newShell = first ? shell : new IwPolyShell(shell.PolyRegion);
                    first = false;
                    if (newShell != shell)
                    {
                        // Called only for new shells, so the original shell is never notified
                        // about splitting into itself.
                        shell.SplitNotification(shell, newShell);
                    }
                    foreach (var f in faces)
                    {
                        newShell.FaceList.PostInsert(f);
                    }
                }
                // One split shell counts as one fix regardless of how many pieces it yields.
                FixedCount++;
            }
        }

        /// <summary>
        /// Reverses the orientation of faces as well as shells and regions.
        /// <remarks>
        /// 1) PolyBrepValidator detects InconsistencyInFacesOrientation by checking if any two adjacent faces have conflicting orientation (i.e. the orientation of common edge is the same
        /// for the both, not opposite like it is supposed to be). We also additionally handle inconsistency in the orientation of shells and regions, which can be classified either
        /// as InconsistencyInFacesOrientation or PolyRegionHasInvalidOrientationOfOuterShell/PolyRegionHasInvalidOrientationOfInnerShell. <br/>
        /// 1.1) Classification of shells and regions is done in the following way: <br/>
        /// - We assume that all faces constituting the first shell in the shell list of the region are oriented correctly. <br/>
        /// - If that is not the case we are getting inconsistency somewhere during the traversal, and orientation of subsequent faces is fixed accordingly.<br/>
        /// - The first shell acts as the key for the classification algorithm of other shells and regions:<br/>
        /// - If the first shell is outer, as it has to be, all other shells in all regions are classified by the "in-out" principle: <br/>
        /// - If the shell is contained in another shell (using point in the face's hull as a test), it is oriented as inner; <br/>
        /// - If it is not contained in another shell (or not contained by anyone) it is classified as outer; <br/>
        /// - If it is contained in another shell (in another region), we assume that its a volumetric hole, and it is oriented conversely as inner.<br/>
        /// - As for regions, the classification "in-out" principle is not applicable to them (at the moment, sorry), but we may still use the general assumption about the existence 
        ///   of one outer shell somewhere in each region, which would mean that the rest shells should be oriented inward.<br/>
        /// - This assumption also helps to identify the situation when all shells in the region are oriented conversely, while having consistency inside the shells, in this case
        ///   we reverse the whole region and all its shells.<br/>
        /// </remarks>
        /// </summary>
        private void FixFacesOrientation()
        {
            if (_lInconsistencyInFacesOrientation == null || _lInconsistencyInFacesOrientation.Count == 0)
            {
                return;
            }
            using var marker = IwTopology.GetMarker();
            foreach (var d in _lInconsistencyInFacesOrientation)
            {
                if (d.Type == DefectType.InconsistencyInFacesOrientation)
                {
                    if (d.Object1 is not IwPolyFace face)
                    {
                        RemainingDefects.Add(d);
                        continue;
                    }
                    if (face.IsDisposed)
                    {
                        continue;
                    }

                    // Several defects can point to faces of the same shell; marking the shell
                    // makes it processed once while each defect is still counted as fixed.
                    if (marker.TryMark(face.PolyShell))
                    {
                        MakeFacesOrientationConsistentForSingleShell(face.PolyShell);
                    }
                    FixedCount++;
                    continue;
                }
                
                if (d.Type is DefectType.PolyRegionHasInvalidOrientationOfOuterShell or DefectType.PolyRegionHasInvalidOrientationOfInnerShell)
                {
                    // Do nothing here with regions (even if the orientation is invalid),
                    // as it will be fixed by the MakeRegionsAndShellsConsistent method
                    FixedCount++;
                    continue;
                }
                
                RemainingDefects.Add(d);
            }
            // Runs even when only region-level defects were collected, since those are resolved
            // solely here.
            MakeRegionsAndShellsConsistent(_brep);
        }

        /// <summary>
        /// Reverses orientation of faces inside foward shell traversal (single shell).
        /// </summary>
        /// <param name="shell">The PolyShell passed by reference.</param>
        private void MakeFacesOrientationConsistentForSingleShell(IwPolyShell shell)
        {
            using var marker = IwTopology.GetMarker();
            // The list head face is taken as correctly oriented and every other face in the shell
            // is aligned to it.
            marker.Mark(shell.FaceList.ListHead);
            var queue = new Queue<IwPolyFace>();
            queue.Enqueue(shell.FaceList.ListHead);
            while (queue.TryDequeue(out var face))
            {
                foreach (var loop in face.EnumerateLoops())
                {
                    foreach (var edge in loop.EnumerateEdges())
                    {
                        var adjacentFace = edge.Radial?.PolyFace;
                        // TryMark doubles as the visited check, so each face is reversed at most
                        // once and only relative to the face that reached it first.
                        if (adjacentFace == null || !marker.TryMark(adjacentFace))
                        {
                            continue;
                        }
                        queue.Enqueue(adjacentFace);
                        // Adjacent faces sharing an edge should traverse it in opposite
                        // directions; equal start vertices mean the neighbour disagrees and is
                        // flipped.
                        if (edge.StartVertex == edge.Radial!.StartVertex)
                        {
                            adjacentFace.ReverseOrientation();
                        }
                    }
                }
            }
            // If aligning to the head face left the shell enclosing a void, the whole shell is
            // turned outward.
            if (shell.BoundsVoidRegion())
            {
                shell.ReverseOrientation();
            }
        }

        /// <summary>
        /// Reverses orientation of regions and shells that are not consistent individually.
        /// </summary>
        /// <param name="brep">The PolyBrep passed by reference.</param>
        public static void MakeRegionsAndShellsConsistent(IwPolyBrep brep)
        {
            var shellList = brep.EnumerateShells().Select(s => new PolyShellHierarchyNode(s)).ToList();
            for (var i = 0; i < shellList.Count; i++)
            {
                // First every shell is made outward-facing, so children in the hierarchy can later
                // be reversed into inner shells uniformly.
                if (shellList[i].Shell.BoundsVoidRegion())
                {
                    shellList[i].Shell.ReverseOrientation();
                }
            }
            for (var i = 0; i < shellList.Count - 1; i++)
            {
                for (var j = i + 1; j < shellList.Count; j++)
                {
                    // Each pair is tested both ways; a shell gains every shell that contains it as
                    // a potential parent.
                    if (shellList[i].Shell.IsContainedIn(shellList[j].Shell))
                    {
                        shellList[i].AddParentNode(shellList[j]);
                    }
                    else if (shellList[j].Shell.IsContainedIn(shellList[i].Shell))
                    {
                        shellList[j].AddParentNode(shellList[i]);
                    }
                }
            }

            var roots = new List<PolyShellHierarchyNode>();
            foreach (var s in shellList)
            {
                if (s.PotentialParents == null || s.PotentialParents.Count == 0)
                {
                    roots.Add(s);
                    continue;
                }
                // The direct parent is the container that is itself nested deepest, i.e. has the
                // most containers; for parents nested 0 and 1 deep, the one nested 1 deep wins.
                PolyShellHierarchyNode? deepestSubtree = null;
                foreach (var p in s.PotentialParents)
                {
                    if (deepestSubtree == null || (deepestSubtree.PotentialParents?.Count ?? 0) < (p.PotentialParents?.Count ?? 0))
                    {
                        deepestSubtree = p;
                    }
                }
                deepestSubtree.AddChildNode(s);
            }

            var queue = new Queue<PolyShellHierarchyNode>(roots);
            while (queue.TryDequeue(out var curNode))
            {
                // Each root, and each grandchild at any depth, starts a new region; its direct
                // children become inverted inner shells of that region, alternating outer and
                // inner by nesting level.
                var newRegion = new IwPolyRegion(brep);
                curNode.Shell.Remove<IwPolyShell, IwPolyRegion>();
                newRegion.ShellList.PostInsert(curNode.Shell);
                if (curNode.ActualChildren == null)
                {
                    continue;
                }
                foreach (var child in curNode.ActualChildren)
                {
                    child.Shell.ReverseOrientation();
                    child.Shell.Remove<IwPolyShell, IwPolyRegion>();
                    newRegion.ShellList.PostInsert(child.Shell);
                    if (child.ActualChildren == null)
                    {
                        continue;
                    }
                    foreach (var grandChild in child.ActualChildren)
                    {
                        queue.Enqueue(grandChild);
                    }
                }
            }
            // Regions emptied by moving their shells out are dropped, leaving only the regions
            // built above.
            brep.RegionList.RemoveIf(r => r.ShellList.Count == 0);
        }
        
        /// <summary>
        /// A helper class representing "in-out" hierarchy list of shells in the original PolyBrep (which is not correcty stored in it)
        /// The class is used in fixing of the regions and shells orientation
        /// </summary>
        private class PolyShellHierarchyNode
        {
            public IwPolyShell Shell { get; }
            /// <summary>
            /// Holds all containing shells, not just the immediate one; ActualChildren keeps only
            /// direct nesting.
            /// </summary>
            public List<PolyShellHierarchyNode>? PotentialParents { get; private set; } //list of shells in which the shell actually contained
            public List<PolyShellHierarchyNode>? ActualChildren { get; private set; } 
            
            public PolyShellHierarchyNode(IwPolyShell shell)
            {
                Shell = shell;
                PotentialParents = null;
            }

            public void AddParentNode(PolyShellHierarchyNode parent)
            {
                PotentialParents ??= new List<PolyShellHierarchyNode>();
                PotentialParents.Add(parent);
            }

            public void AddChildNode(PolyShellHierarchyNode child)
            {
                ActualChildren ??= new List<PolyShellHierarchyNode>();
                ActualChildren.Add(child);
            }
        }
    }
}
