using System;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.Filleting;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Rounding one edge of a 2 x 2 x 2 box with radius 0.5 takes (r^2 - pi r^2 / 4) times
/// the edge length off its volume.
/// </summary>
public class FilletTests
{
    [Fact]
    public void FilletedBoxEdgeLosesTheCornerStrip()
    {
        var filleted = Boxes.At(0, 0, 0).FilletEdges([0], 0.5);

        Assert.Equal(8 - 0.25 * (1 - Math.PI / 4) * 2, filleted.CalculateVolume(), 4);
    }

    /// <summary>
    /// Edge 1 (y = 3, z = 2) of a 4 x 3 x 2 box: at the end face x = 4 the rounded face's boundary
    /// arc overlaps the plane/cylinder circle up to the circle's seam (270..360).
    /// </summary>
    [Fact]
    public void FilletOfAnEdgeWhoseEndArcReachesTheCircleSeam()
    {
        Brep box = PrimitiveCreation.CreateShearedBox(4, 3, 2, IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);

        Assert.Equal(24 - 0.25 * (1 - Math.PI / 4) * 4, box.FilletEdges([1], 0.5).CalculateVolume(), 4);
    }

    /// <summary>
    /// Edge 9 of the box rotated 30 degrees about z: the rounded face's end arc overlaps the circle
    /// across its seam (330..360 and 0..60), one overlap that must not be split at the seam.
    /// </summary>
    [Fact]
    public void FilletOfAnEdgeWhoseEndArcRunsAcrossTheCircleSeam()
    {
        double c = Math.Cos(Math.PI / 6), s = Math.Sin(Math.PI / 6);
        var box = Boxes.At(0, 0, 0).GetTransformedClone(new TransformSRT(IwVector3d.Zero, new IwVector3d(c, s, 0), new IwVector3d(-s, c, 0)));

        Assert.Equal(8 - 0.25 * (1 - Math.PI / 4) * 2, box.FilletEdges([9], 0.5).CalculateVolume(), 4);
    }
}
