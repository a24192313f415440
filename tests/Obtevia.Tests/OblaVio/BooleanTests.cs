using System;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Union, intersection and difference of two 2 x 2 x 2 boxes that share a unit cube,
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

    /// <summary>A unit sphere about (3.5, 2, 2) pokes through the face x = 4 of the box [0,4]^3, its seam
    /// across that face: a cap of height 0.5, pi h^2 (3 - h) / 3 = 0.654498, lies outside. About (4, 2, 2)
    /// the face cuts it through both poles into hemispheres of 2 pi / 3.</summary>
    [Theory]
    [InlineData(IwBooleanOperationType.Union, 3.5, 64.654498)]
    [InlineData(IwBooleanOperationType.Intersection, 3.5, 3.534292)]
    [InlineData(IwBooleanOperationType.Difference, 3.5, 60.465708)]
    [InlineData(IwBooleanOperationType.Intersection, 4, 2.094395)]
    [InlineData(IwBooleanOperationType.Difference, 4, 61.905605)]
    public void ASpherePokingThroughABoxFaceAcrossItsSeam(IwBooleanOperationType operation, double x, double volume)
    {
        IwBrep sphere = PrimitiveCreation.CreateSphere(1);
        sphere.Transform(new IwAxis2Placement(new IwVector3d(x, 2, 2), IwVector3d.UnitX, IwVector3d.UnitY));

        IwBrep result = BooleanOperations.DoBoolean(Boxes.At(0, 0, 0, 4).GetRegularBrep(false), sphere, operation);

        Assert.Equal(volume, result.CalculateVolume(1e-6), 4);
    }

    /// <summary>The cylinder r 1.5, z 0..2 has its seam on (1.5, 0, z), in the face y = 0 of the box
    /// [0,2] x [y, y+2] x [0.5,1.5]: a quarter cylinder of 2.25 pi / 4 = 1.767146 lies in the box.</summary>
    [Theory]
    [InlineData(IwBooleanOperationType.Intersection, 0, 1.767146)]
    [InlineData(IwBooleanOperationType.Difference, 0, 2.232854)]
    [InlineData(IwBooleanOperationType.Union, -2, 16.370021)]
    [InlineData(IwBooleanOperationType.Intersection, -2, 1.767146)]
    public void ACylinderWhoseSeamLiesInABoxFace(IwBooleanOperationType operation, double y, double volume)
    {
        IwBrep box = PrimitiveCreation.CreateShearedBox(2, 2, 1, new IwVector3d(0, y, 0.5), IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);

        IwBrep result = BooleanOperations.DoBoolean(box, PrimitiveCreation.CreateCylinder(2, 1.5), operation);

        Assert.Equal(volume, result.CalculateVolume(1e-6), 4);
    }

    /// <summary>The cylinder r 1, z -1..3 about x = 1, y = 1.5 touches the face x = 0 of the box
    /// [0,3] x [0,3] x [0,2] from inside along a line: 2 pi of it lies in the box.</summary>
    [Theory]
    [InlineData(IwBooleanOperationType.Intersection, 6.283185)]
    [InlineData(IwBooleanOperationType.Difference, 11.716815)]
    [InlineData(IwBooleanOperationType.Union, 24.283185)]
    public void ACylinderTouchingABoxFaceFromInside(IwBooleanOperationType operation, double volume)
    {
        IwBrep cylinder = PrimitiveCreation.CreateCylinder(4, 1);
        cylinder.Transform(new IwAxis2Placement(new IwVector3d(1, 1.5, -1), IwVector3d.UnitX, IwVector3d.UnitY));

        IwBrep result = BooleanOperations.DoBoolean(PrimitiveCreation.CreateShearedBox(3, 3, 2, IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ), cylinder, operation);

        Assert.Equal(volume, result.CalculateVolume(1e-6), 4);
    }
}
