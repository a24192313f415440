using System;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.Creation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 24: union, intersection and difference of two 2 x 2 x 2 boxes that share a unit cube,
/// and of two coaxial cylinders that share part of their side surface.
/// </summary>
public class BooleanTests
{
    [Theory]
    [InlineData(IwBooleanOperationType.Union, 15.0)]
    [InlineData(IwBooleanOperationType.Intersection, 1.0)]
    [InlineData(IwBooleanOperationType.Difference, 7.0)]
    public void OverlappingBoxesGiveTheExpectedVolume(IwBooleanOperationType operation, double volume)
    {
        var result = BooleanOperations.DoBoolean(Boxes.At(0, 0, 0), Boxes.At(1, 1, 1), operation);

        Assert.False(result.IsEmpty());
        Assert.Equal(volume, result.CalculateVolume(), 6);
    }

    /// <summary>Radius 2, z 0..6 and z 4..10: the side surfaces coincide over z 4..6.</summary>
    [Theory]
    [InlineData(IwBooleanOperationType.Union, 40.0)]
    [InlineData(IwBooleanOperationType.Intersection, 8.0)]
    [InlineData(IwBooleanOperationType.Difference, 16.0)]
    public void CoaxialCylindersGiveTheExpectedVolume(IwBooleanOperationType operation, double volumeOverPi)
    {
        IwBrep lower = PrimitiveCreation.CreateCylinder(6, 2), upper = PrimitiveCreation.CreateCylinder(6, 2);
        upper.Transform(new IwAxis2Placement(new IwVector3d(0, 0, 4), IwVector3d.UnitX, IwVector3d.UnitY));

        IwBrep result = BooleanOperations.DoBoolean(lower, upper, operation);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(volumeOverPi * Math.PI, result.CalculateVolume(1e-6), 3);
    }
}
