using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.LocalOperations;
using OblaVio.Profiles;
using OblaVio.Sweeping;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Offsetting every face of a 2 x 2 x 2 box outwards by 0.5 keeps its topology and gives a
/// 3 x 3 x 3 box; offsetting one face (area 4) by 0.5 adds 4 x 0.5 to its volume. On a 4 x 3 x 2 box
/// the direct offset of the face x = 4 (area 6) by 0.5 adds 3, and removing the three faces of a
/// unit notch at a corner fills it back to the box.
/// </summary>
public class LocalOperationTests
{
    [Fact]
    public void OffsetAllFacesOfABox()
    {
        var box = Boxes.At(0, 0, 0);

        var grown = box.OffsetFacesPreserveTopology(Enumerable.Range(0, 6).ToList(), 0.5, out bool correct);

        Assert.True(correct);
        Assert.Equal(27.0, grown.CalculateVolume(), 6);
    }

    [Fact]
    public async Task OffsetOneFaceOfABoxMovesItByTheDistance()
    {
        var moved = await Boxes.At(0, 0, 0).OffsetFaces(new List<int> { 0 }, 0.5, () => Task.FromResult(false));

        Assert.Equal(8.0 + 4.0 * 0.5, moved.CalculateVolume(), 6);
    }

    /// <summary>
    /// Offsets of single faces of a 4 x 3 x 2 box (face 0 is z = 2, 2 is x = 4, 4 is y = 3, 5 is
    /// y = 0): the native merge of the box with the diff piece sharing its faces came back empty.
    /// </summary>
    [Theory]
    [InlineData(2, 0.5, 27.0)]
    [InlineData(4, 0.5, 28.0)]
    [InlineData(0, 0.5, 30.0)]
    [InlineData(2, -0.5, 21.0)]
    [InlineData(5, -0.5, 20.0)]
    public async Task OffsetOneFaceOfAnOblongBox(int face, double distance, double volume)
    {
        var moved = await OblongBox().OffsetFaces(new List<int> { face }, distance, () => Task.FromResult(false));

        Assert.Equal(volume, moved.CalculateVolume(), 6);
    }

    /// <summary>
    /// x = 4 out by 0.5 and z = 2 in by 0.5 at once: 4.5 x 3 x 1.5 (the intersection graph of the
    /// two diffs once threw).
    /// </summary>
    [Fact]
    public async Task OffsetTwoFacesOfAnOblongBoxByDifferentDistances()
    {
        var moved = await OblongBox().OffsetFaces(new Dictionary<int, double> { [2] = 0.5, [0] = -0.5 }, () => Task.FromResult(false));

        Assert.Equal(20.25, moved.CalculateVolume(), 6);
    }

    private static Brep OblongBox() =>
        PrimitiveCreation.CreateShearedBox(4, 3, 2, IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);

    /// <summary>
    /// One face of a cylinder r 1, h 2 (0 side, 1 bottom, 2 top) moved by 0.5. Bottom out: the
    /// vent across the seam once threw in VentSurfaceCreation.GeneralVentSurface. Side in and
    /// top: a circle's closest point to its own seam point was the opposite one (ExtendCurve
    /// threw, the top merge joined opposite points). Caps in: the merge took a split line's
    /// vertex from a foreign edge of its c-edge (CombineCoincidentVertices threw). Side out: the
    /// caps' planes were not extended to r 1.5 (empty). The kernel's volumes are good to ~1e-6.
    /// </summary>
    [Theory]
    [InlineData(1, 0.5, 1.0, 2.5)]
    [InlineData(0, 0.5, 2.25, 2.0)]
    [InlineData(0, -0.5, 0.25, 2.0)]
    [InlineData(1, -0.5, 1.0, 1.5)]
    [InlineData(2, 0.5, 1.0, 2.5)]
    [InlineData(2, -0.5, 1.0, 1.5)]
    public async Task OffsetOneFaceOfACylinder(int face, double distance, double radiusSquared, double height)
    {
        var moved = await new Brep(PrimitiveCreation.CreateCylinder(2, 1)).OffsetFaces(new List<int> { face }, distance, () => Task.FromResult(false));

        Assert.Equal(System.Math.PI * radiusSquared * height, moved.CalculateVolume(), 1e-4);
    }

    [Fact]
    public void DirectOffsetOfAPlanarFace()
    {
        Brep box = PrimitiveCreation.CreateShearedBox(4, 3, 2, IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);

        var moved = box.DirectFaceOffset(new List<int> { 2 }, 0.5, out _); // face 2: x = 4

        Assert.Equal(27.0, moved.CalculateVolume(), 6);
    }

    [Fact]
    public void DirectRemovalOfACornerNotch()
    {
        var filled = NotchedBox().DirectRemoveFaces(new List<int> { 6, 7, 8 }, FaceRemovalType.All); // the notch's faces

        Assert.Equal(24.0, filled.CalculateVolume(), 6);
        Assert.Equal(6, filled.FacesCount());
    }

    /// <summary>Removing every face of a box leaves nothing (the fast path once threw).</summary>
    [Fact]
    public void DirectRemovalOfEveryFaceLeavesNothing()
    {
        var removed = OblongBox().DirectRemoveFaces(Enumerable.Range(0, 6).ToList(), FaceRemovalType.All);

        Assert.True(removed.IsEmpty());
    }

    /// <summary>
    /// The chamfer's neighbours (z = 2 and y = 0) shared no edge, so nothing made them meet: the
    /// proto brep was null and the removal threw.
    /// </summary>
    [Fact]
    public void DirectRemovalOfAChamfer()
    {
        var chamfered = OblongBox().CutByPlane(new IwVector3d(0, 0, 1.5), new IwVector3d(0, -1, 1) / System.Math.Sqrt(2))!.Value;

        var filled = chamfered.DirectRemoveFaces(new List<int> { 1 }, FaceRemovalType.All); // the slanted face

        Assert.Equal(24.0, filled.CalculateVolume(), 6);
        Assert.Equal((6, 12, 8), (filled.FacesCount(), filled.EdgesCount(), filled.VerticesCount()));
    }

    /// <summary>
    /// The union with the fill left the edge x = 0, z = 2 split at (0, 0.5, 2): its two pieces' lines
    /// both start there, so the merge took them for a corner (13 edges, 9 vertices).
    /// </summary>
    [Fact]
    public void RemovalOfAChamfer()
    {
        var chamfered = OblongBox().CutByPlane(new IwVector3d(0, 0, 1.5), new IwVector3d(0, -1, 1) / System.Math.Sqrt(2))!.Value;

        var filled = chamfered.RemoveFaces(new List<int> { 1 }, FaceRemovalType.All); // the slanted face

        Assert.Equal(24.0, filled.CalculateVolume(), 6);
        Assert.Equal((6, 12, 8), (filled.FacesCount(), filled.EdgesCount(), filled.VerticesCount()));
    }

    /// <summary>The fill is united with the notched box by the native merge (once 12.96, 8 faces).</summary>
    [Fact]
    public void RemovalOfACornerNotch()
    {
        var filled = NotchedBox().RemoveFaces(new List<int> { 6, 7, 8 }, FaceRemovalType.All);

        Assert.Equal(24.0, filled.CalculateVolume(), 6);
        Assert.Equal(6, filled.FacesCount());
    }

    private static Brep NotchedBox() =>
        OblongBox().Subtract(PrimitiveCreation.CreateShearedBox(1, 1, 1, new IwVector3d(3, 2, 1), IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ))!.Value;

    /// <summary>
    /// The curved face (2) of a quarter-disc r 1.5 swept 2 up, thickened by +-0.5 into the shell
    /// (pi / 4) (r1^2 - r0^2) 2: the arc vents' known intersections were the straight boundaries of
    /// their recognised planes, so the graph had no face on the moved surface and the result was
    /// empty. The offset B-spline is fitted to a thousandth of its box diagonal, hence 2e-3.
    /// The top quarter disc (face 4) by 0.5 gives (pi / 4) r^2 0.5: its arc vent was taken for a sphere (empty).
    /// The bottom one (face 0) too: its vents went up along the lone copy's surface normal, not its tagged side (empty).
    /// </summary>
    [Theory]
    [InlineData(2, 0.5, 2.748894)]
    [InlineData(2, -0.5, 1.963495)]
    [InlineData(4, 0.5, 0.883573)]
    [InlineData(0, 0.5, 0.883573)]
    public async Task ThickenTheCurvedFaceOfAQuarterCylinder(int face, double thickness, double volume)
    {
        IwVector3d o = IwVector3d.Zero, a = new(1.5, 0, 0), b = new(0, 1.5, 0);
        var quarter = (Brep)new Profile2D([IwCurve.CreateLineSegment(3, true, o, a), new IwCircle(o, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 90.0, 1.5),
            IwCurve.CreateLineSegment(3, true, b, o)], true).SweepAlongLine((IwLine)IwCurve.CreateLineSegment(3, true, o, new IwVector3d(0, 0, 2)), 1e-6)!;

        var shell = await quarter.GetFace(face).ThickenFace(thickness, 1e-6, () => Task.FromResult(false));

        Assert.Equal(volume, shell.CalculateVolume(), 2e-3);
    }
}
