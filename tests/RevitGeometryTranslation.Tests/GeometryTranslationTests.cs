/*
 * Tests geometry translation between Revit and the kernel. GeometryDispatcher.Translate turns a
 * Revit GeometryObject into a list of kernel Breps or an error, TranslateToRevit builds a Revit
 * Solid from a Brep, and ToTransform and ToRevit convert placements. The input solids come from
 * RevitSolids, which builds them through BRepBuilder, and from the kernel's PrimitiveCreation.
 * Several tests go one way and back, checking that volumes and face areas survive. The all-planar
 * box and the mesh come out as IwPolyBrep and solids with curved faces as IwBrep; the mirror tests
 * check that a transform with a negated basis places points and breps where Revit would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using OblaVio.BrepAnalysis;
using OblaVio.Creation;
using RevitGeometryTranslation.ObteviaToRevit;
using RevitGeometryTranslation.RevitToObtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Brep = OblaVio.BrepVariants.Brep;

namespace RevitGeometryTranslation.Tests;

/// <summary>Revit solids into kernel breps (GeometryDispatcher.Translate).</summary>
public class RevitToKernelTests
{
    [Fact]
    public void BoxSolidBecomesClosedPolyBrepWithTheBoxVolume()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.Box(2, 3, 4));

        Assert.Null(error);
        Brep brep = Assert.Single(breps);
        var polyBrep = Assert.IsType<IwPolyBrep>(brep.Get());
        // A 2 × 3 × 4 box has 6 faces and a volume of 24.
        Assert.Equal(6, polyBrep.EnumerateFaces().Count());
        Assert.True(brep.IsClosed());
        Assert.Equal(24, brep.CalculateVolume(), 6);
    }

    [Fact]
    public void CylindricalFaceWithArcEdgesBecomesACylinder()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.HalfCylinder(1, 2));

        Assert.Null(error);
        var iwBrep = Assert.IsType<IwBrep>(Assert.Single(breps).Get());
        // The four faces are the round side, two caps and the flat side. The round side is an
        // IwCone for which IsCylinder holds.
        Assert.Equal(4, iwBrep.EnumerateFaces().Count());
        Assert.Contains(iwBrep.EnumerateFaces(), f => f.Surface is IwCone cone && cone.IsCylinder());
        // Half of π·1²·2 gives π.
        Assert.Equal(Math.PI, new Brep(iwBrep).CalculateVolume(), 4);
    }

    [Fact]
    public void FaceWithAHoleKeepsItsInnerLoop()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.PlateWithRoundHole());

        Assert.Null(error);
        var iwBrep = Assert.IsType<IwBrep>(Assert.Single(breps).Get());
        // The top and bottom faces each carry an outer loop and a hole loop, so two faces have 2
        // loopuses.
        Assert.Equal(2, iwBrep.EnumerateFaces().Count(f => f.EnumerateUpwardLoopuses().Count() == 2));
        // 3·3·1 minus the hole's π·0.5²·1 gives 9 − π/4.
        Assert.Equal(9 - Math.PI / 4, new Brep(iwBrep).CalculateVolume(), 5);
    }

    [Fact]
    public void NurbsEdgedFacesTranslateWithoutRecursion()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.NurbsPrism(1));

        Assert.Null(error);
        var iwBrep = Assert.IsType<IwBrep>(Assert.Single(breps).Get());
        // The four faces are the bottom, top, flat side and ruled side.
        Assert.Equal(4, iwBrep.EnumerateFaces().Count());
        Assert.True(new Brep(iwBrep).IsClosed());
    }

    [Fact]
    public void RationalNurbsFaceAndEdgesKeepTheirShape()
    {
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.RationalQuarterCylinder());

        Assert.Null(error);
        Brep brep = Assert.Single(breps);
        Assert.IsType<IwBrep>(brep.Get());
        Assert.True(brep.IsClosed());
        // A quarter of π·1²·1 gives π/4.
        Assert.Equal(Math.PI / 4, brep.CalculateVolume(), 5);
    }

    [Fact]
    public void ConeFaceOfMoreThanAHalfTurnClosesAtItsApex()
    {
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.ConeOfTwoSectors());

        // π·1²·1/3 gives π/3, the volume of the whole cone once both sectors and the base are
        // joined.
        Assert.Equal(Math.PI / 3, Assert.Single(breps).CalculateVolume(), 5);
    }

    [Fact]
    public void ClosedMeshBecomesClosedPolyBrep()
    {
        var corners = new[] { new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(0, 0, 1) };
        // The four index triples each form one triangle of the tetrahedron at the unit corners,
        // whose volume is 1/6.
        var mesh = new Mesh(corners, new[] { 0, 2, 1, 0, 1, 3, 0, 3, 2, 1, 2, 3 }, ElementId.InvalidElementId);

        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)mesh);

        Assert.Null(error);
        Brep brep = Assert.Single(breps);
        Assert.IsType<IwPolyBrep>(brep.Get());
        Assert.True(brep.IsClosed());
        Assert.Equal(1.0 / 6, brep.CalculateVolume(), 9);
    }

    [Fact]
    public void OtherGeometryIsReportedNotTranslated()
    {
        // A bare line is not a solid or a mesh. It yields a null list and an error rather than an
        // exception.
        var (breps, error) = GeometryDispatcher.Translate(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0)));

        Assert.Null(breps);
        Assert.NotNull(error);
    }
}

/// <summary>Kernel breps into Revit solids (BrepToRevit.TranslateToRevit through BRepBuilder).</summary>
public class KernelToRevitTests
{
    [Fact]
    public void BoxBrepBuildsASolidWithSixFaces()
    {
        IwBrep box = PrimitiveCreation.CreateBox(2, 3, 4);

        Solid solid = new Brep(box).TranslateToRevit();

        Assert.NotNull(solid);
        Assert.Equal(6, solid.Faces.Size);
        Assert.All(solid.Faces.Cast<Face>(), f => Assert.IsType<PlanarFace>(f));
        // 2·(2·3 + 2·4 + 3·4) = 52.
        Assert.Equal(2 * (6 + 8 + 12), solid.Faces.Cast<Face>().Sum(f => f.Area), 6);
    }

    [Fact]
    public void CurvedBrepWithAHoleBuildsCylindricalFacesAndInnerLoops()
    {
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.PlateWithRoundHole());

        Solid solid = Assert.Single(breps).TranslateToRevit();

        // The 8 faces are two caps with holes, the two half-cylinder faces of the hole, and four
        // sides.
        Assert.Equal(8, solid.Faces.Size);
        Assert.Equal(2, solid.Faces.Cast<Face>().OfType<CylindricalFace>().Count());
        Assert.Equal(2, solid.Faces.Cast<Face>().Count(f => f.EdgeLoops.Size == 2));
        // Caps 2·(9 − π/4), sides 4·3·1 = 12, and the hole wall 2π·0.5·1 = π.
        Assert.Equal(2 * (9 - Math.PI / 4) + 12 + Math.PI, solid.Faces.Cast<Face>().Sum(f => f.Area), 6);
    }

    [Fact]
    public void SphereBuildsTwoHalvesThatTranslateBack()
    {
        // Radius 1.2 gives an area of 4π·1.44, checked to 3 decimal places.
        Solid solid = new Brep(PrimitiveCreation.CreateSphere(1.2)).TranslateToRevit();

        Assert.Equal(4 * Math.PI * 1.44, solid.Faces.Cast<Face>().Sum(f => f.Area), 3);
        var (breps, error) = GeometryDispatcher.Translate((GeometryObject)solid);
        Assert.Null(error);
        // The volume of the same sphere is 4π·1.2³/3, with 1.2³ = 1.728.
        Assert.Equal(4 * Math.PI * 1.728 / 3, Assert.Single(breps).CalculateVolume(), 6);
    }

    [Fact]
    public void TorusOfClosedProfileTranslatesBack()
    {
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)new Brep(PrimitiveCreation.CreateTorus(2, 0.5)).TranslateToRevit());

        // π² is the volume of a ring torus with radii 2 and 0.5, 2π²·2·0.5².
        Assert.Equal(Math.PI * Math.PI, Assert.Single(breps).CalculateVolume(), 6);
    }

    [Fact]
    public void ConeToAnApexTranslatesBack()
    {
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)new Brep(PrimitiveCreation.CreateCone(1, 1, 0)).TranslateToRevit());

        // π/3 is the volume of a cone of radius 1 and height 1.
        Assert.Equal(Math.PI / 3, Assert.Single(breps).CalculateVolume(), 6);
    }

    [Fact]
    public void QuadraticSplineEdgeWithAnInteriorKnotKeepsItsDegree()
    {
        // Degree 2 with 4 control points needs 4 + 2 + 1 = 7 knots. The interior knot 0.5 splits
        // the curve into two quadratic spans.
        Curve Spline(double z) => NurbSpline.CreateCurve(2, new double[] { 0, 0, 0, 0.5, 1, 1, 1 },
            new[] { new XYZ(0, 0, z), new XYZ(0.5, -1, z), new XYZ(1.5, -1, z), new XYZ(2, 0, z) });
        XYZ a0 = new XYZ(0, 0, 0), b0 = new XYZ(2, 0, 0), a1 = new XYZ(0, 0, 1), b1 = new XYZ(2, 0, 1);
        Curve bottom = Spline(0), top = Spline(1);
        var edges = new List<Curve>
        {
            Line.CreateBound(b0, a0), Line.CreateBound(b1, a1), bottom, top, Line.CreateBound(a0, a1), Line.CreateBound(b0, b1),
        };
        // This is the same layout as RevitSolids.NurbsPrism with height 1, but with the quadratic
        // spline.
        Solid prism = RevitSolids.Build(edges,
            new RevitSolids.FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, -1), a0), (0, true), (2, true)),
            new RevitSolids.FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), a1), (3, false), (1, false)),
            new RevitSolids.FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 1, 0), a0), (4, false), (1, true), (5, true), (0, false)),
            new RevitSolids.FaceSpec(RuledSurface.Create(bottom, top), (2, false), (5, false), (3, true), (4, true)));
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)prism);

        Solid solid = Assert.Single(breps).TranslateToRevit();

        // Only the two spline edges are NurbSplines. Both must come back with degree 2, not a
        // raised degree.
        var splines = solid.Edges.Cast<Edge>().Select(e => e.AsCurve()).OfType<NurbSpline>().ToList();
        Assert.Equal(2, splines.Count);
        Assert.All(splines, s => Assert.Equal(2, s.Degree));
    }

    [Fact]
    public void PolyBrepBuildsASolidOfItsPolygons()
    {
        var (breps, _) = GeometryDispatcher.Translate((GeometryObject)RevitSolids.Box(2, 3, 4));

        Brep brep = Assert.Single(breps);
        // The box read from Revit is a polybrep, so the next step checks that TranslateToRevit
        // accepts one.
        Assert.IsType<IwPolyBrep>(brep.Get());

        Solid solid = brep.TranslateToRevit();

        Assert.Equal(6, solid.Faces.Size);
        Assert.Equal(2 * (6 + 8 + 12), solid.Faces.Cast<Face>().Sum(f => f.Area), 6);
    }
}

/// <summary>Placements of family instances: Revit transforms to TransformSRT (BasicTranslation.ToTransform) and back.</summary>
public class TransformTranslationTests
{
    [Fact]
    public void TransformTranslatesAndBack()
    {
        // BasisX maps x to y and BasisY maps y to −x, a quarter turn about z on top of the move.
        var transform = Transform.CreateTranslation(new XYZ(1, 2, 3));
        transform.BasisX = new XYZ(0, 1, 0);
        transform.BasisY = new XYZ(-1, 0, 0);

        var back = CoreToRevit.ToRevit(transform.ToTransform());

        foreach (var (expected, actual) in new[] { (transform.Origin, back.Origin), (transform.BasisX, back.BasisX),
                     (transform.BasisY, back.BasisY), (transform.BasisZ, back.BasisZ) })
        {
            // Each vector must match within 1e-12, BasisZ included, though it is left at its
            // default.
            Assert.True(expected.DistanceTo(actual) < 1e-12, $"{actual} instead of {expected}");
        }
    }

    [Fact]
    public void MirroringTransformMovesPointsAsRevitDoes()
    {
        var mirror = Transform.CreateTranslation(new XYZ(5, 0, 0));
        // Negating BasisX mirrors x, then the move adds 5: (1, 2, 3) goes to (−1 + 5, 2, 3) = (4,
        // 2, 3).
        mirror.BasisX = new XYZ(-1, 0, 0);

        var moved = mirror.ToTransform().TransformPoint(new IwVector3d(1, 2, 3));

        Assert.True((moved - new IwVector3d(4, 2, 3)).Length() < 1e-12, moved.ToString());
    }

    [Fact]
    public void MirroringTransformPlacesABrepAsRevitDoes()
    {
        var mirror = Transform.CreateTranslation(new XYZ(5, 0, 0));
        mirror.BasisX = new XYZ(-1, 0, 0);
        Brep box = Assert.Single(GeometryDispatcher.Translate((GeometryObject)RevitSolids.Box(1, 2, 3)).brepList);

        mirror.ToTransform().TransformBrep(box);

        var points = ((IwPolyBrep)box.Get()).EnumerateVertices().Select(v => v.Point).ToList();
        var extent = new[] { points.Min(p => p.x), points.Min(p => p.y), points.Min(p => p.z), points.Max(p => p.x), points.Max(p => p.y), points.Max(p => p.z) };
        // The box's x range 0..1 becomes 5 − 1..5 = 4..5, while y 0..2 and z 0..3 stay as they
        // are.
        Assert.True(extent.Zip(new double[] { 4, 0, 0, 5, 2, 3 }).All(e => Math.Abs(e.First - e.Second) < 1e-9), string.Join(", ", extent));
    }

    [Fact]
    public void MirroringTransformPlacesACurvedBrepAsRevitDoes()
    {
        var mirror = Transform.CreateTranslation(new XYZ(5, 0, 0));
        mirror.BasisX = new XYZ(-1, 0, 0);
        Brep halfCylinder = Assert.Single(GeometryDispatcher.Translate((GeometryObject)RevitSolids.HalfCylinder(1, 2)).brepList);

        mirror.ToTransform().TransformBrep(halfCylinder);

        IwExtent3d extent = ((IwBrep)halfCylinder.Get()).CalculateBoundingBox().Value;
        // The half cylinder's x range −1..1 becomes 4..6, while y 0..1 and z 0..2 stay as they
        // are.
        Assert.True((extent.Min - new IwVector3d(4, 0, 0)).Length() < 1e-9 && (extent.Max - new IwVector3d(6, 1, 2)).Length() < 1e-9, extent.ToString());
        // The caps' rebuilt UV trim curves cost about 1e-4 of the volume.
        Assert.Equal(Math.PI, halfCylinder.CalculateVolume(), 1e-3);
        // The mirrored brep must still build a Revit solid.
        Assert.NotNull(halfCylinder.TranslateToRevit());
    }
}
