using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.BrepValidation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A box validates clean; with its solid marked void, validation reports it and repair
/// rebuilds the regions so it validates clean again; with a face deleted, the four edges
/// around the hole are reported lamina.
/// </summary>
public class RepairTests
{
    [Fact]
    public void VoidMarkedSolidIsReportedAndRepaired()
    {
        var box = Boxes.At(0, 0, 0);
        Assert.Empty(box.ValidateWithMediumLevel());

        box.Get<IwBrep>().GetRegions().First(r => r != box.Get<IwBrep>().InfiniteRegion).IsVoidRegion = true;
        Assert.Contains(box.ValidateWithMediumLevel(), d => d.Type == DefectType.RegionVoidOrMaterialPropertyIsNotCorrect);

        Assert.True(box.Repair());
        Assert.Empty(box.ValidateWithMediumLevel());
    }

    [Fact]
    public void BoxWithAMissingFaceHasLaminaEdgesAroundTheHole()
    {
        var box = Boxes.At(0, 0, 0);
        var brep = box.Get<IwBrep>();
        brep.DeleteFace(brep.GetFaces().First());

        Assert.Equal(4, box.ValidateWithMediumLevel().Count(d => d.Type == DefectType.EdgeIsLamina));
    }

    /// <summary>
    /// Two unit cubes of one poly body share the edge x = y = 1; each is one shell, and neither is
    /// reported in pieces.
    /// </summary>
    [Fact]
    public void PolyShellsSharingAnEdgeAreEachInOnePiece()
    {
        List<PolyFaceInfo> Cube(double x, double y)
        {
            IwVector3d P(int i, int j, int k) => new(x + i, y + j, k);
            return new[]
            {
                new[] { P(0, 0, 0), P(0, 1, 0), P(1, 1, 0), P(1, 0, 0) }, new[] { P(0, 1, 0), P(0, 1, 1), P(1, 1, 1), P(1, 1, 0) },
                new[] { P(1, 1, 0), P(1, 1, 1), P(1, 0, 1), P(1, 0, 0) }, new[] { P(1, 0, 0), P(1, 0, 1), P(0, 0, 1), P(0, 0, 0) },
                new[] { P(0, 0, 0), P(0, 0, 1), P(0, 1, 1), P(0, 1, 0) }, new[] { P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1) },
            }.Select(f => new PolyFaceInfo(f.ToList(), null)).ToList();
        }
        var poly = new List<List<PolyFaceInfo>> { Cube(0, 0), Cube(1, 1) }.TranslateGivenTolNoCleanup(1e-6);
        // The cubes' uses of the shared edge go into one radial ring.
        var shared = poly.EnumerateFaces().SelectMany(f => f.EnumerateEdges())
            .Where(e => e.StartPoint.x == 1 && e.StartPoint.y == 1 && e.EndPoint.x == 1 && e.EndPoint.y == 1).ToList();
        foreach (var edge in shared.Where(e => e.PolyFace.PolyShell != shared[0].PolyFace.PolyShell))
            shared[0].InsertNonManifoldRadial(edge, IwVector3d.UnitZ);

        Assert.DoesNotContain(new Brep(poly).ValidateWithMediumLevel(), d => d.Type == DefectType.ShellConsistsOfSeveralUnconnectedPieces);
    }
}
