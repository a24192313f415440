/*
 * Checks that solids built by PrimitiveCreation have their closed-form volumes, validate without
 * defects, and, for a cone with no top, have the expected area. Each test wraps the created body
 * in a Brep before measuring or validating it.
 */
using System;
using System.Linq;
using OblaVio.BrepAnalysis;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Creation;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Each primitive has its expected volume; the seamed ones (a full circle closes on
/// itself) also validate, analytic and spline.
/// </summary>
public class PrimitiveTests
{
    [Fact]
    public void PrimitivesHaveTheirVolumes()
    {
        Assert.Equal(2 * 3 * 4, new Brep(PrimitiveCreation.CreateBox(2, 3, 4)).CalculateVolume(), 4);
        // The third argument is the number of decimal places compared; a sphere of radius 2 gives
        // 4/3 pi 8, about 33.51.
        Assert.Equal(4.0 / 3.0 * Math.PI * 8, new Brep(PrimitiveCreation.CreateSphere(2)).CalculateVolume(), 3);
        // The volume pi 4 3 shows the first argument is taken as the height 3 and the second as
        // the radius 2.
        Assert.Equal(Math.PI * 4 * 3, new Brep(PrimitiveCreation.CreateCylinder(3, 2)).CalculateVolume(), 3);
        // A frustum: pi h (R^2 + R r + r^2) / 3.
        Assert.Equal(Math.PI * 3 * (4 + 2 + 1) / 3, new Brep(PrimitiveCreation.CreateCone(3, 2, 1)).CalculateVolume(), 3);
        // A torus: 2 pi^2 R r^2.
        Assert.Equal(2 * Math.PI * Math.PI * 3 * 1, new Brep(PrimitiveCreation.CreateTorus(3, 1)).CalculateVolume(), 3);
    }

    /// <summary>
    /// Runs the same checks once with analytic and once with spline geometry.
    /// </summary>
    [Theory]
    [InlineData(GeometryType.PureAnalytic)]
    [InlineData(GeometryType.PureSpline)]
    public void SeamedPrimitivesValidateWithTheirVolumes(GeometryType kind)
    {
        // Each pair holds a primitive built with the given kind and its closed-form volume.
        foreach (var (brep, volume) in new[]
        {
            (PrimitiveCreation.CreateCylinder(6, 2, null, kind), Math.PI * 4 * 6),
            (PrimitiveCreation.CreateCone(3, 2, 1, null, kind), Math.PI * 3 * (4 + 2 + 1) / 3),
            (PrimitiveCreation.CreateTorus(3, 1, null, kind), 2 * Math.PI * Math.PI * 3 * 1),
        })
        {
            Assert.Empty(new Brep(brep).ValidateWithMediumLevel());
            Assert.Equal(volume, new Brep(brep).CalculateVolume(), 3);
        }
    }

    [Fact]
    public void CylinderValidatesAtHighLevel()
    {
        // Each cap circle met itself beside its seam (0.00096 deg against 360): EdgeIsSelfIntersecting.
        Assert.Empty(new Brep(PrimitiveCreation.CreateCylinder(2, 1)).ValidateWithHighLevel());
    }

    [Fact]
    public void ConeWithATopRadiusOfZeroEndsInAnApex()
    {
        var cone = new Brep(PrimitiveCreation.CreateCone(3, 1, 0));

        // The volume is pi r^2 h / 3 with r 1 and h 3, which gives pi.
        Assert.Equal(Math.PI, cone.CalculateVolume(), 3);
        // Slant height sqrt(1 + 9) = sqrt(10), so the side has area pi sqrt(10), and the base disc
        // adds pi.
        Assert.Equal(Math.PI * Math.Sqrt(10) + Math.PI, cone.CalculateArea(1e-5), 3);
    }

    [Fact]
    public void SplineSphereFacesOutwards()
    {
        var sphere = new Brep(PrimitiveCreation.CreateSphere(1.5, null, GeometryType.PureSpline));

        Assert.Equal(4.0 / 3.0 * Math.PI * 1.5 * 1.5 * 1.5, sphere.CalculateVolume(), 3);
    }

    [Fact]
    public void SplineSphereValidates()
    {
        Assert.Empty(new Brep(PrimitiveCreation.CreateSphere(1.5, null, GeometryType.PureSpline)).ValidateWithMediumLevel());
    }
}
