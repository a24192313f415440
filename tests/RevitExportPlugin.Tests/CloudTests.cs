/*
 * Tests the cloud round trip of a model. ChooseProject signs in through ApiClient and stores a
 * project id in ExportCommand's static settings. ExportBuilding then fills in the remaining
 * settings, raises an ExportHandler through an ExternalEvent, and awaits the model that the
 * handler's Finished callback reports. DefaultVersionId reads which stored version a model opens
 * by default. The tests load that version back over its storage URL or from the server's data
 * folder, or save small models to a temp folder, to check how ObteviaImporter turns products into
 * DirectShapes. Because ExportCommand's settings are static, each test sets the ones it reads
 * before using them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Units;
using Obtevia.Library;
using OblaVio.Creation;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Tests.Client;

namespace RevitExportPlugin.Tests;

/// <summary>
/// Against stubs/CloudServer: the export handler run as Revit runs it, the import of what it stored,
/// and the dashboard page for the chosen project. One collection, since ExportCommand's settings are shared.
/// </summary>
[Collection("CloudServer")]
public class CloudTests
{
    /// <summary>Signs in (the test plays the browser) and chooses the first project that allows new models.</summary>
    static async Task ChooseProject()
    {
        // Both HTTP clients point at the same API URL, and ApiClient must be initialized before
        // ListProjects is called.
        await ApiClient.Initialize(new JsonHttpClient(QEnvironment.ApiUrl), new BinaryHttpClient(QEnvironment.ApiUrl), new TestBrowserAuthClient(), AuthMode.Mandatory);
        // First throws if no project allows new models, so the test fails here rather than later
        // during the export.
        ExportCommand.ProjectId = (await ApiClient.ListProjects()).First(p => p.CanCreateModels()).Id;
    }

    /// <summary>Exports the building through the handler, raised and run as the dialog and Revit do.</summary>
    static async Task<ModelView> ExportBuilding(string modelName)
    {
        await ChooseProject();
        // The handler reads these static settings when it runs, so they must be set before the
        // event is raised. ModelName is checked later against the name of the model it returns.
        ExportCommand.ModelName = modelName;
        ExportCommand.Discipline = "Architecture";
        ExportCommand.DefaultRole = "Viewer";

        // The TaskCompletionSource turns the handler's callback into an awaitable task. A null
        // error completes it with the model; any other error makes the await at the end throw.
        var finished = new TaskCompletionSource<ModelView>();
        var handler = new ExportHandler { Finished = (model, error) => { if (error is null) finished.SetResult(model); else finished.SetException(error); } };
        // The application wraps the test building, so that building is the document the handler
        // exports.
        var app = new UIApplication(TestDocuments.Building());
        // The request must be accepted and then run as exactly one pending event. Until
        // ExecutePendingEvents is called, the handler has not run and the task is still
        // incomplete.
        Assert.Equal(ExternalEventRequest.Accepted, ExternalEvent.Create(handler).Raise());
        Assert.Equal(1, app.ExecutePendingEvents());
        return await finished.Task;
    }

    /// <summary>
    /// Loads the stored model's database info from its storage URL and takes the id of the version
    /// that its version history opens by default.
    /// </summary>
    static async Task<string> DefaultVersionId(string storageUrl) =>
        (await (await DbInfo.Load(DataProvider.For(storageUrl))).GetVersionHistorySnapshot()).GetDefaultVersionToOpen().Id;

    [Fact]
    public async Task ExportHandlerUploadsAVersionThatLoadsBack()
    {
        ModelView model = await ExportBuilding("Building");

        Assert.Equal("Building", model.Name);
        // Loading back from storage at the default version means the counts below check what was
        // uploaded, not the exporter's in-memory tables.
        Model loaded = await ModelSerialization.Load(model.StorageUrl, await DefaultVersionId(model.StorageUrl));
        var declarations = await loaded.GetDeclarationTable();
        // These are the building's two walls and one slab, as counted in the export tests.
        Assert.Equal(2, declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcWall, new ScopeFilter()).Count());
        Assert.Single(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSlab, new ScopeFilter()));
    }

    [Fact]
    public async Task ImporterMakesOneDirectShapePerProductOfAStoredModel()
    {
        ModelView model = await ExportBuilding("Stored");
        // The stand-in keeps what is uploaded under {data}/{bucket}/{key}, the key being the storage URL's path.
        string folder = Path.Combine(CloudServerFixture.Folder, "server", new Uri(model.StorageUrl).AbsolutePath.Substring("/storage/".Length));
        // The importer fills a new empty Document, so every DirectShape counted below comes from
        // this import.
        var doc = new Document();
        var importer = new ObteviaImporter(doc);

        // ReadFromDisk must run before ImportRevitDB, which writes the elements it read into the
        // document.
        await importer.ReadFromDisk(folder, await DefaultVersionId(model.StorageUrl));
        importer.ImportRevitDB();

        // ElementIsElementTypeFilter(true) drops element types, so only placed instances are
        // counted.
        var shapes = new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true)).OfType<DirectShape>().ToList();
        // The brick wall, the cavity wall's two parts (which carry its geometry), the floor, the roof and the crate.
        Assert.Equal(6, shapes.Count);
        Assert.All(shapes, s => Assert.NotNull(s.get_Geometry(new Options())));
    }

    [Fact]
    public async Task ImporterPlacesEachProductOfASharedGeometryOnce()
    {
        // Two walls on one geometry: a 1 x 2 x 1 box turned a quarter about z and moved 10 along x.
        var geometry = new MutableGeometryTable(IwVector3d.Zero, 1);
        // The box is created once. The next line makes a single transformed geometry from it, and
        // both walls register that same geometry id, so the importer sees one geometry shared by
        // two products.
        var box = geometry.CreateGeometry(new OblaVio.BrepVariants.Brep(PrimitiveCreation.CreateBox(1, 2, 1)));
        var placed = geometry.TransformGeometry(box, new TransformSRT(new IwVector3d(10, 0, 0), IwVector3d.UnitY, -IwVector3d.UnitX));
        var declarations = DeclarationTableModifications.Empty();
        foreach (var wall in new[] { QGuid.NewQGuid(), QGuid.NewQGuid() })
        {
            declarations.IncludeAddition(wall, new ObjectId(IfcObjectDefinitionEnum.IfcWall));
            // This links the wall's guid to the geometry id. Both walls are linked to the same
            // placed id.
            await geometry.RegisterExternalReference(placed, wall);
        }
        var state = new DeclarationTableState();
        // The additions are collected as modifications and only take effect once they are applied
        // to a fresh state.
        state.ApplyModifications(declarations);
        // A fresh folder name per run keeps separate runs from reading each other's files.
        string folder = Path.Combine(Path.GetTempPath(), "obtevia-" + Guid.NewGuid().ToString("N"));
        var storage = new DiskDataStorage(folder);
        // Storage must be initialized before Save writes to it.
        Assert.True(await storage.Initialize());
        // Apart from the declarations and geometry, every table is empty. The version is saved as
        // "v", the id that ReadFromDisk asks for below.
        await new Model(state, new RelationTableState(), new PropertyTableState(), geometry, new GeometryMetaDataTable(),
            new ClassificationTable(), new MaterialTable(), new MutableUnitTable()).Save(storage, DataProvider.For(folder), "v", null);
        var doc = new Document();
        var importer = new ObteviaImporter(doc);

        await importer.ReadFromDisk(folder, "v");
        importer.ImportRevitDB();

        // Each shape spans x 9..11 (its 2 long side along x), not turned twice nor moved twice.
        var maxX = new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true)).OfType<DirectShape>()
            .Select(s => Math.Round(s.get_Geometry(new Options()).OfType<Solid>().Single().Edges.Cast<Edge>().Max(e => e.AsCurve().GetEndPoint(0).X), 6));
        // Rounding to 6 places absorbs floating error. There is one value per wall. Moving the
        // shape a second time would shift its maximum x from 11 to 21.
        Assert.Equal(new[] { 11.0, 11.0 }, maxX);
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task ImporterLeavesNoEmptyDirectShapeForAProductItCannotConvert()
    {
        // One wall is a box, the other an empty brep, which gives no Revit solid.
        var geometry = new MutableGeometryTable(IwVector3d.Zero, 1);
        var declarations = DeclarationTableModifications.Empty();
        foreach (var brep in new[] { PrimitiveCreation.CreateBox(1, 2, 1), new Teltazo.SolidsSharp.Brep.IwBrep() })
        {
            var wall = QGuid.NewQGuid();
            declarations.IncludeAddition(wall, new ObjectId(IfcObjectDefinitionEnum.IfcWall));
            // Unlike the previous test, each wall gets its own geometry id.
            await geometry.RegisterExternalReference(geometry.CreateGeometry(new OblaVio.BrepVariants.Brep(brep)), wall);
        }
        var state = new DeclarationTableState();
        state.ApplyModifications(declarations);
        string folder = Path.Combine(Path.GetTempPath(), "obtevia-" + Guid.NewGuid().ToString("N"));
        var storage = new DiskDataStorage(folder);
        Assert.True(await storage.Initialize());
        await new Model(state, new RelationTableState(), new PropertyTableState(), geometry, new GeometryMetaDataTable(),
            new ClassificationTable(), new MaterialTable(), new MutableUnitTable()).Save(storage, DataProvider.For(folder), "v", null);
        var doc = new Document();
        var importer = new ObteviaImporter(doc);

        await importer.ReadFromDisk(folder, "v");
        importer.ImportRevitDB();

        // Exactly one DirectShape means the importer left no element behind for the wall it could
        // not convert. The one left must carry the box's geometry.
        var shape = Assert.Single(new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true)).OfType<DirectShape>());
        Assert.NotNull(shape.get_Geometry(new Options()));
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task DashboardOpensTheModelsPageOfTheChosenProject()
    {
        // ProjectId is static and may still be set by an earlier test in the collection. With it
        // cleared, the URL stops at "/projects/".
        ExportCommand.ProjectId = null;
        Assert.Equal(QEnvironment.DashboardUrl + "/projects/", ExportCommand.ModelsUrl);

        await ChooseProject();
        // Once a project is chosen, its id and "/models" are appended to the URL.
        Assert.Equal(QEnvironment.DashboardUrl + "/projects/" + ExportCommand.ProjectId + "/models", ExportCommand.ModelsUrl);
        using var browser = new HttpClient();
        // A new HttpClient, with none of ApiClient's setup, must get 200 OK from the page.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync(ExportCommand.ModelsUrl)).StatusCode);
    }
}
