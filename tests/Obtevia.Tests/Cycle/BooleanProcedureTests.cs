using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using Obtevia.Library;
using Obtevia.MeshModel;
using Obtevia.MicroIfc;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// The subtract procedure, run on a model opened for editing in the session, removes the
/// tool's volume from the blank.
/// </summary>
public class BooleanProcedureTests
{
    [Fact]
    public async Task SubtractRemovesTheToolsVolume()
    {
        var builder = new BoxModelBuilder();
        // A 4 x 0.2 x 3 wall (2.4 m3) and a 1 m cube through its middle: the cut takes 1 x 0.2 x 1.
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var cutter = await builder.AddBox(IfcObjectDefinitionEnum.IfcBuildingElementProxy, "Cutter", 1, 1, 1, new IwVector3d(2, 0.1, 1.5));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var input = new Procs.BooleanInput
            {
                Blanks = Parts.Create(model, new[] { wall }),
                Tools = Parts.Create(model, new[] { cutter }),
            };
            var procedure = Procs.Subtract();
            Procs.ProcedureExecutionResult result = null;
            procedure.Executed = new() { r => { result = r; return Task.CompletedTask; } };

            await procedure.TryExecute(input, new ScopeFilters(), () => Task.FromResult(false));

            Assert.NotNull(result);
            Assert.True(result.Errors.IsEmpty(), string.Join("; ", result.Errors.Errors));
            Assert.Empty(result.Exceptions);
            var geometry = await model.GetGeometry();
            async Task<double> Volume(QGuid product) =>
                (await geometry.GetGeometry(product).GetInstancedBreps()).Sum(brep => brep.CalculateVolume());
            Assert.Equal(2.2, await Volume(wall), 4);
            Assert.Equal(1.0, await Volume(cutter), 4);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// A model opened read-only is not edited: the procedure is refused and the geometry stays.
    /// </summary>
    [Fact]
    public async Task ReadOnlyModelIsNotEdited()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var cutter = await builder.AddBox(IfcObjectDefinitionEnum.IfcBuildingElementProxy, "Cutter", 1, 1, 1, new IwVector3d(2, 0.1, 1.5));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.ReadOnly);
            var input = new Procs.BooleanInput { Blanks = Parts.Create(model, new[] { wall }), Tools = Parts.Create(model, new[] { cutter }) };

            var validation = await Procs.Subtract().Validate(input, new ScopeFilters(), () => Task.FromResult(false));
            await Procs.Subtract().TryExecute(input, new ScopeFilters(), () => Task.FromResult(false));

            Assert.False(validation.Valid);
            var volume = (await (await model.GetGeometry()).GetGeometry(wall).GetInstancedBreps()).Sum(brep => brep.CalculateVolume());
            Assert.Equal(2.4, volume, 4);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Slicing a wall by a plane through its middle leaves two products, the wall and a new one,
    /// each holding one half.
    /// </summary>
    [Fact]
    public async Task SliceSplitsAWallIntoTwoProducts()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var input = new Procs.SliceInput { Parts = Parts.Create(model, new[] { wall }), Surfaces = new() { (new IwPlane(new IwVector3d(1, 0, 0), IwVector3d.UnitX), null) } };

            await Procs.Slice("Slice").TryExecute(input, new ScopeFilters(), () => Task.FromResult(false));

            var geometry = await model.GetGeometry();
            var products = (await model.GetDeclarationTable()).GetVisibleLeafProductGuids(await model.GetRelationTable(), new ScopeFilter()).ToList();
            var volumes = new List<double>();
            foreach (var product in products)
                volumes.Add((await geometry.GetGeometry(product).GetInstancedBreps()).Sum(brep => brep.CalculateVolume()));
            Assert.Contains(wall, products);
            Assert.Equal(new[] { 0.6, 1.8 }, volumes.Select(v => Math.Round(v, 4)).OrderBy(v => v));
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Splitting a 0.3 m wall by its layer set of 0.2 brick, 0.08 wool and 0.02 plaster gives three
    /// plies in the set's order, as a brep and as a polygon brep.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task SplitInLayersCutsThePliesOfTheLayerSet(bool polyBrep)
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.3, 3, new IwVector3d(2, 6.15, 1.5),
            box => polyBrep ? box.TranslateToPolyBrep() : box);
        MaterialTable.MaterialLayer Layer(string name, double thickness) => new(builder.Materials.GetOrCreateMaterial(
            new LibraryDataId(Source.User, Guid.NewGuid(), default), name, null, null, Color.White, null), thickness);
        builder.Materials.AssignMaterialLayerSet(builder.Materials.GetOrCreateMaterialLayerSet(new LibraryDataId(Source.User, Guid.NewGuid(), default),
            "Set", null, default, new() { Layer("Brick", 0.2), Layer("Wool", 0.08), Layer("Plaster", 0.02) }), wall);
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);

            await Procs.SplitInLayers().TryExecute(new Procs.SplitInLayersInput { Parts = Parts.Create(model, new[] { wall }) },
                new ScopeFilters(), () => Task.FromResult(false));

            var geometry = await model.GetGeometry();
            var volumes = new List<double>();
            foreach (var ply in (await model.GetRelationTable()).GetChildren(wall, new ScopeFilter()))
                volumes.Add((await geometry.GetGeometry(ply).GetInstancedBreps()).Sum(brep => brep.CalculateVolume()));
            Assert.Equal(new[] { 2.4, 0.96, 0.24 }, volumes.Select(v => Math.Round(v, 4)));
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Stripping a wall split by its layer set to its brick, picked from the model as it was built
    /// rather than as it was opened, leaves the brick ply alone (the other model's material matched
    /// no ply, so nothing was stripped).
    /// </summary>
    [Fact]
    public async Task StripToLayersKeepsThePlyOfAMaterialPickedFromAnotherModel()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.3, 3, new IwVector3d(2, 6.15, 1.5), box => box.TranslateToPolyBrep());
        MaterialTable.Material Material(string name) => builder.Materials.GetOrCreateMaterial(
            new LibraryDataId(Source.User, Guid.NewGuid(), default), name, null, null, Color.White, null);
        var brick = Material("Brick");
        builder.Materials.AssignMaterialLayerSet(builder.Materials.GetOrCreateMaterialLayerSet(new LibraryDataId(Source.User, Guid.NewGuid(), default),
            "Set", null, default, new() { new(brick, 0.2), new(Material("Wool"), 0.08), new(Material("Plaster"), 0.02) }), wall);
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var parts = Parts.Create(model, new[] { wall });
            await Procs.SplitInLayers().TryExecute(new Procs.SplitInLayersInput { Parts = parts }, new ScopeFilters(), () => Task.FromResult(false));

            await Procs.StripToLayers().TryExecute(new Procs.StripToLayersInput { Parts = parts, Material = brick }, new ScopeFilters(), () => Task.FromResult(false));

            var geometry = await model.GetGeometry();
            var volumes = new List<double>();
            foreach (var ply in (await model.GetRelationTable()).GetChildren(wall, new ScopeFilter()))
                volumes.Add((await geometry.GetGeometry(ply).GetInstancedBreps()).Sum(brep => brep.CalculateVolume()));
            Assert.Equal(new[] { 2.4 }, volumes.Select(v => Math.Round(v, 4)));
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// A wall split into one ply is moved 3 m up with its environment adjusted, or lifted 3 m: its
    /// ply rises 3 m (the move once moved it twice, the lift threw on the wall's missing geometry).
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task MovingOrLiftingASplitWallRaisesItsPlyOnce(bool lift)
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        builder.Materials.AssignMaterialLayerSet(builder.Materials.GetOrCreateMaterialLayerSet(new LibraryDataId(Source.User, Guid.NewGuid(), default), "Set", null, default,
            new() { new(builder.Materials.GetOrCreateMaterial(new LibraryDataId(Source.User, Guid.NewGuid(), default), "Brick", null, null, Color.White, null), 0.2) }), wall);
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var parts = Parts.Create(model, new[] { wall });
            await Procs.SplitInLayers().TryExecute(new Procs.SplitInLayersInput { Parts = parts }, new ScopeFilters(), () => Task.FromResult(false));

            await (lift ? Procs.LiftParts() : Procs.Move()).TryExecute(lift ? new Procs.LiftPartsInput { Parts = parts, Meter = 3 } : new Procs.MoveInput { Parts = parts,
                Transformation = new(new IwVector3d(0, 0, 3), IwVector3d.UnitX, IwVector3d.UnitY), AdjustEnvironment = new Procs.ToggleInput(true, "") }, new ScopeFilters(), () => Task.FromResult(false));

            var ply = (await model.GetRelationTable()).GetChildren(wall, new ScopeFilter()).Single();
            Assert.Equal(3, (await (await model.GetGeometry()).GetExtents(ply)).Value.Min.z, 4);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// A copy or a move previewed before any part is picked shows nothing (the preview threw on
    /// the missing parts).
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task CopyOrMovePreviewBeforeAnyPartIsPickedIsEmpty(bool move)
    {
        Procs.ProcedureInput input = move
            ? new Procs.MoveInput { Transformation = new(new IwVector3d(0, 0, 3), IwVector3d.UnitX, IwVector3d.UnitY) }
            : new Procs.CopyInput { Transformation = new(new IwVector3d(0, 0, 3), IwVector3d.UnitX, IwVector3d.UnitY) };

        var preview = await (move ? Procs.Move() : Procs.Copy()).GeneratePreview(input, () => Task.FromResult(false), new ScopeFilters());

        Assert.False(preview.IsCanceled);
        Assert.Empty(preview.NewBreps);
    }

    /// <summary>
    /// Pushing the top face of a 0.4 x 0.4 x 3 column up by 0.5 unites the column with the added
    /// 0.4 x 0.4 x 0.5 piece standing on that face (the native merge once gave volume 0, so the
    /// column stayed as it was).
    /// </summary>
    [Fact]
    public async Task PushPullOfAColumnsTopFaceRaisesIt()
    {
        var builder = new BoxModelBuilder();
        var column = await builder.AddBox(IfcObjectDefinitionEnum.IfcColumn, "Column", 0.4, 0.4, 3, new IwVector3d(0.2, 0.2, 1.5));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var geometry = await model.GetGeometry();
            var path = (await geometry.CollectInstancePaths(column)).Single();
            var faces = (await path.GetBrep()).Brep.Get<IwBrep>().GetFaces();
            int top = faces.FindIndex(f => f.CalculateBoundingBox(false).Value.Min.z > 2.9);
            var input = new Procs.PushPullInput
            {
                FacePath = new GeometryTable.FullSubentPath(path, new GeometryTable.SubentId(top, GeometryTable.SubentId.EType.Face)),
                SignedOffset = 0.5,
            };

            await Procs.PushPullFace().TryExecute(input, new ScopeFilters(), () => Task.FromResult(false));

            var volume = (await (await model.GetGeometry()).GetGeometry(column).GetInstancedBreps()).Sum(brep => brep.CalculateVolume());
            Assert.Equal(0.56, volume, 4);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Connecting a slab to another with no side chosen is refused, rather than run with no side.
    /// </summary>
    [Fact]
    public async Task ConnectToWithoutASideIsRefused()
    {
        var builder = new BoxModelBuilder();
        var floor = await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Floor", 4, 4, 0.2, new IwVector3d(2, 2, 0.1));
        var landing = await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Landing", 2, 2, 0.2, new IwVector3d(5, 2, 0.1));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var input = new Procs.ConnectToInput { Sources = Parts.Create(model, new[] { landing }), Target = Parts.Create(model, new[] { floor }) };

            var validation = await Procs.ConnectTo().Validate(input, new ScopeFilters(), () => Task.FromResult(false));
            await Procs.ConnectTo().TryExecute(input, new ScopeFilters(), () => Task.FromResult(false));

            Assert.False(validation.Valid);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Deleting one of two walls takes it out of the spatial tree: a box around both finds the
    /// other wall only (the tree once kept products whose geometry was only removed).
    /// </summary>
    [Fact]
    public async Task DeletedWallLeavesTheSpatialTree()
    {
        var builder = new BoxModelBuilder();
        var kept = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Kept", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var deleted = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Deleted", 4, 0.2, 3, new IwVector3d(2, 2.1, 1.5));
        using var folder = new TempFolder();
        Session.SetLocalTestUser();
        try
        {
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            await model.GetSpatialTree();

            await Procs.DeleteParts().TryExecute(new Procs.DeletePartsInput { Parts = Parts.Create(model, new[] { deleted }) }, new ScopeFilters(), () => Task.FromResult(false));

            Assert.Equal(new[] { kept }, (await model.GetSpatialTree()).QueryObjects(new IwExtent3d(new IwVector3d(-1, -1, -1), new IwVector3d(5, 3, 4)), new ScopeFilter()));
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Giving a 0.2 wall a 0.3 material with a per-product map whose entry is true (use the
    /// reference side) moves the wall's faces as the reference side itself does.
    /// </summary>
    [Fact]
    public async Task MaterialAssignedWithAMapOfTrueAdjustsTheReferenceSide()
    {
        async Task<IwExtent3d> Extents(bool byMap)
        {
            var builder = new BoxModelBuilder();
            var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
            var brick = builder.Materials.GetOrCreateMaterial(new LibraryDataId(Source.User, Guid.NewGuid(), default), "Brick", null, null, Color.White, null);
            using var folder = new TempFolder();
            var model = await OpenLocal(builder, folder, ModelAccess.Full);
            var helper = new Procedures.MaterialAssignmentHelper(model);
            var errors = new CalculationBasis.ErrorCollection("");
            if (byMap)
                await helper.AssignMaterial(new[] { wall }, brick, 0.3, new ScopeFilter(), errors, () => Task.FromResult(false), new Dictionary<QGuid, bool> { [wall] = true });
            else
                await helper.AssignMaterial(new[] { wall }, brick, 0.3, GeometryOperations.LeadSurfaceUse.Reference, new ScopeFilter(), errors, () => Task.FromResult(false));
            Assert.True(errors.IsEmpty(), string.Join("; ", errors.Errors));
            return (await (await model.GetGeometry()).GetExtents(wall)).Value;
        }

        Session.SetLocalTestUser();
        try
        {
            var byReference = await Extents(false);
            var byMap = await Extents(true);

            Assert.Equal(0.3, byReference.Max.y - byReference.Min.y, 4);
            Assert.Equal(byReference.Min.y, byMap.Min.y, 4);
            Assert.Equal(byReference.Max.y, byMap.Max.y, 4);
        }
        finally
        {
            Session.Clear();
        }
    }

    /// <summary>
    /// Stores the model as a local database with one public version and opens its last version,
    /// as the client opens a model.
    /// </summary>
    private static async Task<Obtevia.Model> OpenLocal(BoxModelBuilder builder, TempFolder folder, ModelAccess access)
    {
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());
        var version = new VersionInfo(VersionId.New(), "Boxes", VersionVisibility.ePublic, VersionState.Full, null, null, null, DateTime.UtcNow);
        await builder.Build().Save(storage, DataProvider.For(folder.Path), version.Id, null);
        DbInfo.InitializeForDiskModels(storage, version).StageSave(storage);
        await storage.AwaitAllStagedWrites();
        return (await Session.Load(new ModelUriLastVersion(folder.Path, folder.Path, access))).Model;
    }
}
