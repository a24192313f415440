using OblaVio.BrepAnalysis;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Intersection-graph booleans: union, intersection and subtraction of two 2 x 2 x 2
/// boxes that share a unit cube.
/// </summary>
public class IGBooleanTests
{
    [Theory]
    [InlineData(IGBooleanType.Union, 15.0)]
    [InlineData(IGBooleanType.Intersection, 1.0)]
    [InlineData(IGBooleanType.Subtraction, 7.0)]
    public void IntersectionGraphBooleanOfOverlappingBoxes(IGBooleanType operation, double volume)
    {
        var result = Boxes.At(0, 0, 0).Boolean([Boxes.At(1, 1, 1)], operation);

        Assert.NotNull(result);
        Assert.Equal(volume, result.Value.CalculateVolume(), 6);
    }

    /// <summary>A unit sphere about (3.5, 2, 2) pokes 0.5 out through x = 4 of the box [0,4]^3, its seam
    /// across that face (exact volumes as in BooleanTests).</summary>
    [Theory]
    [InlineData(IGBooleanType.Intersection, 3.534292)]
    [InlineData(IGBooleanType.Subtraction, 60.465708)]
    public void IntersectionGraphBooleanOfASpherePokingThroughABoxFaceAcrossItsSeam(IGBooleanType operation, double volume)
    {
        IwBrep sphere = PrimitiveCreation.CreateSphere(1);
        sphere.Transform(new IwAxis2Placement(new IwVector3d(3.5, 2, 2), IwVector3d.UnitX, IwVector3d.UnitY));

        var result = Boxes.At(0, 0, 0, 4).GetRegularBrep(false).Boolean(sphere, operation);

        Assert.Equal(volume, result.CalculateVolume(1e-6), 4);
    }
}
