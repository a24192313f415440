/*
 * Reports information-level defects for polygon B-reps: shells whose faces do not form one
 * connected piece, and regions whose shells are wrongly oriented. For each region it chooses the
 * shell with the largest bounding-box volume as the outer shell. Meanwhile it walks each shell's
 * faces breadth-first through shared edges. It then checks that the outer shell does not bound a
 * void region and that every other shell does.
 */
namespace OblaVio.BrepValidation.PolyBody
{
    using System.Collections.Generic;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Polygon;

    internal class PolyShellFacesConnectivityValidator : ValidatorBase<IwPolyBrep>
    {
        public PolyShellFacesConnectivityValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyBrep brep)
        {
            // One marker serves all shells and regions. The face walk counts a face only when
            // TryMark succeeds, and the marker is released once enumeration ends or is disposed.
            using (var markerFaces = IwTopology.GetMarker())
            {
                foreach (var region in brep.EnumerateRegions())
                {
                    double volume = 0;
                    IwPolyShell outerShell = null;
                    foreach (var shell in region.EnumerateShells())
                    {
                        var box = shell.CalculateBoundingBox();
                        // A shell without a bounding box counts as volume 0. Because the
                        // comparison is strict, the first of several equally sized shells stays
                        // outer.
                        double curVol = box.HasValue ? box.Value.Volume() : 0;
                        if (outerShell == null || volume < curVol)
                        {
                            outerShell = shell;
                            volume = curVol;
                        }

                        int markedFaces = 0;
                        var queue = new Queue<IwPolyFace>(shell.FaceList.Count);
                        // The walk starts from the shell's first face and marks every face
                        // reachable through edges shared within the same shell.
                        queue.Enqueue(shell.FaceList.ListHead);

                        while (queue.TryDequeue(out var face))
                        {
                            if (markerFaces.TryMark(face))
                            {
                                markedFaces++;
                                foreach (var loop in face.EnumerateLoops())
                                {
                                    foreach (var edge in loop.EnumerateEdges())
                                    {
                                        // Radials include the other faces sharing this edge, which
                                        // is how the walk crosses to neighbours; faces of another
                                        // shell sharing the edge are left to that shell's walk.
                                        foreach (var radialEdge in edge.EnumerateAllRadials())
                                        {
                                            if (radialEdge.PolyFace.PolyShell == shell && !markerFaces.IsMarked(radialEdge.PolyFace))
                                            {
                                                queue.Enqueue(radialEdge.PolyFace);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // For example, a shell of 12 faces where only 6 are reachable from the
                        // first face leaves markedFaces at 6, so the shell is reported as
                        // unconnected.
                        if (markedFaces < shell.FaceList.Count)
                        {
                            yield return new Defect(DefectType.ShellConsistsOfSeveralUnconnectedPieces, shell);
                        }
                    }

                    if (BrepAnalysis.PolyTopologyAnalysis.BoundsVoidRegion(outerShell))
                    {
                        yield return new Defect(DefectType.PolyRegionHasInvalidOrientationOfOuterShell, outerShell);
                    }

                    // Every shell other than the chosen outer one is expected to bound a void
                    // region.
                    foreach (var shell in region.EnumerateShells())
                    {
                        if (shell != outerShell && !BrepAnalysis.PolyTopologyAnalysis.BoundsVoidRegion(shell))
                        {
                            yield return new Defect(DefectType.PolyRegionHasInvalidOrientationOfInnerShell, shell);
                        }
                    }
                }
            }
        }
    }
}
