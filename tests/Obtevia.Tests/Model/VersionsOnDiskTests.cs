/*
 * Builds a one-wall model in a temporary folder, registers it as the first version, then opens the
 * last version through a local test session, moves the wall 1 up and saves that change as a new
 * version. Each test reloads versions and reads the lowest z of the wall's bounding box to tell
 * which geometry a version holds. The test user is set before loading and Session.Clear runs in
 * finally, so the session state is reset even when an assertion fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.Transformations;
using Obtevia.MicroIfc;
using Obtevia.Tests.Cycle;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Model;

/// <summary>
/// An edit saved on a local database becomes a new version, which the model opens as its
/// last version; the first version stays as it was.
/// </summary>
public class VersionsOnDiskTests
{
    [Fact]
    public async Task SavedEditOpensAsTheLastVersion()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());
        var first = new VersionInfo(VersionId.New(), "Boxes", VersionVisibility.ePublic, VersionState.Full, null, null, null, DateTime.UtcNow);
        // The model data is written under first.Id before DbInfo records that version, so the
        // version it lists has data behind it.
        await builder.Build().Save(storage, DataProvider.For(folder.Path), first.Id, null);
        DbInfo.InitializeForDiskModels(storage, first).StageSave(storage);
        // Waits for the staged writes to finish so that the load below finds the model and its
        // database info on disk.
        await storage.AwaitAllStagedWrites();

        Session.SetLocalTestUser();
        try
        {
            var opened = await Session.Load(new ModelUriLastVersion(folder.Path, folder.Path, ModelAccess.Full));
            // The listener collects the modifications applied to the opened model; its merged
            // forward modification is what Save writes as the new version.
            using var listener = new ApplyModificationListener(opened.Model);
            await Procs.Move().TryExecute(new Procs.MoveInput
            {
                Parts = Parts.Create(opened.Model, new[] { wall }),
                Transformation = new TransformSRT(new IwVector3d(0, 0, 1), IwVector3d.UnitX, IwVector3d.UnitY),
                AdjustEnvironment = new Procs.ToggleInput(false, ""),
            }, new ScopeFilters(), () => Task.FromResult(false));
            var saved = await opened.Save("Wall lifted", listener.MergedModification.Forward);
            Assert.NotEqual(first.Id, saved.Id);

            async Task<double> WallBottom(VersionedModel model) =>
                (await (await model.Model.GetGeometry()).GetGeometry(wall).GetInstancedBreps()).Single().Get<IwBrep>().CalculateBoundingBox(false).Value.Min.z;
            // The wall is 3 high and centred at z 1.5, so its bottom starts at 0; the move by (0,
            // 0, 1) puts it at 1 in the last version.
            Assert.Equal(1, await WallBottom(await Session.Load(new ModelUriLastVersion(folder.Path, folder.Path, ModelAccess.Full))), 6);
            // Loading the first version by its id still gives the bottom at 0, so saving the edit
            // left that version unchanged.
            Assert.Equal(0, await WallBottom(await VersionedModel.LoadInTests(folder.Path, first.Id)), 6);
        }
        finally
        {
            Session.Clear();
        }
    }
    /// <summary>Two saves in a row: each saved version is unpacked under its own id, so none is re-sent.</summary>
    [Fact]
    public async Task TwoSavesInARowLeaveBothVersionsLoadable()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        Assert.True(await storage.Initialize());
        var first = new VersionInfo(VersionId.New(), "Boxes", VersionVisibility.ePublic, VersionState.Full, null, null, null, DateTime.UtcNow);
        await builder.Build().Save(storage, DataProvider.For(folder.Path), first.Id, null);
        DbInfo.InitializeForDiskModels(storage, first).StageSave(storage);
        await storage.AwaitAllStagedWrites();
        Session.SetLocalTestUser();
        try
        {
            var opened = await Session.Load(new ModelUriLastVersion(folder.Path, folder.Path, ModelAccess.Full));
            async Task<VersionInfo> Lift()
            {
                // A new listener per call means each save carries only the move made in that call.
                using var listener = new ApplyModificationListener(opened.Model);
                await Procs.Move().TryExecute(new Procs.MoveInput
                {
                    Parts = Parts.Create(opened.Model, new[] { wall }),
                    Transformation = new TransformSRT(new IwVector3d(0, 0, 1), IwVector3d.UnitX, IwVector3d.UnitY),
                    AdjustEnvironment = new Procs.ToggleInput(false, ""),
                }, new ScopeFilters(), () => Task.FromResult(false));
                return await opened.Save("Wall lifted", listener.MergedModification.Forward);
            }
            // The tuple's elements are awaited left to right, so a is the first save (bottom at 1)
            // and b the second (bottom at 2, two moves up).
            var (a, b) = (await Lift(), await Lift());
            var history = await opened.DbInfo.GetVersionHistorySnapshot();
            // Three versions: the initial one plus the two saves.
            Assert.Equal(3, history.Versions.Count);
            // The version opened by default is the later save, b.
            Assert.Equal(b.Id, history.GetDefaultVersionToOpen().Id);
            async Task<double> WallBottom(string id) =>
                (await (await (await VersionedModel.LoadInTests(folder.Path, id)).Model.GetGeometry()).GetGeometry(wall).GetInstancedBreps()).Single().Get<IwBrep>().CalculateBoundingBox(false).Value.Min.z;
            Assert.Equal(1, await WallBottom(a.Id), 6);
            Assert.Equal(2, await WallBottom(b.Id), 6);
        }
        finally
        {
            Session.Clear();
        }
    }
}
