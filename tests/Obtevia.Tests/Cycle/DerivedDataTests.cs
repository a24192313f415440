using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using OblaVio.QColor;
using Obtevia.MeshModel;
using Obtevia.MicroIfc;
using Obtevia.SystemNumericsExtensions;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// Derived data (mesh table, LOD tree, geometry and snap-target caches) is written for a
/// model with one box, as the exporter writes it after the tables.
/// </summary>
public class DerivedDataTests
{
    [Fact]
    public async Task DerivedDataIsWrittenForAModelWithOneBox()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var model = builder.Build();
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());
        const string version = "version-1";

        await ModelSerialization.SaveDerivedData(storage, DataProvider.For(folder.Path), model, version, new RelativePaths(version));
        await storage.AwaitAllStagedWrites();

        foreach (var path in new[] { StoragePaths.GeometryMeshes(version), StoragePaths.LodTree(version), StoragePaths.GeometryCache(version), StoragePaths.SnapTargetsCache(version) })
        {
            var file = new FileInfo(storage.GetFullPath(path));
            Assert.True(file.Exists && file.Length > 0, $"{path} is not written");
        }

        // The mesh table is read back against a model without geometry, so the bounds can only
        // come from the file.
        var emptyModel = new BoxModelBuilder().Build();
        using var stream = File.OpenRead(storage.GetFullPath(StoragePaths.GeometryMeshes(version)));
        var meshes = await GeometryMeshTable.Load(stream, emptyModel, null);
        var bounds = await meshes.GetBounds(wall);
        // Mesh corners sit on the mesh's grid, whose step is about the mesh accuracy (1 mm here).
        Assert.Equal(0, bounds.MinX, 0.001);
        Assert.Equal(0, bounds.MinY, 0.001);
        Assert.Equal(0, bounds.MinZ, 0.001);
        Assert.Equal(4, bounds.MaxX, 0.001);
        Assert.Equal(0.2, bounds.MaxY, 0.001);
        Assert.Equal(3, bounds.MaxZ, 0.001);
    }

    /// <summary>
    /// A box with one red face meshes into two materials, which the mesh table writes in order.
    /// </summary>
    [Fact]
    public async Task DerivedDataIsWrittenForABoxOfTwoColours()
    {
        var builder = new BoxModelBuilder();
        await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5),
            box => { box.EnumerateFaces().First().AddColor(new Color(200, 0, 0, 255).AsInt); return box; });
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());

        await ModelSerialization.SaveDerivedData(storage, DataProvider.For(folder.Path), builder.Build(), "v", new RelativePaths("v"));
        await storage.AwaitAllStagedWrites();

        Assert.True(new FileInfo(storage.GetFullPath(StoragePaths.GeometryMeshes("v"))).Length > 0);
    }

    /// <summary>
    /// The LOD root of 120 columns (1440 triangles) cannot be halved below 1024 (the boxes vanish
    /// at once); the root reduction stops instead of wrapping the root again forever.
    /// </summary>
    [Fact]
    public async Task DerivedDataIsWrittenForAGridOf120Columns()
    {
        var builder = new BoxModelBuilder();
        for (var i = 0; i < 120; i++)
            await builder.AddBox(IfcObjectDefinitionEnum.IfcColumn, "Column", 0.3, 0.3, 3, new IwVector3d(i % 20 * 2.0, i / 20 * 2.0, 1.5));
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());

        var save = Task.Run(() => ModelSerialization.SaveDerivedData(storage, DataProvider.For(folder.Path), builder.Build(), "v", new RelativePaths("v")));
        Assert.Same(save, await Task.WhenAny(save, Task.Delay(60000)));
        await storage.AwaitAllStagedWrites();
        Assert.True(new FileInfo(storage.GetFullPath(StoragePaths.LodTree("v"))).Length > 0);
    }

    /// <summary>
    /// A 4 x 3 rectangle cut at x = 2 halves like its source mesh: the halved mesh keeps the cut
    /// bounds at twice the scale (halving a sectioned mesh once threw).
    /// </summary>
    [Fact]
    public void HalvingASectionedMeshHalvesItsSourceMesh()
    {
        Vector3 a = new(0, 0, 0), b = new(4, 0, 0), c = new(4, 3, 0), d = new(0, 3, 0);
        var triangles = new Dictionary<Material, List<RealNumVertexMaterialTriangle>>
        {
            [Material.White] = new() { RealNumVertexMaterialTriangle.Create(Material.White, a, b, c), RealNumVertexMaterialTriangle.Create(Material.White, a, c, d) },
        };
        var sectioned = MaterialMesh.Section(MaterialMesh.Create(triangles, Vector3Bounds.For(a, b, c, d), 0.001f),
            new SectionPlanes(new[] { new SectionPlane(new Vector3Double(1, 0, 0), 2) }));

        var halved = MaterialMesh.HalveAccuracy(sectioned);

        Assert.Equal(2 * sectioned.Scale, halved.Scale, 6);
        Assert.Equal(sectioned.Bounds.MinX, halved.Bounds.MinX, 0.01);
        Assert.Equal(sectioned.Bounds.MaxX, halved.Bounds.MaxX, 0.01);
        Assert.Equal(sectioned.Bounds.MaxY, halved.Bounds.MaxY, 0.01);
    }
}
