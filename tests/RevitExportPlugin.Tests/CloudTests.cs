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
using Obtevia.Tests.Client;

namespace RevitExportPlugin.Tests;

/// <summary>
/// Jobs 1 to 3 against stubs/CloudServer: the export handler run as Revit runs it, the import of what it stored,
/// and the dashboard page for the chosen project. One collection, since ExportCommand's settings are shared.
/// </summary>
[Collection("CloudServer")]
public class CloudTests
{
    /// <summary>Signs in (the test plays the browser) and chooses the first project that allows new models.</summary>
    static async Task ChooseProject()
    {
        await ApiClient.Initialize(new JsonHttpClient(QEnvironment.ApiUrl), new BinaryHttpClient(QEnvironment.ApiUrl), new TestBrowserAuthClient(), AuthMode.Mandatory);
        ExportCommand.ProjectId = (await ApiClient.ListProjects()).First(p => p.CanCreateModels()).Id;
    }

    /// <summary>Exports the building through the handler, raised and run as the dialog and Revit do.</summary>
    static async Task<ModelView> ExportBuilding(string modelName)
    {
        await ChooseProject();
        ExportCommand.ModelName = modelName;
        ExportCommand.Discipline = "Architecture";
        ExportCommand.DefaultRole = "Viewer";

        var finished = new TaskCompletionSource<ModelView>();
        var handler = new ExportHandler { Finished = (model, error) => { if (error is null) finished.SetResult(model); else finished.SetException(error); } };
        var app = new UIApplication(TestDocuments.Building());
        Assert.Equal(ExternalEventRequest.Accepted, ExternalEvent.Create(handler).Raise());
        Assert.Equal(1, app.ExecutePendingEvents());
        return await finished.Task;
    }

    static async Task<string> DefaultVersionId(string storageUrl) =>
        (await (await DbInfo.Load(DataProvider.For(storageUrl))).GetVersionHistorySnapshot()).GetDefaultVersionToOpen().Id;

    [Fact]
    public async Task ExportHandlerUploadsAVersionThatLoadsBack()
    {
        ModelView model = await ExportBuilding("Building");

        Assert.Equal("Building", model.Name);
        Model loaded = await ModelSerialization.Load(model.StorageUrl, await DefaultVersionId(model.StorageUrl));
        var declarations = await loaded.GetDeclarationTable();
        Assert.Equal(2, declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcWall, new ScopeFilter()).Count());
        Assert.Single(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSlab, new ScopeFilter()));
    }

    [Fact]
    public async Task ImporterMakesOneDirectShapePerProductOfAStoredModel()
    {
        ModelView model = await ExportBuilding("Stored");
        // The stand-in keeps what is uploaded under {data}/{bucket}/{key}, the key being the storage URL's path.
        string folder = Path.Combine(CloudServerFixture.Folder, "server", new Uri(model.StorageUrl).AbsolutePath.Substring("/storage/".Length));
        var doc = new Document();
        var importer = new ObteviaImporter(doc);

        await importer.ReadFromDisk(folder, await DefaultVersionId(model.StorageUrl));
        importer.ImportRevitDB();

        var shapes = new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true)).OfType<DirectShape>().ToList();
        // The brick wall, the cavity wall's two parts (which carry its geometry), the floor, the roof and the crate.
        Assert.Equal(6, shapes.Count);
        Assert.All(shapes, s => Assert.NotNull(s.get_Geometry(new Options())));
    }

    [Fact]
    public async Task DashboardOpensTheModelsPageOfTheChosenProject()
    {
        ExportCommand.ProjectId = null;
        Assert.Equal(QEnvironment.DashboardUrl + "/projects/", ExportCommand.ModelsUrl);

        await ChooseProject();
        Assert.Equal(QEnvironment.DashboardUrl + "/projects/" + ExportCommand.ProjectId + "/models", ExportCommand.ModelsUrl);
        using var browser = new HttpClient();
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync(ExportCommand.ModelsUrl)).StatusCode);
    }
}
