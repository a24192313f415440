using System.Threading.Tasks;
using OblaVio.BrepCompare;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.Transformations;
using SharedWithUnityClient;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A box compares equal to its copy and unequal to a moved one.
/// </summary>
public class CompareTests
{
    [Fact]
    public void BoxEqualsItsCopyButNotAMovedBox()
    {
        var box = Boxes.At(0, 0, 0);

        Assert.True(box.ProbablyEqual(Boxes.At(0, 0, 0)));
        Assert.False(box.ProbablyEqual(Boxes.At(0.5, 0, 0)));
    }

    /// <summary>
    /// A 2 m box centred at (6, 6, 6) m in a table in meters matches the same box in a table in
    /// millimeters, though its copy in meters lies 5e-9 m (well inside the 1e-6 m tolerance) off.
    /// </summary>
    [Fact]
    public async Task ProductsInTablesOfDifferentUnitsMatchWithinTheTolerance()
    {
        async Task<(GeometryTable, QGuid)> Table(double oneMeter, double offset)
        {
            var table = new MutableGeometryTable(IwVector3d.Zero, oneMeter);
            var box = PrimitiveCreation.CreateBox(2 * oneMeter, 2 * oneMeter, 2 * oneMeter);
            box.Transform(new TransformSRT(new IwVector3d(6 + offset, 6, 6) * oneMeter, IwVector3d.UnitX, IwVector3d.UnitY));
            var guid = new QGuid(System.Guid.NewGuid());
            await table.RegisterExternalReference(new GeometryTable.BrepValueGeometry(table, box), guid);
            return (table, guid);
        }
        var (meters, box) = await Table(1, 5e-9);
        var (millimeters, boxRef) = await Table(1000, 0);

        Assert.True(await GeomTableComparator.CompareProductGeometries([box], [boxRef], meters, millimeters));
    }
}
