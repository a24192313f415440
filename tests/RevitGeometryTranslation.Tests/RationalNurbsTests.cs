using System;
using Autodesk.Revit.DB;
using OblaVio.BrepAnalysis;
using RevitGeometryTranslation.RevitToObtevia;
using Teltazo.SolidsSharp.Brep;
using Brep = OblaVio.BrepVariants.Brep;

namespace RevitGeometryTranslation.Tests;

/// <summary>Job 5 with rational NURBS: a face on a rational surface, bounded by rational curves.</summary>
public class RationalNurbsTests
{
    [Fact]
    public void RationalNurbsFaceAndEdgesKeepTheirShape()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.RationalQuarterCylinder());

        Assert.Null(error);
        Brep brep = Assert.Single(breps);
        Assert.IsType<IwBrep>(brep.Get());
        Assert.True(brep.IsClosed());
        Assert.Equal(Math.PI / 4, brep.CalculateVolume(), 5);
    }
}
