using System.Linq;
using OblaVio.BrepValidation;
using Teltazo.SolidsSharp.Brep;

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
}
