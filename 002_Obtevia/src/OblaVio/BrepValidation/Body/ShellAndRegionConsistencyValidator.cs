/*
 * Checks region and shell structure of a manifold solid body. It does this by walking
 * breadth-first from the infinite region through faces into neighbouring regions. Depth counts the
 * faces crossed: even depths must be void regions and odd depths material. Each shell met along
 * the way is checked by ValidateShell for closure and completeness. When the
 * CheckShellOrientations option is set, the shell orientation counts are also checked. One
 * topology marker records visited regions for the whole walk. Regions it never reaches are
 * reported afterwards as unconnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace OblaVio.BrepValidation.Body
{
    internal class ShellAndRegionConsistencyValidator : ValidatorBase<IwBrep>
    {
        #region Constructor

        public ShellAndRegionConsistencyValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<Defect> ProcessValidation(IwBrep brep)
        {
            // Non-manifold bodies yield no defects from this validator.
            if (!brep.IsManifoldSolid())
                yield break;
            
            using IwTopology.ITopologyMarker marker = IwTopology.GetMarker();
            // The infinite region is marked before the walk so no neighbour can enqueue it again.
            marker.Mark(brep.InfiniteRegion);
            Queue<(IwRegion Region, int Depth)> regionsQueue = new Queue<(IwRegion, int)>();
            regionsQueue.Enqueue((brep.InfiniteRegion, 0));
            while (regionsQueue.TryDequeue(out var regionInfo))
            {
                IwRegion region = regionInfo.Region;
                int depth = regionInfo.Depth;
                // Depth 0 is the infinite region and must be void. A region behind one face is at
                // depth 1 and must be material. A cavity inside that is at depth 2 and must be
                // void again.
                if ((depth % 2 == 0) != region.IsVoidRegion)
                {
                    yield return new Defect(DefectType.RegionVoidOrMaterialPropertyIsNotCorrect, region, null,
                        $"Region with depth={depth} should have IsVoidRegion={(depth % 2 == 0)}");
                }

                int positiveShellsCount = 0;
                int negativeShellsCount = 0;
                foreach (IwShell shell in region.EnumerateShells())
                {
                    foreach (Defect defect in ValidateShell(shell))
                    {
                        yield return defect;
                    }
                    // regions adjacent to the current one through a face
                    foreach (IwFaceuse faceuse in shell.EnumerateFaceuses())
                    {
                        IwRegion connectedRegion = faceuse.OtherFaceuse.Shell.Region;
                        // A region already marked is not enqueued again, so each region is
                        // processed once, at the depth first reached.
                        if (!marker.TryMark(connectedRegion)) continue;
                        
                        regionsQueue.Enqueue((connectedRegion, depth + 1));
                    }

                    if (Options.Get(ValidatorOptions.Option.CheckShellOrientations))
                    {
                        switch (shell.Orientation)
                        {
                            case IwOrientationType.SameOrientation:
                                positiveShellsCount++;
                                break;
                            case IwOrientationType.OppositeOrientation:
                                negativeShellsCount++;
                                break;
                        }
                    }
                }

                // A region with no shells is reported, and the orientation checks are skipped for
                // it.
                if (region.ShellList.Count == 0)
                {
                    yield return new Defect(DefectType.RegionHasNoShells, region);
                    continue;
                }
                
                if (!Options.Get(ValidatorOptions.Option.CheckShellOrientations))
                    continue;
                
                // The infinite region must have no opposite-oriented shells and at least one
                // same-oriented shell. Every other region must have exactly one opposite-oriented
                // shell.
                if (region == brep.InfiniteRegion)
                {
                    if (negativeShellsCount != 0)
                        yield return new Defect(DefectType.InfiniteRegionHasInvalidNumberOfNegativeShells, region);
                    if (positiveShellsCount == 0)
                        yield return new Defect(DefectType.InfiniteRegionHasInvalidNumberOfPositiveShells, region);
                }
                else
                {
                    if (negativeShellsCount != 1)
                        yield return new Defect(DefectType.FiniteRegionHasInvalidNumberOfNegativeShells, region);
                }
            }
            
            // The walk only crosses faces, so regions reached by no face path from the infinite
            // region remain unmarked here.
            foreach (IwRegion region in brep.EnumerateRegions())
            {
                if (marker.IsMarked(region))
                    continue;
                
                yield return new Defect(DefectType.UnconnectedRegion, region);
            }
        }

        /// <summary>
        /// Traverses faceuses from the shell's list head and compares the traversal with the
        /// shell's own faceuse list. An open traversal, fewer faceuses found or more found each
        /// yield a single defect and end the check. With equal counts, any listed faceuse the
        /// traversal missed means the shell holds a faceuse from elsewhere.
        /// </summary>
        protected IEnumerable<Defect> ValidateShell(IwShell shell)
        {
            IwFaceuse faceuse = shell.FaceuseList.ListHead;
            IwTopologyTraverser traverser = new IwTopologyTraverser();
            List<IwFaceuse> connectedFaceuses = new List<IwFaceuse>(shell.FaceuseList.Count);
            traverser.FaceuseTraversal(faceuse, out bool closed, connectedFaceuses);
            
            if (!closed)
            {
                yield return new Defect(DefectType.ManifoldShellIsNotClosed, shell);
                yield break;
            }
            if (connectedFaceuses.Count < shell.FaceuseList.Count)
            {
                yield return new Defect(DefectType.ShellConsistsOfSeveralUnconnectedPieces, shell);
                yield break;
            }
            if (connectedFaceuses.Count > shell.FaceuseList.Count)
            {
                yield return new Defect(DefectType.ShellIsNotComplete, shell);
                yield break;
            }
            
            using IwTopology.ITopologyMarker marker = IwTopology.GetMarker();
            // This marker is separate from the region marker held by the caller, so marking
            // faceuses does not disturb the region walk.
            connectedFaceuses.ForEach((f) => marker.Mark(f));
            if (shell.EnumerateFaceuses().Any((f) => !marker.IsMarked(f)))
                yield return new Defect(DefectType.ShellContainsWrongFaceuses, shell);
        }

        #endregion
    }
}
